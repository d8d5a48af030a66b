/*
 * Holds one combo box entry as a pair of strings, the stored value and the shown name, and
 * serializes both as data members.
 */
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Enums;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class ComboBoxItem
    {
        string _value;
        string _name;
        /// <summary>
        /// Условное значение комбобокса
        /// </summary>
        [DataMember]
        public string Value
        {
            get => this._value;
            set
            {
                this._value = value;
            }
        }
        /// <summary>
        /// Отображаемое значение комбобоксе
        /// </summary>
        [DataMember]
        public string Name
        {
            get => this._name;
            set
            {
                this._name = value;
            }
        }
        public ComboBoxItem Clone()
        {
            return null;
        }
        /// <summary>
        /// The parameterless constructor leaves both strings null, while the two-argument one below
        /// assigns them through the properties.
        /// </summary>
        public ComboBoxItem()
        {
        }
        public ComboBoxItem(string value, string name)
        {
            this.Value = value;
            this.Name = name;
        }
    }
}
