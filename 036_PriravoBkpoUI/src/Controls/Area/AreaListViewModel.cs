/*
 * When constructed, it turns off loading of stored MapArea entities in the shared entity view
 * source.
 */
namespace Priravo.Bkpo.UI.Controls.Area
{
    public class AreaListViewModel
    {
        public AreaListViewModel()
        {
            Torsalin.Server.Management.EntView.ViewSource[typeof(Priravo.Common.Model.Area.MapArea), "LoadStored"] = false;

        }
    }
}
