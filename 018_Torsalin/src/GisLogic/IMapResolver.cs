using Data.Gis.Model.MapController;

namespace Torsalin.GisLogic;

public interface IMapResolver
{
    void CreateMapX();

    void CreateMapX(string title);

    void CreateWebMap();

    void CreateWebMap(string title);

    /// <summary>
    /// Maps are looked up by title, so the title given to the create methods is what finds them
    /// here.
    /// </summary>
    IMapController GetMapControllerByTitle(string title);
}
