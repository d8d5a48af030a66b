/*
 * Abstract base for drawing styles such as LabelStyle: it carries the scale range in which a style
 * is shown and an on/off flag. All three properties are hidden from the property grid but stay
 * public, so they are serialized.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Data.Gis.Model.Utility;
using System.Xml.Serialization;

namespace Data.Gis.Model.Style
{
    /// <summary>
    /// Стиль отображения объекта
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class Style : IStyle
    {
        /// <summary>
        /// Расчет неврного цвета в зависимости от прозрачности
        /// </summary>
        /// <param name="clr"></param>
        /// <param name="Transparent"></param>
        /// <returns></returns>
        public static Color GetTransparentColor (Color clr, int Transparent)
        {
            // Returns clr with its alpha replaced by Transparent; Color.FromArgb throws for a
            // value outside 0–255.
            return Color.FromArgb(Transparent, clr.R, clr.G, clr.B);
        }
        public Style()
        {
            // The defaults cover every scale from 0 up to double.MaxValue and start enabled.
            _minVisible = 0;
            _maxVisible = double.MaxValue;
            _visible = true;
        }
        
        private double _minVisible;
        [Browsable(false)]
        public double MinVisible
        {
            get { return _minVisible; }
            set { _minVisible = value; }
        }
        private double _maxVisible;
        [Browsable(false)]
        public double MaxVisible
        {
            get { return _maxVisible; }
            set { _maxVisible = value; }
        }
        private bool _visible = true;
        [Browsable(false)]
        public bool Enabled
        {
            get { return _visible; }
            set { _visible = value; }
        }
    }
}
