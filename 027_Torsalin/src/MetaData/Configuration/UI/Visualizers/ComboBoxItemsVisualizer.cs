/*
 * Describes a combo box with a fixed, serialized list of ComboBoxItem entries. Clone builds the
 * copy with the base helper, then gives it a new list filled with each item's own Clone result, so
 * the copy does not share the original list object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class ComboBoxItemsVisualizer : ComboBoxVisualizer
    {
        List<ComboBoxItem> _items;
        public override IVisualizer Clone()
        {
            ComboBoxItemsVisualizer ret = (ComboBoxItemsVisualizer)CloneComboBoxVisualizer<ComboBoxItemsVisualizer>();

            ret.Items = new List<ComboBoxItem>();
            // Items is walked in order, so the copy keeps the original's entry order.
            Items.ForEach(delegate (ComboBoxItem it)
            {

                ret.Items.Add(it.Clone());
            });
            return ret;
        }
        [DataMember]
        public List<ComboBoxItem> Items
        {
            get => this._items;
            set
            {
                this._items = value;
            }
        }
    }
}
