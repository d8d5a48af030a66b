/*
 * Holds one node of a serializable tree of arrangement entries: each item carries text, image and
 * call settings plus three child lists, Items, DependOn and Keywords. The data-contract members
 * round-trip through DataContractSerializer, while the alias properties, Command, ActController
 * and DependOn stay in memory only. CloneItem copies one node's settings, and CloneItemWithChild
 * builds on it to copy a whole subtree. GetChildElements exposes the direct children of all three
 * lists as one flat IConfiguration sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.Arrangement
{
    [DataContract]
    public class ArrangementItem : IConfiguration
    {
        #region local variables

        /// <summary>
        /// Nullable, so an item can exist without a GUID; CloneItem copies it, so a clone carries
        /// the same value as its source.
        /// </summary>
        Guid? _GUID;

        string _ID;
        int _Role;

        string _Name;
        string _Caption;
        string _Description;        
        string _Type;
        string _Service;
        string _Method;
        
        string _Image;
        string _SmallImage;
                      
        string _Action;
        string _Data;
        string _ExtraData;
        /// <summary>
        /// Holds another ArrangementItem by reference; neither clone method copies it, so a clone
        /// points to the same Menu instance as its source.
        /// </summary>
        ArrangementItem _Menu;
        

        List<ArrangementItem> _Items;
        List<ArrangementItem> _DependOn;
        List<KeywordDefinition> _Keywords;
       

        #endregion

        #region Properties

        [DataMember]
        public Guid? GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        [DataMember]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [DataMember]
        public int Role
        {
            get { return _Role; }
            set { _Role = value; }
        }

        [DataMember]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [DataMember]
        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }

        [DataMember]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [DataMember]
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        [DataMember]
        public string Service
        {
            get { return _Service; }
            set { _Service = value; }
        }

        [DataMember]
        public string Method
        {
            get { return _Method; }
            set { _Method = value; }
        }
               
               

        [DataMember]
        public string Image
        {
            get { return _Image; }
            set { _Image = value; }
        }
        [DataMember]
        public string SmallImage
        {
            get { return _SmallImage; }
            set { _SmallImage = value; }
        }

        [DataMember]
        public string Action
        {
            get { return _Action; }
            set { _Action = value; }
        }

        [DataMember]
        public string Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        [DataMember]
        public string ExtraData
        {
            get { return _ExtraData; }
            set { _ExtraData = value; }
        }

        /// <summary>
        /// The same as ID.
        /// </summary>
        public string Id
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// The normal (large) icon: the same as Image.
        /// </summary>
        public string NormalIcon
        {
            get { return _Image; }
            set { _Image = value; }
        }

        /// <summary>
        /// The small icon: the same as SmallImage.
        /// </summary>
        public string Icon
        {
            get { return _SmallImage; }
            set { _SmallImage = value; }
        }

        /// <summary>
        /// The menu this item stands for in the ribbon.
        /// </summary>
        [DataMember]
        public ArrangementItem Menu
        {
            get { return _Menu; }
            set { _Menu = value; }
        }

        /// <summary>
        /// Key tip of the ribbon element built from the item.
        /// </summary>
        [DataMember]
        public string KeyTip { get; set; }

        /// <summary>
        /// Text shown in italics under the description in the element's tooltip.
        /// </summary>
        [DataMember]
        public string DataContext { get; set; }

        /// <summary>
        /// Command run by the ribbon element; it lives in memory only.
        /// </summary>
        public System.Windows.Input.ICommand Command { get; set; }

        /// <summary>
        /// Controller built for the item's element; it lives in memory only.
        /// </summary>
        public IActionController ActController { get; set; }

        /// <summary>
        /// Set only by the constructor or by the serializer, so callers add to this list rather
        /// than replace it.
        /// </summary>
        [DataMember]
        public List<ArrangementItem> Items
        {
            get { return _Items; }
            private set { _Items = value; }
        }

        /// <summary>
        /// Not marked as a data member, so dependencies are never written or read by the
        /// serializer.
        /// </summary>
        public List<ArrangementItem> DependOn
        {
            // The serializer builds objects without running the constructor, so after
            // deserialization this field is still null. The getter then creates an empty list on
            // first read, which keeps CloneItemWithChild and GetChildElements from meeting null
            // here.
            get { return _DependOn ?? (_DependOn = new List<ArrangementItem>()); }
            private set { _DependOn = value; }
        }

        [DataMember]
        public List<KeywordDefinition> Keywords
        {
            get { return _Keywords; }
            private set { _Keywords = value; }
        }
        

        #endregion

        #region cTor

        /// <summary>
        /// Gives a freshly built item three empty lists, so the clone methods can add children
        /// straight away.
        /// </summary>
        public ArrangementItem()
        {
            this.Items = new List<ArrangementItem>();
            this.DependOn = new List<ArrangementItem>();
            this.Keywords = new List<KeywordDefinition>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the settings of this node only: the copy gets new empty child lists from the
        /// constructor, and Menu is shared. KeyTip, DataContext, Command and ActController stay at
        /// their defaults in the copy.
        /// </summary>
        public ArrangementItem CloneItem()
        {
            var d = new ArrangementItem()
            {
                Type = this.Type,
                Action = this.Action,
                Caption = this.Caption,
                Data = this.Data,
                Description = this.Description,
                ExtraData = this.ExtraData,
                Image = this.Image,
                ID = this.ID,
                Method = this.Method,
                Role = this.Role,
                Name = this.Name,
                Service = this.Service,
                SmallImage = this.SmallImage,
                GUID = this.GUID,
                Menu = this.Menu,
                
        };
            return d;
        }
        /// <summary>
        /// Copies the whole subtree depth first: each child in Items, Keywords and DependOn is
        /// cloned by its own CloneItemWithChild, so the copy shares no child instances with its
        /// source. An instance listed both in Items and in DependOn becomes two separate copies, so
        /// the copy no longer ties the dependency to its sibling.
        /// </summary>
        public ArrangementItem CloneItemWithChild()
        {
            var d = this.CloneItem();
            foreach (var item in this.Items)
            {
                d.Items.Add(item.CloneItemWithChild());
            }
            foreach (var item in this.Keywords)
            {
                d.Keywords.Add(item.CloneItemWithChild());
            }
            foreach (var item in this.DependOn)
            {
                d.DependOn.Add(item.CloneItemWithChild());
            }
           
            return d;
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Returns a new list of only the direct children, in the order Items, DependOn, Keywords.
        /// It does not recurse, so deeper levels are reached only by calling it again on each
        /// child.
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            List<IConfiguration> d = new List<IConfiguration>();
            d.AddRange(this.Items);
            d.AddRange(this.DependOn);            
            // Keywords is a list of KeywordDefinition, so it is cast element by element to
            // IConfiguration before being added.
            d.AddRange(this.Keywords.Cast<IConfiguration>().ToList());

            return d;
        }
        #endregion
    }
}
