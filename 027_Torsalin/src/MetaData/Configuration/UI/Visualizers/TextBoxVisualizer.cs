/*
 * Visualizer for a text box, covering single- or multi-line layout, line counts, optional height,
 * a template, and StartsWith and EndsWith text. Each public property reads and writes its own
 * private field, and all of them are data members.
 */
using System.Runtime.Serialization;
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class TextBoxVisualizer : BaseVisualizer
    {
        private bool _isMultiLine;
        private int _maxLines;
        private int _minLines;
        /// <summary>
        /// Null when no height is set, which is distinct from a height of zero.
        /// </summary>
        private int? _height;
        private string _template;
        private string _startsWith;
        private string _endsWith;

        /// <summary>
        /// Copies all seven TextBox members plus Name, DefaultRule and DisplayMember by assignment.
        /// Rules is not copied, so the new box starts with an empty list.
        /// </summary>
        public override Interfaces.IVisualizer Clone()
        {
            return new TextBoxVisualizer
            {
                Name = this.Name,
                DefaultRule = this.DefaultRule,
                DisplayMember = this.DisplayMember,
                Height = this.Height,
                IsMultiLine = this.IsMultiLine,
                MaxLines = this.MaxLines,
                MinLines = this.MinLines,
                Template = this.Template,
                StartsWith = this.StartsWith,
                EndsWith = this.EndsWith
            };
        }

        [DataMember]
        public bool IsMultiLine
        {
            get { return _isMultiLine; }
            set { _isMultiLine = value; }
        }

        /// <summary>
        /// Stored as given; no setter here compares MaxLines with MinLines or checks either against
        /// IsMultiLine.
        /// </summary>
        [DataMember]
        public int MaxLines
        {
            get { return _maxLines; }
            set { _maxLines = value; }
        }

        [DataMember]
        public int MinLines
        {
            get { return _minLines; }
            set { _minLines = value; }
        }

        [DataMember]
        public int? Height
        {
            get { return _height; }
            set { _height = value; }
        }

        [DataMember]
        public string Template
        {
            get { return _template; }
            set { _template = value; }
        }

        [DataMember]
        public string StartsWith
        {
            get { return _startsWith; }
            set { _startsWith = value; }
        }

        [DataMember]
        public string EndsWith
        {
            get { return _endsWith; }
            set { _endsWith = value; }
        }
    }
}
