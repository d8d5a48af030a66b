/*
 * Describes one property of a view: its caption, description, flags, runtime type and a list of
 * visualizers. Every member except Type is a data member, so Type is lost when the object goes
 * through the serializer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Visualizers;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.UI
{
    /// <summary>
    /// Each concrete visualizer that may sit in the Visualizers list, typed only as IVisualizer,
    /// must appear here for the serializer to write and read it. A visualizer class missing from
    /// this list makes serialization fail.
    /// </summary>
    [KnownType(typeof(LabelVisualizer))]
    [KnownType(typeof(TextBoxVisualizer))]
    [KnownType(typeof(CheckBoxVisualizer))]
    [KnownType(typeof(NumericBoxVisualizer))]
    [KnownType(typeof(ComboBoxVisualizer))]
    [KnownType(typeof(DateTimeVisualizer))]
    [KnownType(typeof(SelectionBoxVisualizer))]
    [KnownType(typeof(ComboBoxDataSourceVisualizer))]
    [KnownType(typeof(ComboBoxItemsVisualizer))]
    [KnownType(typeof(CoordinateVisualizer))]
    [KnownType(typeof(InvisibleVisualizer))]
    [KnownType(typeof(BaseVisualizer))]
    [KnownType(typeof(ImageVisualizer))]
    [DataContract]
    public class ViewDefinitionProperty : IConfiguration
    {
        #region Local

        string _Name;		
		string _Caption;
        string _Description;        
        bool _ReadOnly;
        /// <summary>
        /// Plain flags default to false, so a new property is editable, not a key and not preferred
        /// for display until set.
        /// </summary>
        bool _PrimaryKey;
        bool _IsPreferredForDisplay;
        Type _Type;
        List<IVisualizer> _Visualizers;
        #endregion Local

        #region Properties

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
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        [DataMember]
        public bool PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        [DataMember]
        public bool IsPreferredForDisplay
        {
            get { return _IsPreferredForDisplay; }
            set { _IsPreferredForDisplay = value; }
        }

        /// <summary>
        /// Not a data member, so after deserialization it is null and must be set again by code.
        /// </summary>
        public Type Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

		/// <summary>
		/// Filled by the constructor with an empty list and replaced only by the serializer,
		/// because the setter is private.
		/// </summary>
		[DataMember]
        public List<IVisualizer> Visualizers
        {
            get { return _Visualizers; }
            private set { _Visualizers = value; }
        }
              
        #endregion Properties
        #region Constructors        
        public ViewDefinitionProperty()
        {       
            this.Visualizers= new List<IVisualizer >();
        }
        #endregion #Constructors

        /// <summary>
        /// Returns Name, which may be null for a property built without one.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }		

        /// <summary>
        /// A property has no nested configuration, so a traversal of the view ends at it.
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            return new IConfiguration[0];
        }
    }
}
