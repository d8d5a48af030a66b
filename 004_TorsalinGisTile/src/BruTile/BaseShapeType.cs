namespace Torsalin.Gis.Tile.BruTile
{
    /// <summary>
    /// Основной вид фигур shape-слоя (варианты Z и M относятся к своему основному виду)
    /// </summary>
    internal enum BaseShapeType
    {
        None,
        Point,
        Line,
        Polygon
    }
}
