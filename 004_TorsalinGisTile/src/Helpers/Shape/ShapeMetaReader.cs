using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mapsui.Data.Providers;

namespace Torsalin.Gis.Tile.Helpers.Shape
{
    /// <summary>
    /// Читает описание shape-файла: вид фигур из заголовка .shp, поля таблицы .dbf и текст
    /// проекции из .prj (пустая строка, если файла проекции нет)
    /// </summary>
    public class ShapeMetaReader : IDisposable
    {
        public ShapeMetaReader(string shapeFileName)
        {
            using (var reader = new BinaryReader(File.OpenRead(shapeFileName)))
            {
                reader.BaseStream.Seek(32, SeekOrigin.Begin);
                ShapeType = (ShapeType)reader.ReadInt32();
            }

            var columns = new List<DbaseField>();
            var dbf = Path.ChangeExtension(shapeFileName, ".dbf");
            if (File.Exists(dbf))
            {
                var header = new byte[32];
                using (var stream = File.OpenRead(dbf))
                {
                    stream.Read(header, 0, 32);
                    // Описания полей по 32 байта до байта 0x0D; имя - первые 11 байт
                    while (stream.Read(header, 0, 1) == 1 && header[0] != 0x0D && stream.Read(header, 1, 31) == 31)
                        columns.Add(new DbaseField { ColumnName = Encoding.ASCII.GetString(header, 0, 11).TrimEnd('\0', ' ') });
                }
            }
            DbaseColumns = columns;

            var prj = Path.ChangeExtension(shapeFileName, ".prj");
            SrcPrj = File.Exists(prj) ? File.ReadAllText(prj) : string.Empty;
        }

        public ShapeType ShapeType { get; private set; }

        public IList<DbaseField> DbaseColumns { get; private set; }

        public string SrcPrj { get; private set; }

        public void Dispose()
        {
        }
    }
}
