using Torsalin.MetaData.Interfaces;

namespace Torsalin.Processing
{
    /// <summary>
    /// DTO Class for comparing equality between two objects
    /// </summary>
    public class SinglePropertyDifference : PropertyChangeBase
    {
        private object oldValue;
        private object newValue;

        /// <summary>
        /// Previous value of property being compared.
        /// </summary>
        public object OldValue
        {
            get { return oldValue; }
            internal set { this.oldValue = value; }
        }

        /// <summary>
        /// New value of propety being compared.
        /// </summary>
        public object NewValue
        {
            get { return newValue; }
            internal set { this.newValue = value; }
        }

        /// <summary>
        /// Represents a single property change in form of: "&lt;propertyname&gt;: &lt;old_value&gt; &lt;=&gt; &lt;new_value&gt;"
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Null values concatenate as empty text, e.g. "Name:  <=> Bob".
            return this.PropertyName + ": "
                + "" + this.OldValue + " <=> " + this.NewValue + "";
        }

        /// <summary>
        /// Previous value in UI representation.
        /// </summary>
        public string UIOldValue
        {
            // Both UI values use the configuration of this change, which is what gives simple
            // configurations their type-name prefix.
            get { return GetValueForUI(this.OldValue, this.ProperyConfiguration); }
        }

        /// <summary>
        /// New value in UI representation.
        /// </summary>
        public string UINewValue
        {
            get { return GetValueForUI(this.NewValue, this.ProperyConfiguration); }
        }

    }
}
