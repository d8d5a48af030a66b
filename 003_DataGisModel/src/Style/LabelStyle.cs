/*
 * Describes how a text label is drawn: its font, text, fill and border colours, transparency
 * levels, alignment inside and around its box, and the frame shape. The font and each colour live
 * in private fields that are reached through two views. The public Font and Color properties serve
 * code and the property grid. The Xml* properties convert the same fields to and from strings or
 * an XmlFont struct so XmlSerializer can store them. The brush and pen properties build new GDI+
 * objects from the current settings on every read, Clone gives each copy its own font, and Dispose
 * releases that font.
 */
using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using Data.Gis.Model.Utility;


namespace Data.Gis.Model.Style
{
    /// <summary>
    /// Стиль подписи текста
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LabelStyle : Style, ICloneable, IDisposable
    {
        /// <summary>
        /// Расчет неврного цвета в зависимости от прозрачности
        /// </summary>
        /// <param name="clr"></param>
        /// <param name="Transparent"></param>
        /// <returns></returns>
        public static Color GetTransparentColor(Color clr, int Transparent)
        {
            // Keeps the RGB channels of clr and replaces only its alpha with Transparent, so
            // Color.Yellow with 170 gives ARGB(170, 255, 255, 0); Color.FromArgb throws
            // ArgumentException for a value outside 0–255.
            return Color.FromArgb(Transparent, clr.R, clr.G, clr.B);
        }
        /// <summary>
        /// Шрифт для записи
        /// </summary>
        [XmlElement("Font")]
        [Browsable(false)]
        public XmlUtility.SerializeHelpers.XmlFont XmlFont
        {
            get
            {
                // Turns the current font into its family name, unit, size and style on every read,
                // so _font must be set; the constructors set it and Dispose clears it.
                return XmlUtility.SerializeHelpers.SerializeFont(_font);
            }

            set
            {
                // Builds a new Font from the stored fields; a deserialized style gets its font
                // only this way, because the Font property itself is XmlIgnore.
                _font = XmlUtility.SerializeHelpers.DeserializeFont(value);
            }
        }
        /// <summary>
        /// Цвет шрифта для записи
        /// </summary>
        [XmlElement("ForeColor")]
        [Browsable(false)]
        public string XmlForeColor
        {
            get
            {
                // Writes the colour as text, e.g. "NamedColor:Yellow" for a named colour or
                // "ARGBColor:170:255:255:0" for one built from channels; the setter parses the
                // same format back.
                return Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.SerializeColor(_foreColor);
            }

            set
            {
                _foreColor = Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.DeserializeColor(value);
            }
        }
        /// <summary>
        /// Фонвый цвет для записи
        /// </summary>
        [XmlElement("BackColor")]
        [Browsable(false)]
        public string XmlBackColor
        {
            get
            {
                return Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.SerializeColor(_backColor);
            }

            set
            {
                _backColor = Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.DeserializeColor(value);
            }
        }
        /// <summary>
        /// Цвет рамки для записи
        /// </summary>
        [XmlElement("BorderColor")]
        [Browsable(false)]
        public string XmlBorderColor
        {
            get
            {
                return Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.SerializeColor(_borderColor);
            }

            set
            {
                _borderColor = Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.DeserializeColor(value);
            }
        }
        /// <summary>
        /// Font and XmlFont share _font, so a font set here is what XmlFont later serializes.
        /// </summary>
        [XmlIgnore]
        [DisplayName("Шрифт")]
        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }
        [XmlIgnore]
        [DisplayName("Цвет шрифта")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }
        [XmlIgnore]
        [DisplayName("Цвет фона")]
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        [XmlIgnore]
        [DisplayName("Цвет рамки")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        [DisplayName("Ширина рамки")]
        public Single BorderWidth { get; set; }
        [DisplayName("Отступ текста от рамки")]
        public float RectangleOffset { get; set; }
        /// <summary>
        /// Alpha value (0–255) that RectangleBrush applies to BackColor; the constructor sets 170,
        /// so the fill is partly see-through.
        /// </summary>
        [DisplayName("Прозрачность фона")]
        public int BodyTransparent { get; set; }
        /// <summary>
        /// Alpha value (0–255) that TextBrush applies to ForeColor; the constructor sets 255, fully
        /// opaque.
        /// </summary>
        [DisplayName("Прозрачность текста")]
        public int ForeColorTransparent { get; set; }
        [DisplayName("Вертикальное выравнивание текста")]
        public StringAlignment VerticalAlignment { get; set; }
        [DisplayName("Горизонтальное выравнивание текста")]
        public StringAlignment HorizontalAlignment { get; set; }
        /// <summary>
        /// The side of the anchor point where ObjectHint first tries to place the box;
        /// AlignmentToObjectOffset is the gap between point and box in drawing units.
        /// </summary>
        [DisplayName("Положение")]
        public LabelAlignment AlignmentToObject { get; set; }
        [DisplayName("Смещение положения")]
        public int AlignmentToObjectOffset { get; set; }
           /// <summary>
           /// Hidden from the grid but still written to XML, since it carries no XmlIgnore; the
           /// constructor sets 3.
           /// </summary>
           [DisplayName("Расстояние между объектами")]
           [Browsable(false)]
        public int LenghtBetweenLabelObjects { get; set; }
        /// <summary>
        /// Эллипс makes ObjectHint draw a rounded box; any other value gives a plain rectangle.
        /// </summary>
        [DisplayName("Тип прямоугольника")]
        public LabelRectangleType RectangleType { get; set; }
        [Browsable(false)]
        [XmlIgnore]
        public Brush TextBrush
        {
            get
            {
                // Returns a new SolidBrush on every read, ForeColor with ForeColorTransparent as
                // its alpha; the caller holds the brush it receives.
                return new SolidBrush(GetTransparentColor(ForeColor, ForeColorTransparent));
            }
        }
        [Browsable(false)]
        [XmlIgnore]
        public Brush RectangleBrush
        {
            get
            {
                // Works like TextBrush for the fill: with the constructor defaults this is Yellow
                // at alpha 170.
                return new SolidBrush(GetTransparentColor(BackColor, BodyTransparent));
            }
        }
        [Browsable(false)]
        [XmlIgnore]
        public Pen RectanglePen
        {
            get
            {
                // Unlike the brushes, the pen keeps BorderColor's own alpha; no transparency
                // setting applies to the border.
                return new Pen(BorderColor, BorderWidth);
            }
        }
        public LabelStyle()
        {
            VerticalAlignment = StringAlignment.Center;
            HorizontalAlignment = StringAlignment.Center;
            AlignmentToObject = LabelAlignment.Внизу;
            AlignmentToObjectOffset = 10;
            BodyTransparent = 170;
            BackColor = Color.Yellow;
            RectangleOffset = 3;
            BorderColor =    Color.YellowGreen;
            BorderWidth = 1;
            // Picks the label font: an installed family named MS Sans Serif in any letter case,
            // otherwise the first family whose name contains MS, then one containing Microsoft,
            // then the first installed family. With Comic Sans MS installed but no MS Sans Serif,
            // the result is Comic Sans MS at 10, bold. With no families installed, ff is null and
            // the Font constructor throws ArgumentNullException.
            var fonts = FontFamily.Families.ToList();
            if(fonts.Any(f => f.Name.ToUpperInvariant() == "MS Sans Serif".ToUpperInvariant()))
                Font = new Font("MS Sans Serif", 10, FontStyle.Bold);
            else 
            {
                var ff =
                    (fonts.FirstOrDefault(t => t.Name.ToUpperInvariant().Contains("MS".ToUpperInvariant())) ?? 
                     fonts.FirstOrDefault(t => t.Name.ToUpperInvariant().Contains("Microsoft".ToUpperInvariant()))) 
                     ?? fonts.FirstOrDefault();
                Font = new Font(ff, 10, FontStyle.Bold);
            }
            ForeColor = Color.Black;
            ForeColorTransparent = 255;
            LenghtBetweenLabelObjects = 3;
            AlignmentToObjectOffset = 10;
            RectangleType = LabelRectangleType.Эллипс;

        }
        /// <summary>
        /// Copy constructor: the font is cloned so each style can dispose its own, and colours,
        /// value settings, Enabled and the visible scale range are copied.
        /// </summary>
        public LabelStyle(LabelStyle copyLabel)
        {
            AlignmentToObject = copyLabel.AlignmentToObject;
            AlignmentToObjectOffset = copyLabel.AlignmentToObjectOffset;
            BackColor = copyLabel.BackColor;
            BodyTransparent = copyLabel.BodyTransparent;
            BorderColor = copyLabel.BorderColor;
            BorderWidth = copyLabel.BorderWidth;
            // Cloning gives the copy its own Font, so disposing either style leaves the other's
            // font usable; copyLabel.Font must not be null.
            Font = (Font)copyLabel.Font.Clone();
            ForeColor = copyLabel.ForeColor;
            ForeColorTransparent = copyLabel.ForeColorTransparent;
            HorizontalAlignment = copyLabel.HorizontalAlignment;
            LenghtBetweenLabelObjects = copyLabel.LenghtBetweenLabelObjects;
            RectangleOffset = copyLabel.RectangleOffset;
            RectangleType = copyLabel.RectangleType;
            VerticalAlignment = copyLabel.VerticalAlignment;
            Enabled = copyLabel.Enabled;
            MinVisible = copyLabel.MinVisible;
            MaxVisible = copyLabel.MaxVisible;
        }
        
        /// <summary>
        /// Replaces the font with one of the same family and style at the given size; this Font
        /// constructor uses points, so a font measured in another unit switches to points.
        /// </summary>
        public void SetFontSize(float size)
        {
            Font = new Font(Font.FontFamily, size, Font.Style);
        }
        /// <summary>
        /// Преобразование объекта в строку для редактора свойств
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "...";
        }
        /// <summary>
        /// Backing fields that are shared by the public properties and their Xml* counterparts.
        /// </summary>
        private Font _font;
        private Color _foreColor;
        private Color _backColor;
        private Color _borderColor;

        #region ICloneable Members

        public object Clone()
        {
            // Delegates to the copy constructor, so the clone owns a separate font.
            return new LabelStyle(this);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            // Follows the standard dispose pattern: managed cleanup runs through Dispose(true),
            // then finalization is suppressed for this object.
            GC.SuppressFinalize(this);
        }

        private bool _disposed;

        /// <summary>
        /// The _disposed flag turns repeated calls into no-ops; the font is disposed only when
        /// disposing is true, but the field is cleared in both cases, after which Font returns
        /// null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this._disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    if (_font != null)
                        _font.Dispose();
                }
                _font = null;
                // Note disposing has been done.
                _disposed = true;

            }
        }
        #endregion
    }

    
}
