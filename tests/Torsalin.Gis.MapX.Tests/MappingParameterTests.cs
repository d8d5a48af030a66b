using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using Torsalin.Exceptions;
using Xunit;

namespace Torsalin.Gis.MapX.Tests
{
    public class MappingParameterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "mapx-tests-" + Guid.NewGuid().ToString("N"));

        public MappingParameterTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MissingExtraFileIsWrittenWithDefaultRowsAndReadBackWithChanges()
        {
            string map = Path.Combine(folder, "forest.gst");

            DataTable first = MappingParameter.ReadMappingParameters(map);

            Assert.Equal(5, first.Rows.Count);
            Assert.Equal("Квартал", first.Rows[4]["ParamName"]);
            Assert.True(File.Exists(Path.Combine(folder, "forest.extra")));

            first.Rows[4]["LayerName"] = "kvartal";
            first.Rows[4]["FieldName"] = "NUM";
            MappingParameter.SaveMappingParameters(first, map);
            DataTable second = MappingParameter.ReadMappingParameters(map);

            Assert.Equal(5, second.Rows.Count);
            Assert.Equal("kvartal", second.Rows[4]["LayerName"]);
            Assert.Equal("NUM", second.Rows[4]["FieldName"]);
        }

        [Fact]
        public void ExtraFileOfAnotherShapeIsReplacedByDefaults()
        {
            string map = Path.Combine(folder, "old.gst");
            var other = new DataTable("old");
            other.Columns.Add("ParamName", typeof(string));
            other.Rows.Add("Своё");
            other.WriteXml(Path.Combine(folder, "old.extra"), XmlWriteMode.WriteSchema);

            DataTable table = MappingParameter.ReadMappingParameters(map);

            Assert.Equal(5, table.Columns.Count);
            Assert.Equal("Авиаотделение", table.Rows[0]["ParamName"]);
        }

        [Fact]
        public void MapFileWithoutGeosetAndTablesIsRefused()
        {
            string map = Path.Combine(folder, "notamap.gst");
            File.WriteAllText(map, "just text");

            Assert.Throws<UIException>(() => MappingParameter.GetMapExtra2(map));
        }

        [Fact]
        public void FloatFieldIsReadWithItsFractionUnderAPointCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                Assert.Equal(12.5, MappingParameter.GetTypedValue(MapXLib.FieldTypeConstants.miTypeFloat, 12.5));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
