/*
 * Describes how a point is drawn, either as a bitmap symbol or as a vector shape with its own
 * color, size and alpha, plus an optional surrounding-circle radius and arrow rotation. When no
 * bitmap is set, the Bitmap property falls back to the embedded target resource, so drawing code
 * that reads Bitmap gets an image either way. XML serialization stores the color as a string and
 * the bitmap as bytes through XmlColor and XmlBitmap, which read the private fields directly. The
 * style owns its bitmap: Dispose releases it, and Clone copies it so each instance can be disposed
 * on its own.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using static Data.Gis.Model.Utility.XmlUtility;

namespace Data.Gis.Model.Style{
    /// <summary>
    /// Стиль точки
    /// </summary>
    [TypeConverter (typeof (ExpandableObjectConverter))]
    public class StylePoint : Style,System.IDisposable, System.ICloneable{
        /// <summary>
        /// Тип символа
        /// </summary>
        PointType _pointType;
        /// <summary>
        /// Символ
        /// </summary>
        Bitmap _bitmap;
        /// <summary>
        /// Размер векторной точки
        /// </summary>
        float _vectorSize;
        /// <summary>
        /// Размер символа
        /// </summary>
        Size _bitmapSize;
        /// <summary>
        /// Прозрачность
        /// </summary>
        int _transparent;
        /// <summary>
        /// Цвет точки
        /// </summary>
        Color _color;
        /// <summary>
        /// Тип векторной точки
        /// </summary>
        VectorType _vectorType;


        /// <summary>
        /// Тип символа
        /// </summary>
        [Browsable(false)]
        public PointType PointType {
            get { return _pointType; }
            set { _pointType = value; }
        }

        /// <summary>
        /// Символ
        /// </summary>
        [DisplayName("Символ")]
        [XmlIgnore]
        public Bitmap Bitmap {
            get {
                // The fallback is stored in _bitmap, so from then on it is also what XmlBitmap
                // serializes and what Dispose releases.
                if (_bitmap == null) {
                    _bitmap = Properties.Resources.target;
                }
                return _bitmap;
            }
            set { _bitmap = value; }
        }

        /// <summary>
        /// Размер символа
        /// </summary>
        [DisplayName("Размер символа")]
        public Size BitmapSize {
            get { return _bitmapSize; }
            set { _bitmapSize = value; }
        }

        /// <summary>
        /// Прозрачность
        /// </summary>
        [DisplayName("Прозрачность")]
        [DefaultValue(255)]
        public int Transparent {
            get { return _transparent; }
            set {
                // Clamped like StyleLine.Transparent: -1 becomes 0 and 256 becomes 255.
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
        /// Цвет
        /// </summary>
        [DisplayName("Цвет точки")]
        [DefaultValue(typeof (Color), "Blue")]
        [XmlIgnore]
        public Color Color{
            get { return _color; }
            set { _color = value; }
        }
        /// <summary>
        /// Вид точки
        /// </summary>
        [DisplayName("Тип точки")]
        [DefaultValue(typeof(VectorType), "Circle")]
        public VectorType VectorType{
            get { return _vectorType; }
            set { _vectorType = value; }
        }
        /// <summary>
        /// Размер точки
        /// </summary>
        [DisplayName("Размер точки")]
        [DefaultValue(3.0f)]
        public float VectorSize{
            get { return _vectorSize; }
            set { _vectorSize = value; }
        }

        /// <summary>
        /// Радиус для построения окружности вокруг точки
        /// </summary>
        [DisplayName("Радиус для построения окружности вокруг точки")]
        [DefaultValue(0)]
        public double Radius { get; set; }

        /// <summary>
        /// Использовать поворот векторной стрелки
        /// </summary>
        [Browsable(false)]
        public bool UseRotateVector { get; set; }

        /// <summary>
        /// Угол поворота вектора
        /// </summary>
        [Browsable(false)]
        public float RotateVector { get; set; }

        /// <summary>
        /// Объект заливки
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Brush Brush{
            // Returns a new SolidBrush on each read; the caller must dispose it.
            get { return new SolidBrush(Style.GetTransparentColor(_color, _transparent)); }
        }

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

        [XmlElement("Bitmap")]
        [Browsable(false)]
        public byte[] XmlBitmap
        {
            // Reads the field rather than Bitmap, so a style whose symbol was never read or set
            // passes null to SerializePicture instead of the target resource.
            get { return SerializeHelpers.SerializePicture(_bitmap); }
            set
            {
                {
                    _bitmap = SerializeHelpers.DeserializePicture(value);
                }
            }
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public StylePoint (){
            // Goes through the Bitmap setter, which only stores null; the resource symbol is
            // loaded later, on the first read.
            Bitmap = null;
            _bitmapSize = Size.Empty;
            _color = Color.Blue;
            _pointType = PointType.Vector;
            _transparent = 255;
            _vectorSize = 3.0f;
            _vectorType = VectorType.Окружность;
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="PointType">Тип символа</param>
        /// <param name="Bitmap">Символ</param>
        /// <param name="BitmapSize">Размер точки</param>
        /// <param name="Color">Цвет точки</param>
        /// <param name="Transparent">Прозрачность</param>
        /// <param name="VectorType">Тип векторной точки</param>
        /// <param name="VectorSize">Размер векторной точки</param>
        public StylePoint(PointType PointType, Bitmap Bitmap, Size BitmapSize, Color Color, int Transparent, VectorType VectorType, float VectorSize){
            // Fields are set directly, so Transparent is not clamped here. The passed Bitmap is
            // stored by reference and will be disposed together with this style.
            _bitmap = Bitmap;
            _bitmapSize = BitmapSize;
            _color = Color;
            _pointType = PointType;
            _transparent = Transparent;
            _vectorSize = VectorSize;
            _vectorType = VectorType;
        }

        /// <summary>
        /// Конструктор векторной точки без символа
        /// </summary>
        public StylePoint(PointType PointType, Color Color, int Transparent, VectorType VectorType, float VectorSize)
            : this(PointType, null, Size.Empty, Color, Transparent, VectorType, VectorSize) { }

        /// <summary>
        /// Shortcut for a bitmap symbol: the color is fixed to White and the vector shape to
        /// Окружность with size 3.
        /// </summary>
        public StylePoint(PointType PointType, Bitmap Bitmap, Size BitmapSize, int Transparent)
            : this(PointType, Bitmap, BitmapSize, Color.White,Transparent,Data.Gis.Model.Style.VectorType.Окружность,3.0f ) { }


        /// <summary>
        /// Получить строку
        /// </summary>
        /// <returns>Строка</returns>
        public override string ToString () {
            return "...";
        }

        public void Dispose(){
            // Releases whichever image _bitmap holds, including the fallback resource symbol if
            // Bitmap was read earlier.
            if (_bitmap != null) {
                _bitmap.Dispose();
            }
        }

        /// <summary>
        /// Клонирование объекта
        /// </summary>
        /// <returns>Копия объекта</returns>
        public object Clone()
        {
            StylePoint result = null;
            // Checks the field, so a style with no bitmap of its own clones as null and its copy
            // falls back to the resource itself, rather than cloning the resource image.
            if (_bitmap != null) {
                // The bitmap is cloned so that disposing one style doesn't dispose the other's
                // symbol.
                result =
                    new StylePoint(PointType, (Bitmap)_bitmap.Clone(), BitmapSize, Color, Transparent, VectorType, VectorSize) { MinVisible = MinVisible, MaxVisible = MaxVisible };
                // result.Bitmap returns the cloned image here because it is non-null; the Tag is
                // copied over explicitly.
                result.Bitmap.Tag = _bitmap.Tag;
            }
            else {
                result =
                    new StylePoint(PointType, null, BitmapSize, Color, Transparent, VectorType, VectorSize) { MinVisible = MinVisible, MaxVisible = MaxVisible };
            }
            // These settings and Enabled are not constructor parameters, so both branches copy
            // them after construction.
            result.UseRotateVector = UseRotateVector;
            result.RotateVector = RotateVector;
            result.Radius = Radius;
            result.Enabled = Enabled;
            return result;
           
        }
    }
}
