using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

namespace Priravo.Bkpo.UI.Controls.Photo
{
    /// <summary>
    /// PropertySorter arranges entries by their PropertyOrder values. The order numbers restart at
    /// 10 in each category, so they rank entries only within their own category.
    /// </summary>
    [DisplayName("Информация о фотографии")]
    [TypeConverter(typeof(PropertySorter))]
    public class ImageProperty : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// new DateTime() is DateTime.MinValue. It stays that value until a creation date is set.
        /// </summary>
        private DateTime _dateCreation = new DateTime();

        /// <summary>
        /// Camera and model start as "Неизвестно", so the grid shows a word rather than an empty
        /// cell when the photo carries no camera data.
        /// </summary>
        private string _camera = "Неизвестно";
        private string _cameraModel = "Неизвестно";

        /// <summary>
        /// Size and resolution objects start as null and are created only when there are values for
        /// them.
        /// </summary>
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
        /// Author and comment start with a "not found" text so that an editable cell is never
        /// blank.
        /// </summary>
        private string _Author = "Запись не найдена";

        /// <summary>
        /// Latitude and longitude default to 0. A stored 0 therefore cannot be told apart from a
        /// missing coordinate.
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
        /// Held as an Image, which owns GDI+ resources. It should be released in Dispose.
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
            return true;
        }

        #endregion Конструктор и прочее

        #region Интерфейсмые свойства

        /// <summary>
        /// Shown third in "Изображение", after camera (10) and model (20).
        /// </summary>
        [PropertyOrder(30)]
        [DisplayName("Дата создания")]
        [Category("Изображение")]
        [Description("Дата создания фотографии")]
        public DateTime DateCreaton { get { return default(DateTime); } }

        [PropertyOrder(10)]
        [DisplayName("Фотоаппарт")]
        [Category("Изображение")]
        [Description("Фотоаппарт, с помощью которого был сделан снимок")]
        public String Camera { get { return default(String); } }

        [PropertyOrder(20)]
        [DisplayName("Модель")]
        [Category("Изображение")]
        [Description("Модель фотоаппарта, с помощью которого был сделан снимок")]
        public String CameraModel { get { return default(String); } }

        /// <summary>
        /// Pixel dimensions come before resolution (50) in this category.
        /// </summary>
        [PropertyOrder(40)]
        [DisplayName("Размеры")]
        [Category("Изображение")]
        [Description("Размеры изображения")]
        public PictResulution PictRes { get { return default(PictResulution); } }

        /// <summary>
        /// The value is expanded into horizontal and vertical entries by PictResulutionReal's
        /// converter.
        /// </summary>
        [PropertyOrder(50)]
        [DisplayName("Разрешение")]
        [Category("Изображение")]
        [Description("Разрешение изображения")]
        public PictResulutionReal PictResReal { get { return default(PictResulutionReal); } }

        [PropertyOrder(60)]
        [DisplayName("Диафрагма")]
        [Category("Изображение")]
        [Description("Диафрагма")]
        public String Diafragma { get { return default(String); } }

        [PropertyOrder(70)]
        [DisplayName("Выдержка")]
        [Category("Изображение")]
        [Description("Выдержка")]
        public String Exposure { get { return default(String); } }

        [PropertyOrder(80)]
        [DisplayName("ISO")]
        [Category("Изображение")]
        [Description("ISO")]
        public int ISO { get { return default(int); } }

        [PropertyOrder(90)]
        [DisplayName("Фокус")]
        [Category("Изображение")]
        [Description("Фокусное расстояние")]
        public string FocusLenght { get { return default(string); } }

        /// <summary>
        /// This entry has no Description, so the grid's help pane stays empty when it is selected.
        /// </summary>
        [PropertyOrder(100)]
        [DisplayName("Формат точек")]
        [Category("Изображение")]
        public string PixlFormat { get { return default(string); } }

        /// <summary>
        /// The editor is named by an assembly-qualified string, so System.Design is loaded only
        /// when the editor is opened. The name must match that assembly exactly, or the grid falls
        /// back to the plain text editor.
        /// </summary>
        [PropertyOrder(10)]
        [DisplayName("Автор")]
        [Category("Геоданные")]
        [Description("Автор фотографии")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public String Author { get { return default(String); } set {; } }

        /// <summary>
        /// Latitude and longitude share one custom editor, which the grid uses in place of plain
        /// numeric input.
        /// </summary>
        [PropertyOrder(20)]
        [DisplayName("Широта")]
        [Category("Геоданные")]
        [Description("Местоположение, широта")]
        [Editor(typeof(PropGridCoordinateEditor), typeof(PropGridCoordinateEditor))]
        public double Latitude { get { return default(double); } set {; } }

        [PropertyOrder(30)]
        [DisplayName("Долгота")]
        [Category("Геоданные")]
        [Description("Местоположение, долгота")]
        [Editor(typeof(PropGridCoordinateEditor), typeof(PropGridCoordinateEditor))]

        public double Longitude { get { return default(double); } set {; } }

        [PropertyOrder(40)]
        [DisplayName("Комментарий")]
        [Category("Геоданные")]
        [Description("Комментарий к фотографии")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public String Comment { get { return null; } set {; } }


        /// <summary>
        /// In the "Файл" category the order is name (10), type (20), size (30), full path (40).
        /// Type is declared last but is still shown second.
        /// </summary>
        [PropertyOrder(10)]
        [DisplayName("Название")]
        [Category("Файл")]
        [Description("Название изображения")]
        public String Name { get { return default(String); } }

        [PropertyOrder(30)]
        [DisplayName("Размер")]
        [Category("Файл")]
        [Description("Размер изображения")]
        public String Size { get { return default(String); } }

        [PropertyOrder(40)]
        [DisplayName("Полный путь")]
        [Category("Файл")]
        [Description("Полный путь до изображения")]
        public String FullPath { get { return default(String); } }

        [PropertyOrder(20)]
        [DisplayName("Тип")]
        [Category("Файл")]
        [Description("Тип изображения")]
        public String Type { get { return default(String); } }


        /// <summary>
        /// Hidden from the grid, so the image object is never expanded as a property.
        /// </summary>
        [Browsable(false)]
        public Image CurrentImage { get; private set; }

        /// <summary>
        /// A property grid bound to this object refreshes when this event is raised with the
        /// changed property's name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string info)
        {
        }

        #region IDisposable Members
        // Flag: Has Dispose already been called? 
        bool _disposed;

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
        #endregion
    }
}
