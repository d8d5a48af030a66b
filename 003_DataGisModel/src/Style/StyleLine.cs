/*
 * Holds the drawing settings for a line (color, alpha, width, dash pattern and end caps) and
 * builds fresh GDI+ Pen and Brush objects from them on demand. The public properties feed a
 * property grid through their DisplayName and DefaultValue attributes. XML serialization skips the
 * Color struct and stores the color as a string through XmlColor. Clone produces an independent
 * copy that also carries the base Style's visibility settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using static Data.Gis.Model.Utility.XmlUtility;

namespace Data.Gis.Model.Style{
    /// <summary>
    /// Стиль линии
    /// </summary>
    [TypeConverter (typeof (ExpandableObjectConverter))]
    public class StyleLine : Style, ICloneable{

        Color _color;
        LineDashStyle _lineDashStyle;
        float _width;
        /// <summary>
        /// Kept within 0..255 by the Transparent setter.
        /// </summary>
        int _transparent;
        LineCap _startCap;
        LineCap _endCap;

        /// <summary>
        /// Цвет
        /// </summary>
        [DisplayName("Цвет")]
        [DefaultValue(typeof (Color), "Black")]
        [XmlIgnore]
        public Color Color{
            get { return _color; }
            set { _color = value; }
        }


        /// <summary>
        /// Прозрачность
        /// </summary>
        [DisplayName("Прозрачность")]
        [DefaultValue(255)]
        public int Transparent {
            get { return _transparent; }
            set {
                // Out-of-range values are clamped rather than rejected: -20 is stored as 0 and 300
                // as 255.
                if (value < 0) {
                    value = 0;
                }
                else if (value > 255) {
                    value = 255;
                }
                _transparent = value;
            }
        }
        /// <summary>
        /// Толщина линии
        /// </summary>
        [DisplayName("Толщина")]
        [DefaultValue(1.0f)]
        public float Width{
            get { return _width; }
            set { _width = value; }
        }
        /// <summary>
        /// Тип заливки
        /// </summary>
        [DisplayName("Тип")]
        [DefaultValue(typeof (LineDashStyle), "Solid")]
        public LineDashStyle LineDashStyle{
            get { return _lineDashStyle; }
            set { _lineDashStyle = value; }
        }
        /// <summary>
        /// Объект заливки
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Brush Brush{
            // Each read builds a new SolidBrush from Style.GetTransparentColor, so the caller owns
            // it and must dispose it.
            get { return new SolidBrush(Style.GetTransparentColor(_color,_transparent)); }
        }

        /// <summary>
        /// Объект линии
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Pen Pen{
            get
            {
                // Like Brush, this returns a new Pen on every read. The dash pattern is converted
                // by its integer value, so each LineDashStyle member must have the same number as
                // its matching DashStyle member.
                return new Pen(Style.GetTransparentColor(_color, _transparent))
                    {
                        Width = _width,
                        DashStyle = (DashStyle) Enum.ToObject(typeof (DashStyle), (int) _lineDashStyle)
                    };
            }
        }

        /// <summary>
        /// Serialized under the element name Color in place of the XmlIgnore'd Color property; the
        /// setter replaces the color with whatever DeserializeColor returns.
        /// </summary>
        [XmlElement("Color")]
        [Browsable(false)]
        public string XmlColor {
            get { return SerializeHelpers.SerializeColor(_color); }
            set {
                {
                    _color = SerializeHelpers.DeserializeColor(value);
                }
            }
        }

        /// <summary>
        /// Начальный эелемент линии
        /// </summary>
        [DisplayName("Начальный элемент")]
        [DefaultValue(typeof(LineCap), "NoAnchor")]
        public LineCap StartCap
        {
            get { return _startCap; }
            set { _startCap = value; }
        }

        /// <summary>
        /// Конечный элемент линии
        /// </summary>
        [DisplayName("Оконеченый элемент")]
        [DefaultValue(typeof(LineCap), "NoAnchor")]
        public LineCap EndCap
        {
            get { return _endCap; }
            set { _endCap = value; }
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public StyleLine (){
            // These four values match the DefaultValue attributes on color, alpha, width and dash
            // style.
            _color = Color.Black;
            _transparent = 255;
            _width = 1.0f;
            _lineDashStyle = LineDashStyle.Solid;
        }
    
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Color">Цвет</param>
        /// <param name="Width">Ширина</param>
        /// <param name="Transparent">Прозрачность</param>
        /// <param name="LineDashStyle">Тип</param>
        /// <param name="StartCap">Начальный элемент</param>
        /// <param name="EndCap">Конечный элемент</param>
        public StyleLine(Color Color, float Width, int Transparent, LineDashStyle LineDashStyle, LineCap StartCap, LineCap EndCap) {
            // Fields are assigned directly, so the 0..255 clamp in the Transparent setter does not
            // apply to the value passed here.
            _color = Color;
            _transparent = Transparent;
            _width = Width;
            _lineDashStyle = LineDashStyle;
            _endCap = EndCap;
            _startCap = StartCap;
        }
        /// <summary>
        /// Получить строку
        /// </summary>
        /// <returns>Строка</returns>
        public override string ToString () {
            // Returns the same fixed text for every instance, whatever its settings.
            return "...";
        }

        /// <summary>
        /// Клонирование объекта
        /// </summary>
        /// <returns>Копия объекта</returns>
        public object Clone()
        {
            // MinVisible, MaxVisible and Enabled from the base Style are carried into the copy, as
            // in StylePoint and StylePolygon.
            return new StyleLine(Color, Width, Transparent, LineDashStyle, StartCap, EndCap)
                {
                    MinVisible = MinVisible,
                    MaxVisible = MaxVisible,
                    Enabled = Enabled
                };
        }
    }
}
