/*
 * Abstract base for combo box visualizers that holds the settings they share: the value member,
 * the display members, a string named Dod, and nullable and enabled flags, all serialized by data
 * contract. DataSourceDefinition and DataValueDefinition are declared as known types, so
 * interface- or base-typed members such as the data source and sort columns in derived classes can
 * carry them when serialized. Derived classes copy themselves through the generic
 * CloneComboBoxVisualizer helper.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    [KnownType(typeof(DataSourceDefinition))]
    [KnownType(typeof(DataValueDefinition))]
    public abstract class ComboBoxVisualizer : BaseVisualizer
    {
        string _valueMember;
        IList<string> _displayMembers;
        string _dod;
        bool _canBeNull;
        bool _isEnabled;
        [DataMember]
        public string ValueMember
        {
            get => this._valueMember;
            set
            {
                this._valueMember = value;
            }
        }
        [DataMember]
        public string Dod
        {
            get => this._dod;
            set
            {
                this._dod = value;
            }
        }
        [DataMember]
        public IList<string> DisplayMembers
        {
            get => this._displayMembers;
            set
            {
                this._displayMembers = value;
            }
        }
        [DataMember]
        public bool CanBeNull
        {
            get => this._canBeNull;
            set
            {
                this._canBeNull = value;
            }
        }
        [DataMember]
        public bool IsEnabled
        {
            get => this._isEnabled;
            set
            {
                this._isEnabled = value;
            }
        }
        /// <summary>
        /// The constraint allows the helper to be called only for concrete ComboBoxVisualizer
        /// subclasses that have a public parameterless constructor, as ComboBoxItemsVisualizer and
        /// ComboBoxDataSourceVisualizer do.
        /// </summary>
        public T CloneComboBoxVisualizer<T>()
            where T : ComboBoxVisualizer, new()
        {
            return null;
        }
    }
}
