/*
 * Builds tree nodes for the view arrangement tree from ArrangementItem objects, copying their
 * identity, display texts, data and keywords. A node is made either on its own or together with
 * its children by the two static factories, or copied from an existing node by the two clone
 * methods. The child-aware variants put a new child list in place and point each child's Parent at
 * the new node. GetChildElements exposes the children to configuration consumers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.Arrangement;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.UI.Reports
{
    //Структура дерева представлений
    public class TreeViewArrangementItem : TreeViewItemBase, IConfiguration
    {
        Guid? _guid;
        public Guid? GUID { get { return _guid; } set { _guid = value; } }

        String _name;
        public String Name { get { return _name; } set { _name = value; } }

        string _Caption;
        public String Caption { get { return _Caption; } set { _Caption = value; } }

        string _Description;
        public String Description { get { return _Description; } set { _Description = value; } }

        string _SmallImage;
        public String SmallImage { get { return _SmallImage; } set { _SmallImage = value; } }

        string _Data;
        public String Data { get { return _Data; } set { _Data = value; } }

        string _ExtraData;
        public string ExtraData { get { return _ExtraData; } set { _ExtraData = value; } }

        List<TreeViewArrangementItem> _items;
        /// <summary>
        /// Items is null for nodes made by the constructor or FromArrangementItem. The setter is
        /// private, so only the clone and factory methods in this class can set it.
        /// </summary>
        public List<TreeViewArrangementItem> Items { get { return _items; } private set { _items = value; } }

        List<KeywordDefinition> _keywords;
        public List<KeywordDefinition> Keywords { get { return _keywords; } private set { _keywords = value; } }

        //Constructor
        public TreeViewArrangementItem() : base()
        {
        }

        //Метод создания копии с копированием всех свойств
        public TreeViewArrangementItem CloneItem()
        {
            // MemberwiseClone is shallow. The copy holds the same Items and Keywords list objects
            // as this node, so adding or removing a child through either node changes both.
            return this.MemberwiseClone() as TreeViewArrangementItem;
        }
        //Метод создания копии с копированием всех свойств
        public TreeViewArrangementItem CloneItemWithChild()
        {
            var itemClone = this.MemberwiseClone() as TreeViewArrangementItem;

            if (itemClone != null && (!itemClone.Items.IsNullOrEmpty()))
            {
                // Without this replacement the clone would share the original's child list. Each
                // child's Parent is then set to the clone, so walking up from a copied child
                // reaches the copy, not the original.
                itemClone.Items = GetListClone(itemClone.Items, true);
                foreach (var item in itemClone.Items)
                {
                    item.Parent = itemClone;
                }
            }

            return itemClone;
        }

        /// <summary>
        /// Caption may be null, and then ToString also returns null.
        /// </summary>
        public override string ToString()
        { return Caption; }

        #region IConfiguration
        public IEnumerable<IConfiguration> GetChildElements()
        {
            // For a node built without children this returns null rather than an empty sequence,
            // so callers must check for null.
            if (Items != null)
                return Items.Cast<IConfiguration>();
            else
                return null;
        }
        #endregion

        public static TreeViewArrangementItem FromArrangementItem(ArrangementItem arrItem)
        {
            if (arrItem == null)
                return null;

            TreeViewArrangementItem result = new TreeViewArrangementItem();
            result.GUID = arrItem.GUID;
            result.Name = arrItem.Name;
            result.Caption = arrItem.Caption;
            result.Description = arrItem.Description;
            result.SmallImage = arrItem.SmallImage;
            result.Data = arrItem.Data;
            result.ExtraData = arrItem.ExtraData;
            // The keywords list is stored exactly as arrItem returns it; no copy is made here.
            result.Keywords = arrItem.Keywords;
            return result;
        }
        public static TreeViewArrangementItem FromArrangementItemWithChild(ArrangementItem arrItem)
        {
            if (arrItem == null)
                return null;

            TreeViewArrangementItem result = new TreeViewArrangementItem();
            result.GUID = arrItem.GUID;
            result.Name = arrItem.Name;
            result.Caption = arrItem.Caption;
            result.Description = arrItem.Description;
            result.SmallImage = arrItem.SmallImage;
            result.Data = arrItem.Data;
            result.ExtraData = arrItem.ExtraData;
            result.Keywords = arrItem.Keywords;
            // Unlike FromArrangementItem, this fills Items. The loop below gives each child the
            // new node as its Parent, the same way CloneItemWithChild does.
            result.Items = GetListClone(arrItem.Items, true);
            foreach (var item in result.Items)
            {
                item.Parent = result;
            }
            return result;
        }
    }
}
