using System.Runtime.Serialization;
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class NumericBoxVisualizer : BaseVisualizer
    {
        public override Interfaces.IVisualizer Clone()
        {
            // Rules are not copied, so validation on the clone starts empty.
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
        /// Incrememt has no DataMember, so it is not serialized; after deserialization the field
        /// initializer does not run, leaving it zero rather than 1.0.
        /// </summary>
        private double _incrememt = 1.0;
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
