/*
 * A keyed configuration collection of EditorElement entries, keyed by Name, whose child tags are
 * named "setting". Add, remove and clear tags are allowed in it. It adds typed index and name
 * accessors, and add and remove helpers, over the base methods.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Torsalin.GenUI.Configuration
{
    public class EditorElementCollection : ConfigurationElementCollection
    {
        #region Construct

        public EditorElementCollection()
        { }

        #endregion Construct

        #region Protected and Override

        /// <summary>
        /// Child entries in the configuration file use the tag name returned here.
        /// </summary>
        protected override String ElementName
        {
            get { return "setting"; }
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.AddRemoveClearMap; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new EditorElement();
        }

        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((EditorElement)element).Name;
        }

        #endregion Protected and Override

        #region Class Helpers

        public new EditorElement this[Int32 index]
        {
            get
            {
                return (EditorElement)BaseGet(index);
            }
            // An existing entry at the index is removed first, and the new element is then
            // inserted at that same index, so the collection size stays the same.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }

                this.BaseAdd(index, value);
            }
        }

        public new EditorElement this[String name]
        {
            get
            {
                return (EditorElement)this.BaseGet(name);
            }
        }

        public Int32 IndexOf(EditorElement el)
        {
            return this.BaseIndexOf(el);
        }

        /// <summary>
        /// The call resolves to the BaseAdd override below, so adding an element whose Name already
        /// exists does not throw.
        /// </summary>
        public void Add(EditorElement el)
        {
            this.BaseAdd(el);
        }

        /// <summary>
        /// The false argument turns off the throw on an existing element for every single-argument
        /// add.
        /// </summary>
        protected override void BaseAdd(ConfigurationElement el)
        {
            this.BaseAdd(el, false);
        }

        /// <summary>
        /// The element is first looked up by index. A matching element is then removed by its Name,
        /// and an element not in the collection is ignored.
        /// </summary>
        public void Remove(EditorElement el)
        {
            if (this.BaseIndexOf(el) >= 0)
            {
                this.Remove(el.Name);
            }
        }

        public void RemoveAt(Int32 index)
        {
            this.BaseRemoveAt(index);
        }

        public void Remove(String name)
        {
            this.BaseRemove(name);
        }

        public void Clear()
        {
            this.BaseClear();
        }

        #endregion Class Helpers
    }
}
