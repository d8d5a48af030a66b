namespace Torsalin.Gis.Tile.Helpers.Shape
{
    /// <summary>
    /// Поле таблицы атрибутов (.dbf) shape-файла
    /// </summary>
    public class DbaseField
    {
        public string ColumnName { get; set; }
    }
}
