/*
 * Holds the mutable state for editing a time string: the text, the caret position and two flags,
 * with no logic of its own.
 */
namespace Torsalin.UI.WPF.Controls
{
    internal class TimeInfo
    {
        private string _text="00:00:00.00";
        /// <summary>
        /// The caret starts at 0, the start of Text, and neither setter checks it against the
        /// length of Text.
        /// </summary>
        private int _caretIndex = 0;
        private bool _isPressModificationKey;
        private bool _isChangeValues;

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int CaretIndex
        {
            get { return _caretIndex; }
            set { _caretIndex = value; }
        }

        public bool IsPressModificationKey
        {
            get { return  _isPressModificationKey; }
            set { _isPressModificationKey = value; }
        }


        public bool IsChangeValues
        {
            get { return _isChangeValues; }
            set { _isChangeValues = value; }
        }
    }
}
