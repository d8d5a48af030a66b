/*
 * Describes how a filled polygon is drawn: a fill color with its own alpha, plus an outline
 * described by a nested StyleLine together with an Outline flag. The fill color is serialized as a
 * string through XmlColor, while the outline serializes as a nested element. Clone also clones the
 * outline style, so copies do not share it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using static Data.Gis.Model.Utility.XmlUtility;

namespace Data.Gis.Model.Style{
    /// <summary>
    /// Стиль полигона
    /// </summary>
    [TypeConverter (typeof (ExpandableObjectConverter))]
    public class StylePolygon : Style,System.ICloneable{

        /// <summary>
        /// Линия контура
        /// </summary>
        private StyleLine _outlineStyle;

        /// <summary>
        /// Прозрачность заливки
        /// </summary>
        private int _fillTrasparent;

        /// <summary>
        /// Цвет заливки
        /// </summary>
        private Color _fillColor;


        /// <summary>
        /// Линия контура
        /// </summary>
        [DisplayName("Линия контура")]
        [XmlElement]
        public StyleLine OutlineStyle {
            get { return _outlineStyle; }
            set { _outlineStyle = value; }
        }

        /// <summary>
        /// Цвет заливки
        /// </summary>
        [DisplayName("Цвет заливки")]
        [DefaultValue(typeof (Color), "White")]
        [XmlIgnore]
        public Color FillColor {
            get { return _fillColor; }
            set { _fillColor = value; }
        }

        /// <summary>
        /// Необходимость контура
        /// </summary>
        [DisplayName("Контур")]
        [DefaultValue(true)]
        public bool Outline { get; set; }

        /// <summary>
        /// Прозрачность заливки
        /// </summary>
        [DisplayName("Прозрачность заливки")]
        [DefaultValue(255)]
        public int FillTrasparent{
            get { return _fillTrasparent; }
            set {
                // Clamped to 0..255 on set, so 400 is stored as 255; the constructor that takes
                // parameters bypasses this clamp.
                if (value < 0) {
                    value = 0;
                }
                else if (value > 255) {
                    value = 255;
                }
                _fillTrasparent = value;
            }
        }

        /// <summary>
        /// Объект заливки
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Brush Brush {
            // Built from the fill color and fill alpha only, with no part played by the outline
            // settings. A new brush is created on each read and must be disposed by the caller.
            get { return new SolidBrush(Style.GetTransparentColor(_fillColor, _fillTrasparent)); }
        }


        [XmlElement("Color")]
        [Browsable(false)]
        public string XmlColor {
            // Uses the element name Color, as StyleLine and StylePoint do, but here it carries the
            // fill color.
            get { return SerializeHelpers.SerializeColor(_fillColor); }
            set {
                {
                    _fillColor = SerializeHelpers.DeserializeColor(value);
                }
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public StylePolygon () {
            // Each polygon gets its own default StyleLine, so the outline is never null after this
            // constructor.
            _outlineStyle = new StyleLine();
            _fillColor = Color.DarkSlateBlue;
            _fillTrasparent = 255;
            Outline = true;
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="OutlineStyle">Линия контура</param>
        /// <param name="FillColor">Цвет заливки</param>
        /// <param name="Transparent">Прозрачность</param>
        /// <param name="Outline">Необходимость контура</param>
        public StylePolygon (StyleLine OutlineStyle, Color FillColor, int Transparent, bool Outline) {
            // The given StyleLine is stored by reference, not copied, so changes to it show
            // through this polygon and through any other style that holds it.
            _outlineStyle = OutlineStyle;
            _fillColor = FillColor;
            _fillTrasparent = Transparent;
            this.Outline = Outline;
        }

        /// <summary>
        /// Получить строку
        /// </summary>
        /// <returns>Строка</returns>
        public override string ToString () {
            return "...";
        }

        /// <summary>
        /// Клонирование объекта
        /// </summary>
        /// <returns>Копия объекта</returns>
        public object Clone()
        {
            // A null OutlineStyle makes this throw NullReferenceException, because the outline is
            // always cloned.
            return new StylePolygon((StyleLine) OutlineStyle.Clone(), FillColor, FillTrasparent, Outline)
                   { MaxVisible = MaxVisible, MinVisible = MinVisible, Enabled = Enabled };
        }
    }
}
