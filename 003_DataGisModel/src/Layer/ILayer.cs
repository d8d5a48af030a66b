using Data.Gis.Model.MapController;

namespace Data.Gis.Model.Layer
{
    /// <summary>
    /// Слой карты: имя, тип, порядок отрисовки и геометрические объекты
    /// </summary>
    public interface ILayer
    {
        string Name { get; set; }
        LayerType LayerType { get; }
        int Order { get; set; }
        GeometryDictionary Geometries { get; }
        GeoObject.Geometries.BoundingBox Extent { get; }
    }
}
