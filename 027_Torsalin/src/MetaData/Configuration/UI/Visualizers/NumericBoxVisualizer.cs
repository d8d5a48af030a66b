/*
 * Visualizer for a numeric input box with a step size and a display format string.
 */
using System.Runtime.Serialization;
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class NumericBoxVisualizer : BaseVisualizer
    {
        /// <summary>
        /// Rules is not copied, so the new box starts with an empty list.
        /// </summary>
        public override Interfaces.IVisualizer Clone()
        {
            return new NumericBoxVisualizer
            {
                Name = this.Name,
                Incrememt = this.Incrememt,
                FormatString = this.FormatString,
                DefaultRule = this.DefaultRule,
                DisplayMember = this.DisplayMember
            };
        }

        /// <summary>
        /// Incrememt is serialized as a DataMember; the field initializer supplies the default of 1.0.
        /// </summary>
        private double _incrememt = 1.0;
        /// <summary>
        /// DataContractSerializer builds objects without running constructors or field
        /// initializers. If Incrememt is absent from the data, it reads back as 0, not 1.0.
        /// </summary>
        [DataMember]
        public double Incrememt
        {
            get
            {
                return _incrememt;
            }
            set { _incrememt = value;
                }
        }

        [DataMember]
        public string FormatString
        {
            get;
            set;
        }
    }
}
