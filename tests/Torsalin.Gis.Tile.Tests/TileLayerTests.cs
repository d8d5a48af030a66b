using System;
using System.Collections.Generic;
using System.IO;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Providers;
using Mapsui.Styles;
using Torsalin.Gis.Tile.BruTile;
using Torsalin.Gis.Tile.Helpers;
using Torsalin.Gis.Tile.Model;
using Xunit;

namespace Torsalin.Gis.Tile.Tests
{
    public class TileLayerTests
    {
        /// <summary>Counts the views the rasterizing layer passes on to the layer it wraps.</summary>
        private class CountingLayer : Layer
        {
            public int Views;

            public override void ViewChanged(bool majorChange, BoundingBox extent, double resolution)
            {
                Views++;
            }
        }

        [Fact]
        public void TileFolderSourceServesTheTileFromDisk()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tiles-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "3", "4"));
            File.WriteAllBytes(Path.Combine(dir, "3", "4", "2.png"), new byte[] { 1, 2, 3 });
            try
            {
                var config = new TileSourceConfig2 { Id = "local", SourceType = SourceType.Directory, Uri = dir, MinZoom = 0, MaxZoom = 5 };
                var layers = TileSourcesHelper.Create(config, null);

                var layer = Assert.IsType<TileLayer>(Assert.Single(layers));
                Assert.Equal("local", layer.Name);
                // Level 3 has 8 tiles of 5009377 m across; tile (col 4, row 2) lies just east of 0
                // and north of the equator.
                double tile = 40075016.68557849 / 8;
                var inside = new BoundingBox(tile * 0.1, tile * 1.1, tile * 0.9, tile * 1.9);
                var features = new List<IFeature>(layer.GetFeaturesInView(inside, tile / 256));
                var raster = Assert.IsType<Raster>(Assert.Single(features).Geometry);
                Assert.Equal(new byte[] { 1, 2, 3 }, raster.Data.ToArray());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RasterizingLayerByTile_PassesOnOnlyViewsThatMove()
        {
            var inner = new CountingLayer();
            var layer = new RasterizingLayerByTile(inner, new global::BruTile.Predefined.GlobalSphericalMercator());

            layer.ViewChanged(true, new BoundingBox(0, 0, 100, 100), 10);
            layer.ViewChanged(true, new BoundingBox(0, 0, 100, 100), 10);
            Assert.Equal(1, inner.Views);

            layer.ViewChanged(true, new BoundingBox(0, 0, 100, 100 + 1e-3), 10);
            layer.ViewChanged(true, new BoundingBox(0, 0, 100, 100 + 1e-3), 5);
            Assert.Equal(3, inner.Views);
        }

        private static Feature FeatureOfKind(string kind)
        {
            var f = new Feature();
            if (kind != null) f["kind"] = kind;
            return f;
        }

        [Fact]
        public void VectorStyleTheme_PicksTheStyleOfTheColumnValue()
        {
            var def = new VectorStyle();
            var forest = new VectorStyle();
            var theme = new VectorStyleTheme("kind", def, new Dictionary<string, IStyle> { { "forest", forest } });

            Assert.Same(forest, theme.GetStyle(FeatureOfKind("forest")));
            Assert.Same(def, theme.GetStyle(FeatureOfKind("water")));
            Assert.Same(def, theme.GetStyle(FeatureOfKind(null)));
            Assert.Same(def, new VectorStyleTheme(" ", def, null).GetStyle(FeatureOfKind("forest")));
        }

        [Fact]
        public void VectorStyleTheme_GivesTheDefaultForAnEmptyColumnValue()
        {
            var def = new VectorStyle();
            var theme = new VectorStyleTheme("kind", def, new Dictionary<string, IStyle> { { "forest", new VectorStyle() } });
            var feature = new Feature();
            feature["kind"] = null;

            Assert.Same(def, theme.GetStyle(feature));
        }

        [Fact]
        public void ShapeSldStyleReader_BuildsAThemeFromTheSldBesideTheShape()
        {
            var dir = Path.Combine(Path.GetTempPath(), "tile-sld-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string rule = "<se:Rule><ogc:Filter><ogc:PropertyIsEqualTo><ogc:PropertyName>kind</ogc:PropertyName><ogc:Literal>{0}</ogc:Literal></ogc:PropertyIsEqualTo></ogc:Filter>"
                    + "<se:PolygonSymbolizer><se:Fill><se:SvgParameter name=\"fill\">{1}</se:SvgParameter></se:Fill>"
                    + "<se:Stroke><se:SvgParameter name=\"stroke\">#000000</se:SvgParameter></se:Stroke></se:PolygonSymbolizer></se:Rule>";
                File.WriteAllText(Path.Combine(dir, "areas.sld"),
                    "<StyledLayerDescriptor xmlns=\"http://www.opengis.net/sld\" xmlns:se=\"http://www.opengis.net/se\" xmlns:ogc=\"http://www.opengis.net/ogc\">"
                    + "<NamedLayer><se:Name>areas</se:Name><UserStyle><se:FeatureTypeStyle>"
                    + string.Format(rule, "forest", "#00FF00") + string.Format(rule, "burnt", "#FF0000")
                    + "</se:FeatureTypeStyle></UserStyle></NamedLayer></StyledLayerDescriptor>");

                var reader = new ShapeSldStyleReader();
                var theme = Assert.IsType<VectorStyleTheme>(reader.GetStyleForShape(Path.Combine(dir, "areas.shp")));

                var burnt = Assert.IsType<VectorStyle>(theme.GetStyle(FeatureOfKind("burnt")));
                Assert.Equal(Color.FromArgb(255, 255, 0, 0), burnt.Fill.Color);
                Assert.Equal(Color.FromArgb(255, 0, 0, 0), burnt.Outline.Color);
                var other = Assert.IsType<VectorStyle>(theme.GetStyle(FeatureOfKind("meadow")));
                Assert.Equal(Color.FromArgb(255, 0, 255, 0), other.Fill.Color);

                Assert.Null(reader.GetStyleForShape(Path.Combine(dir, "roads.shp")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ShapeSldStyleReader_GivesNoStyleForABrokenSld()
        {
            var dir = Path.Combine(Path.GetTempPath(), "tile-sld-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "areas.sld"), "<StyledLayerDescriptor><NamedLayer>");

                Assert.Null(new ShapeSldStyleReader().GetStyleForShape(Path.Combine(dir, "areas.shp")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LayerHelper_PlacesLabelsByTheirAlignment()
        {
            var label = new Data.Gis.Model.Style.LabelStyle
            {
                AlignmentToObject = Data.Gis.Model.Style.LabelAlignment.СлеваВверху,
                AlignmentToObjectOffset = 7
            };

            var res = LayerHelper.ConvertLabelStyle(label, "Пожар 12");

            Assert.Equal(LabelStyle.HorizontalAlignmentEnum.Left, res.HorizontalAlignment);
            Assert.Equal(LabelStyle.VerticalAlignmentEnum.Bottom, res.VerticalAlignment);
            Assert.Equal(-7, res.Offset.X);
            Assert.Equal(-7, res.Offset.Y);
            Assert.Same(res, LayerHelper.ConvertLabelStyle(label, "Пожар 12"));
        }

        [Fact]
        public void LayerHelper_GivesEachPointOfOneStyleSetItsOwnRotation()
        {
            var style = new Data.Gis.Model.Style.StyleSet();

            var first = (SymbolStyle)LayerHelper.ConvertStyle(style, true, 10);
            var second = (SymbolStyle)LayerHelper.ConvertStyle(style, true, 200);

            Assert.Equal(10, first.SymbolRotation);
            Assert.Equal(200, second.SymbolRotation);
        }
    }
}
