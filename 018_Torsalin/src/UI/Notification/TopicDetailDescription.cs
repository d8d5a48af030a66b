/*
 * A view model for an Xceed data grid whose detail lookup returns null for every parent item.
 */
using System.Collections;
using Torsalin.UI.MVVM;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.Notification;

public class TopicDetailDescription : XceedViewModelBase
{
    public TopicDetailDescription()
    {
    }

    protected override IEnumerable GetDetailsForParentItem(
        DataGridCollectionViewBase parentCollectionView,
        object parentItem)
    {
        return null;
    }
}
