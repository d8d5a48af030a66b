using System;
using System.Collections.Generic;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Converters.WellKnownBinary;
using Data.Gis.Model.GeoObject.Converters.WellKnownText;
using Data.Gis.Model.GeoObject.Geometries;
using Xunit;

namespace Data.Gis.Model.Tests
{
    public class GeometryTests
    {
        private const string PolygonWithHole =
            "POLYGON ((30 10, 40 40, 20 40, 10 20, 30 10), (25 25, 27 25, 26 27, 25 25))";

        [Fact]
        public void FireForecastContourIsReadFromWkt()
        {
            var forecast = new DrawFireForecast("f1", PolygonWithHole, "name", "label", "hint");

            Polygon polygon = forecast.Polygon.Polygons[0];
            Assert.Equal(5, polygon.ExteriorRing.Vertices.Count);
            Assert.Equal(1, polygon.NumInteriorRing);
            Assert.Equal(new BoundingBox(10, 10, 40, 40), forecast.Polygon.GetBoundingBox());
            Assert.Equal("MULTIPOLYGON (((30 10, 40 40, 20 40, 10 20, 30 10), (25 25, 27 25, 26 27, 25 25)))",
                         forecast.Polygon.ToString());
        }

        [Fact]
        public void WktRoundTripKeepsEveryType()
        {
            foreach (string wkt in new[]
            {
                "POINT (1.5 -2.25)",
                "LINESTRING (0 0, 1 1, 2 0)",
                PolygonWithHole,
                "MULTIPOINT ((1 2), (3 4))",
                "MULTILINESTRING ((0 0, 1 1), (2 2, 3 3))",
                "GEOMETRYCOLLECTION (POINT (1 2), LINESTRING (0 0, 1 1))",
                "POLYGON EMPTY"
            })
                Assert.Equal(wkt, GeometryFromWKT.Parse(wkt).AsText());
        }

        [Fact]
        public void ReverseOrientationReadsLatitudeFirst()
        {
            lock (GeometryFromWKT.SyncRoot)
            {
                GeometryFromWKT.CoordinateOrientation = GeometryFromWKT.CoordOrientation.Reverse;
                var p = (Point)GeometryFromWKT.Parse("POINT (55.75 37.61)");
                GeometryFromWKT.CoordinateOrientation = GeometryFromWKT.CoordOrientation.Standart;
                Assert.Equal(37.61, p.X);
                Assert.Equal(55.75, p.Y);
            }
        }

        [Fact]
        public void PrjTextGivesGeographicAndProjectedSystems()
        {
            var gcs = (Data.Gis.Model.GeoObject.CoordinateSystems.GeographicCoordinateSystem)CoordinateSystemWktReader.Parse(
                "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"4326\"]]");
            Assert.Equal(4326, gcs.AuthorityCode);
            Assert.Equal("D_WGS_1984", gcs.HorizontalDatum.Name);

            var pcs = (Data.Gis.Model.GeoObject.CoordinateSystems.ProjectedCoordinateSystem)CoordinateSystemWktReader.Parse(
                "PROJCS[\"WGS 84 / Pseudo-Mercator\",GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]]],PROJECTION[\"Mercator_1SP\"],UNIT[\"metre\",1]]");
            Assert.Equal(0, pcs.AuthorityCode);
            Assert.Equal("WGS_1984", pcs.HorizontalDatum.Name);
            Assert.Equal("Mercator_1SP", pcs.Projection);
            Assert.Throws<System.NotSupportedException>(() => CoordinateSystemWktReader.Parse("GEOCCS[\"x\"]"));
        }

        [Fact]
        public void BadWktThrows()
        {
            Assert.Throws<FormatException>(() => GeometryFromWKT.Parse("POLYGON ((1 2, 3"));
            Assert.Throws<FormatException>(() => GeometryFromWKT.Parse("CIRCLE (1 2)"));
        }

        [Fact]
        public void WkbRoundTripInBothByteOrders()
        {
            Geometry g = GeometryFromWKT.Parse("MULTIPOLYGON (((0 0, 4 0, 4 4, 0 0)), ((10 10, 12 10, 12 12, 10 10)))");
            byte[] ndr = GeometryToWKB.Write(g, WkbByteOrder.Ndr);
            byte[] xdr = GeometryToWKB.Write(g, WkbByteOrder.Xdr);

            Assert.Equal(1, ndr[0]);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 6 }, new[] { xdr[0], xdr[1], xdr[2], xdr[3], xdr[4] });
            Assert.Equal(g, GeometryFromWKB.Parse(ndr));
            Assert.Equal(g, GeometryFromWKB.Parse(xdr));
        }

        [Fact]
        public void PolygonContainsPointsOutsideItsHole()
        {
            var polygon = (Polygon)GeometryFromWKT.Parse("POLYGON ((0 0, 10 0, 10 10, 0 10, 0 0), (4 4, 6 4, 6 6, 4 6, 4 4))");

            Assert.True(polygon.Contains(new Point(2, 2)));
            Assert.False(polygon.Contains(new Point(5, 5)));
            Assert.False(polygon.Contains(new Point(11, 5)));
            Assert.Equal(96, polygon.Area);
        }

        [Fact]
        public void EmptyBoxJoinsToWhatIsAdded()
        {
            BoundingBox box = BoundingBox.Empty;
            Assert.True(box == BoundingBox.Empty);

            box = box.Join(new Point(1, 2).GetBoundingBox()).Join(new BoundingBox(5, 0, 3, 4));

            Assert.Equal(new BoundingBox(1, 0, 5, 4), box);
            Assert.True(box != BoundingBox.Empty);
            Assert.Equal(new Point(3, 2), box.GetCentroid());
        }
    }
}
