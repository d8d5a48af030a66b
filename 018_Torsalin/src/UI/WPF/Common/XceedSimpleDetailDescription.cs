/*
 * Supplies detail rows for an Xceed master-detail grid by reflecting on each master item for the
 * public property named by RelationName and returning its value.
 */
using System.Collections;
using System.Reflection;
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Common
{
    public class XceedSimpleDetailDescription : DataGridDetailDescription
    {
        protected override System.Collections.IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            if (parentItem != null && !string.IsNullOrEmpty(this.RelationName))
            {
                PropertyInfo detailsProperty = parentItem.GetType().GetProperty(this.RelationName);

                if (detailsProperty != null)
                {
                    // A value that is not IEnumerable yields null, just as a missing property
                    // does.
                    return detailsProperty.GetValue(parentItem, null) as IEnumerable;
                }
            }

            return null;
        }
    }
}
