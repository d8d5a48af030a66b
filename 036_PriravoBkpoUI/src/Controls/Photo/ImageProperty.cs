/*
 * Loads a picture file into memory, reads its camera, exposure, date and GPS metadata into fields
 * once in the constructor, and exposes them as properties for a property grid, grouped into
 * categories and given an order. Only author, comment, latitude and longitude can be edited. Edits
 * change only the fields and raise PropertyChanged; nothing reaches the image until
 * SaveImageProperties writes those four values back as property items, optionally draws the
 * coordinates onto the pixels, and saves to the original or a new path. All reads and writes go
 * through _defaultImage, which is also CurrentImage, so nothing may be read or saved after
 * Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

namespace Priravo.Bkpo.UI.Controls.Photo
{
    [DisplayName("Информация о фотографии")]
    [TypeConverter(typeof(PropertySorter))]
    public class ImageProperty : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Stays at the default DateTime when neither date tag is present or when the text does not
        /// match the expected pattern.
        /// </summary>
        private DateTime _dateCreation = new DateTime();

        /// <summary>
        /// These placeholder strings remain when the matching tag is absent, because the
        /// constructor falls back to the current field value.
        /// </summary>
        private string _camera = "Неизвестно";
        private string _cameraModel = "Неизвестно";

        private PictResulution _pictres = null;
        private PictResulutionReal _pictresReal = null;

        // Diaphragm & FNumber
        private double _diafragma = 0.0;

        // ApetureValue (Выдержка)
        private double _exposure = 0.0;

        // ISOSpeed
        private int _ISO = 0;

        // Focal Length
        private double _focusLenght = 0.0;

        // Bitmap pictures pixel format
        private PixelFormat _pixFormat;

        /// <summary>
        /// Author and comment keep their placeholder when the tag is absent, and unlike the camera
        /// fields they are written back on save, so the placeholder text ends up in the saved file.
        /// </summary>
        private string _Author = "Запись не найдена";

        /// <summary>
        /// Signed decimal degrees, where negative means south for lat and west for lon; 0 when the
        /// GPS tags are absent or incomplete.
        /// </summary>
        private double lat = 0;

        private double lon = 0;

        // Комментарии к фотографии
        private string _comment = "Запись не найдена";

        // Название картинки
        private string _name;

        // Размер картинки
        private string _size;

        // Полный путь до картинки
        private string fullPath;

        // Тип картинки
        private string _type;

        /// <summary>
        /// Owned by this object and disposed with it; every metadata read and write and the final
        /// save go through this instance.
        /// </summary>
        private System.Drawing.Image _defaultImage = null;

        private PropertyChangedEventHandler _propertyChangedHandler;

        #region Конструктор и прочее

        /// <summary>
        /// Конструктор, принимает полный путь до картинки
        /// </summary>
        /// <param name="imagePath">Полный путь до картинки</param>
        public ImageProperty(string imagePath)
        {
            fullPath = imagePath;
            _name = System.IO.Path.GetFileName(imagePath);
            // Extension without the dot, in upper case, e.g. "photo.jpeg" gives "JPEG"; a path
            // with no extension gives an empty string.
            _type = System.IO.Path.GetExtension(imagePath).TrimStart('.').ToUpperInvariant();
            // The picture is read through a memory copy, so the file stays free to be overwritten on save.
            _defaultImage = Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(imagePath)));
            CurrentImage = _defaultImage;
            // Integer division truncates: 1536 bytes shows as "1 КБ", and anything under 1024
            // bytes shows as "0 КБ".
            _size = new System.IO.FileInfo(imagePath).Length / 1024 + " КБ";
            _pixFormat = _defaultImage.PixelFormat;
            _pictres = new PictResulution(_defaultImage.Width, _defaultImage.Height);
            // A missing unit tag is taken as 2, the code PictResulutionReal shows as dots per
            // inch.
            _pictresReal = new PictResulutionReal(_defaultImage.HorizontalResolution, _defaultImage.VerticalResolution,
                                                  ReadShort(0x0128) ?? 2);

            _camera = ReadAscii(0x010F) ?? _camera;
            _cameraModel = ReadAscii(0x0110) ?? _cameraModel;
            DateTime date;
            // The first tag is preferred; the second is read only when the first is absent, not
            // when the first fails to parse.
            if (DateTime.TryParseExact(ReadAscii(0x9003) ?? ReadAscii(0x0132), "yyyy:MM:dd HH:mm:ss",
                System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
                _dateCreation = date;
            // Each of these falls back to 0 when the tag is absent or shorter than one 8-byte
            // rational.
            _diafragma = ReadURational(0x829D, 0)?.Value ?? 0.0;
            _exposure = ReadURational(0x829A, 0)?.Value ?? 0.0;
            _ISO = ReadShort(0x8827) ?? 0;
            _focusLenght = ReadURational(0x920A, 0)?.Value ?? 0.0;
            _Author = ReadAscii(0x013B) ?? _Author;
            _comment = ReadAscii(0x010E) ?? _comment;
            lat = ReadDegrees(0x0002, 0x0001, "S");
            lon = ReadDegrees(0x0004, 0x0003, "W");
        }

        private PropertyItem Item(int id)
        {
            // GetPropertyItem throws for an id the image does not carry, so the id list is checked
            // first and every Read helper sees absence as null.
            return Array.IndexOf(_defaultImage.PropertyIdList, id) < 0 ? null : _defaultImage.GetPropertyItem(id);
        }

        private string ReadAscii(int id)
        {
            PropertyItem item = Item(id);
            // Bytes are decoded as UTF-8, and trailing NUL and space padding is trimmed, which
            // also removes the terminator that WriteAscii appends.
            return item == null ? null : System.Text.Encoding.UTF8.GetString(item.Value).TrimEnd('\0', ' ');
        }

        private int? ReadShort(int id)
        {
            PropertyItem item = Item(id);
            // Only the first two bytes are read, as an unsigned 16-bit value in the machine's byte
            // order; a value shorter than two bytes counts as absent.
            return item == null || item.Value.Length < 2 ? (int?)null : BitConverter.ToUInt16(item.Value, 0);
        }

        private URational ReadURational(int id, int index)
        {
            PropertyItem item = Item(id);
            // Each rational takes 8 bytes, numerator then denominator, so index 2 needs at least
            // 24 bytes and reads bytes 16 to 23.
            if (item == null || item.Value.Length < (index + 1) * 8) return null;
            return new URational(BitConverter.ToUInt32(item.Value, index * 8), BitConverter.ToUInt32(item.Value, index * 8 + 4));
        }

        /// <summary>
        /// GPS degrees, minutes, seconds as a signed decimal degree; the reference letter (S, W) gives the minus.
        /// </summary>
        private double ReadDegrees(int id, int refId, string negativeRef)
        {
            // Checking the third rational also proves the first two exist, because its length test
            // covers all 24 bytes; a shorter value gives 0 rather than a partial angle. A
            // reference equal to negativeRef flips the sign, and any other or missing reference
            // keeps the value positive.
            if (ReadURational(id, 2) == null) return 0;
            double value = ReadURational(id, 0).Value + ReadURational(id, 1).Value / 60 + ReadURational(id, 2).Value / 3600;
            return ReadAscii(refId) == negativeRef ? -value : value;
        }

        private void WriteItem(int id, short type, byte[] value)
        {
            // PropertyItem has no public constructor, so an empty instance is created without
            // running one and is then filled in.
            var item = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            item.Id = id;
            item.Type = type;
            // Len has to match the byte count of Value.
            item.Len = value.Length;
            item.Value = value;
            _defaultImage.SetPropertyItem(item);
        }

        private void WriteAscii(int id, string text)
        {
            // Null becomes an empty string, which still produces a one-byte value that holds only
            // the terminator.
            WriteItem(id, 2, System.Text.Encoding.UTF8.GetBytes((text ?? string.Empty) + "\0"));
        }

        private void WriteDegrees(int id, int refId, double value, string positiveRef, string negativeRef)
        {
            // The sign goes into the reference letter, so the three rationals always hold the
            // absolute value.
            WriteAscii(refId, value < 0 ? negativeRef : positiveRef);
            value = Math.Abs(value);
            uint degrees = (uint)value;
            uint minutes = (uint)((value - degrees) * 60);
            // Example: -33.8688 writes "S" and 33.8688, which gives 33 degrees, 52 minutes
            // (0.8688*60 = 52.128, truncated) and seconds of 7680/1000 = 7.68, kept to thousandths
            // of a second.
            uint seconds = (uint)Math.Round(((value - degrees) * 60 - minutes) * 60 * 1000);
            var bytes = new System.Collections.Generic.List<byte>();
            // Rationals are packed as consecutive 4-byte numerator and denominator pairs in
            // machine byte order, the same layout ReadURational parses.
            foreach (var part in new[] { new URational(degrees, 1), new URational(minutes, 1), new URational(seconds, 1000) })
            {
                bytes.AddRange(BitConverter.GetBytes(part.Numerator));
                bytes.AddRange(BitConverter.GetBytes(part.Denominator));
            }
            WriteItem(id, 5, bytes.ToArray());
        }


        /// <summary>
        /// Сохраняет изменения
        /// </summary>
        /// <param name="disposeAfterSave">Нужно ли освободить ресурсы</param>
        /// <param name="drawLabel">Нужно ли отрисоват Label</param>
        /// <param name="newFileNameWithPath">Если указан путь, сохраняет в новый файл, иначе - переписывает существующий</param>
        /// <returns>Успешно ли было сохранение</returns>
        public bool SaveImageProperties(bool disposeAfterSave, bool drawLabel, string newFileNameWithPath = null)
        {
            try
            {
                // Only author, comment and coordinates are written back. Coordinates of 0 are
                // still written, as 0 with N and E references.
                WriteAscii(0x013B, _Author);
                WriteAscii(0x010E, _comment);
                WriteItem(0x0000, 1, new byte[] { 2, 2, 0, 0 });
                WriteDegrees(0x0002, 0x0001, lat, "N", "S");
                WriteDegrees(0x0004, 0x0003, lon, "E", "W");

                if (drawLabel)
                {
                    // The label is drawn into the pixels of the in-memory image, so it is saved
                    // permanently and also stays visible in CurrentImage. Font size scales with
                    // height, e.g. 4000 px gives 100, with a floor of 8.
                    using (Graphics g = Graphics.FromImage(_defaultImage))
                    using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(8, _defaultImage.Height / 40)))
                    {
                        g.DrawString(string.Format("{0:F6}, {1:F6}", lat, lon), font, Brushes.Yellow, 5, 5);
                    }
                }

                // A picture whose raw format is the in-memory bitmap format is saved as JPEG;
                // otherwise the format it was loaded in is kept.
                ImageFormat format = _defaultImage.RawFormat.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Jpeg : _defaultImage.RawFormat;
                // With no new path the source file is overwritten, which the constructor's memory
                // copy allows.
                _defaultImage.Save(newFileNameWithPath ?? fullPath, format);
                return true;
            }
            catch (Exception)
            {
                // Any failure, whether in writing properties, drawing or saving, is reported only
                // as false.
                return false;
            }
            finally
            {
                // Runs on success and on failure alike; once the image is disposed, this object
                // can no longer be saved or read.
                if (disposeAfterSave) Dispose();
            }
        }

        #endregion Конструктор и прочее

        #region Интерфейсмые свойства

        [PropertyOrder(30)]
        [DisplayName("Дата создания")]
        [Category("Изображение")]
        [Description("Дата создания фотографии")]
        public DateTime DateCreaton { get { return _dateCreation; } }

        [PropertyOrder(10)]
        [DisplayName("Фотоаппарт")]
        [Category("Изображение")]
        [Description("Фотоаппарт, с помощью которого был сделан снимок")]
        public String Camera { get { return _camera; } }

        [PropertyOrder(20)]
        [DisplayName("Модель")]
        [Category("Изображение")]
        [Description("Модель фотоаппарта, с помощью которого был сделан снимок")]
        public String CameraModel { get { return _cameraModel; } }

        [PropertyOrder(40)]
        [DisplayName("Размеры")]
        [Category("Изображение")]
        [Description("Размеры изображения")]
        public PictResulution PictRes { get { return _pictres; } }

        [PropertyOrder(50)]
        [DisplayName("Разрешение")]
        [Category("Изображение")]
        [Description("Разрешение изображения")]
        public PictResulutionReal PictResReal { get { return _pictresReal; } }

        /// <summary>
        /// E.g. 2.8 shows "f/2.8" and 4.0 shows "f/4"; a missing tag shows "f/0".
        /// </summary>
        [PropertyOrder(60)]
        [DisplayName("Диафрагма")]
        [Category("Изображение")]
        [Description("Диафрагма")]
        public String Diafragma { get { return "f/" + _diafragma.ToString("0.#"); } }

        /// <summary>
        /// Times between 0 and 1 show as a reciprocal, e.g. 0.004 gives "1/250 c"; 0, or any value
        /// of 1 or more, shows as the plain number, e.g. "2 c".
        /// </summary>
        [PropertyOrder(70)]
        [DisplayName("Выдержка")]
        [Category("Изображение")]
        [Description("Выдержка")]
        public String Exposure { get { return _exposure > 0 && _exposure < 1 ? "1/" + Math.Round(1 / _exposure) + " c" : _exposure + " c"; } }

        [PropertyOrder(80)]
        [DisplayName("ISO")]
        [Category("Изображение")]
        [Description("ISO")]
        public int ISO { get { return _ISO; } }

        [PropertyOrder(90)]
        [DisplayName("Фокус")]
        [Category("Изображение")]
        [Description("Фокусное расстояние")]
        public string FocusLenght { get { return _focusLenght + " мм"; } }

        [PropertyOrder(100)]
        [DisplayName("Формат точек")]
        [Category("Изображение")]
        public string PixlFormat { get { return _pixFormat.ToString(); } }

        /// <summary>
        /// Only the four Геоданные properties have setters; each raises PropertyChanged so bound
        /// views refresh, but nothing is written to the image until SaveImageProperties.
        /// </summary>
        [PropertyOrder(10)]
        [DisplayName("Автор")]
        [Category("Геоданные")]
        [Description("Автор фотографии")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public String Author { get { return _Author; } set { _Author = value; NotifyPropertyChanged(nameof(Author)); } }

        [PropertyOrder(20)]
        [DisplayName("Широта")]
        [Category("Геоданные")]
        [Description("Местоположение, широта")]
        [Editor(typeof(PropGridCoordinateEditor), typeof(PropGridCoordinateEditor))]
        public double Latitude { get { return lat; } set { lat = value; NotifyPropertyChanged(nameof(Latitude)); } }

        [PropertyOrder(30)]
        [DisplayName("Долгота")]
        [Category("Геоданные")]
        [Description("Местоположение, долгота")]
        [Editor(typeof(PropGridCoordinateEditor), typeof(PropGridCoordinateEditor))]

        public double Longitude { get { return lon; } set { lon = value; NotifyPropertyChanged(nameof(Longitude)); } }

        [PropertyOrder(40)]
        [DisplayName("Комментарий")]
        [Category("Геоданные")]
        [Description("Комментарий к фотографии")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public String Comment { get { return _comment; } set { _comment = value; NotifyPropertyChanged(nameof(Comment)); } }


        [PropertyOrder(10)]
        [DisplayName("Название")]
        [Category("Файл")]
        [Description("Название изображения")]
        public String Name { get { return _name; } }

        [PropertyOrder(30)]
        [DisplayName("Размер")]
        [Category("Файл")]
        [Description("Размер изображения")]
        public String Size { get { return _size; } }

        [PropertyOrder(40)]
        [DisplayName("Полный путь")]
        [Category("Файл")]
        [Description("Полный путь до изображения")]
        public String FullPath { get { return fullPath; } }

        [PropertyOrder(20)]
        [DisplayName("Тип")]
        [Category("Файл")]
        [Description("Тип изображения")]
        public String Type { get { return _type; } }


        /// <summary>
        /// Hidden from the grid. It is the same object as _defaultImage, so it is disposed with
        /// this object and shows any label drawn on save.
        /// </summary>
        [Browsable(false)]
        public Image CurrentImage { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string info)
        {
            // The null-conditional invoke does nothing when there are no subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        #region IDisposable Members
        // Flag: Has Dispose already been called? 
        bool _disposed;

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing; the image is released only through an explicit Dispose
            // call.
            if (_disposed) return;
            if (disposing && _defaultImage != null) _defaultImage.Dispose();
            _disposed = true;
        }

        #endregion
        #endregion
    }
}
