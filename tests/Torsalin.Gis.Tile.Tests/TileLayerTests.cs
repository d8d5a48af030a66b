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
    }
}
