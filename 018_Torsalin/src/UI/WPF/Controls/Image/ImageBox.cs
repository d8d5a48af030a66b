using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Printing;
using System.Drawing.Printing;
using System.Windows.Xps;
using Torsalin.UI.WPF.Grid;

/// <summary>
/// Класс обрабатыет картинку-заглушку (по умолчанию "unknown.png" и выводит соответсвующую картинку
/// на форму пользователя, а так же производит отображение панели с кнопками добавить/удалить картинку
/// и печать картинки.
/// </summary>
namespace Torsalin.UI.WPF.Controls.Image
{
    /// <summary>
    /// Логика взаимодействия для ImageBox.xaml
    /// </summary>
    public partial class ImageBox : UserControl
    {
        /// <summary>
        /// Переменная показывает изменялась ли картинка или просто перерисовывалась
        /// </summary>
        public bool IsChanged = false;
        /// <summary>
        /// ширина картинки
        /// </summary>
        public double Width
        {
            // Reads and writes the inner image, not the control, so the control's own size is not
            // changed by this.
            get { return imageBox.Width; }
            set { imageBox.Width = value; }
        }
        /// <summary>
        /// Высота картинки
        /// </summary>
        public double Height
        {
            get { return imageBox.Height; }
            set { imageBox.Height = value; }
        }
        /// <summary>
        /// Метод заполнения картинки - размещения , с регулировкой пропорций
        /// </summary>
        public Stretch StretchImage
        {
            get { return imageBox.Stretch; }
            set { imageBox.Stretch = value; }
        }
        /// <summary>
        /// Видимость кнопки "добавить картинку"
        /// true - видимая
        /// false - не видимая
        /// </summary>
        public bool AddButtonVisible
        {
            // Collapsed and Hidden both read as false; only Visible reads as true.
            get { return addImageButton.Visibility == System.Windows.Visibility.Visible ? true : false; }
            set { if (value) {
                        addImageButton.Visibility = System.Windows.Visibility.Visible;
                         }
                  else {
                        addImageButton.Visibility=System.Windows.Visibility.Collapsed;}
                }
        }
        /// <summary>
        /// Видимость кнопки "печати картинки"
        /// true - видимая
        /// false - не видимая
        /// </summary>
        public bool PrintButtonVisible
        {
            get { return printImageButton.Visibility == System.Windows.Visibility.Visible ? true : false; }
            set { if (value)
                printImageButton.Visibility = System.Windows.Visibility.Visible;
                  else {
                printImageButton.Visibility=System.Windows.Visibility.Collapsed;}
            }
        }
        /// <summary>
        /// Видимость кнопки "удалить картинку"
        /// true - видимая
        /// false - не видимая
        /// </summary>
        public bool DelButtonVisible
        {
            get { return delImageButton.Visibility == System.Windows.Visibility.Visible ? true : false; }
            set { if (value)
                delImageButton.Visibility = System.Windows.Visibility.Visible;
                else{
                delImageButton.Visibility=System.Windows.Visibility.Collapsed;}
            }
        }
        /// <summary>
        /// обработчик события, возникающего при смене картинки
        /// </summary>
        public event EventHandler ImageChange = delegate { };
                
        /// <summary>
        /// Конструктор класса, устаналивает компоненты формы
        /// </summary>
        public ImageBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Свойство определяющее обрабатываемую картинку
        /// </summary>
        public BitmapImage ImageBoxBitmap
        {
            // The cast throws if the source was set to an image type other than BitmapImage.
            get { return (BitmapImage)imageBox.Source; }
            set {
               try
                {  imageBox.Source = value;
                    // Raises ImageChange but leaves IsChanged alone; only the add and delete
                    // buttons set that flag.
                    if (ImageChange != null)
                        ImageChange(this, new EventArgs()); }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Свойство проверяющее является ли текущая картинка , картинкой-заглушкой
        /// </summary>
        public bool IsAnonymousImage
        {
            get {
                // Throws if the source is null or not a BitmapImage, or if it was built from a
                // stream, since UriSource is then null.
                if ((imageBox.Source as BitmapImage).UriSource.ToString() == new Uri(@"pack://*,*,/Torsalin.UI.WPF;component/Resources/Images/unknown.png").ToString())
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// ФУНКЦИЯ: ShowAnonymous()
        /// Описание: Вывод на форму картинки-заглушки
        /// </summary>
        public void ShowAnonymous()
        { try
           {
                // Also raises ImageChange; SetUpdateMode shows the same placeholder without
                // raising it.
                BitmapImage img = new BitmapImage(new Uri(@"pack://*,*,/Torsalin.UI.WPF;component/Resources/Images/unknown.png", UriKind.Absolute));
                //Unknow.png - картинка-заглушка   
                imageBox.Source = img;
                ImageChange(this, new EventArgs());
             }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// ФУНКЦИЯ: SetUpdateMode ()
        /// Описание: выводит на форму картинку-заглушку
        /// </summary>
        public void SetUpdateMode()
        {
            try
            {
                // Unlike ShowAnonymous, no ImageChange is raised here, so subscribers are not
                // told.
                BitmapImage img = new BitmapImage(new Uri(@"pack://*,*,/Torsalin.UI.WPF;component/Resources/Images/unknown.png", UriKind.Absolute));
                imageBox.Source = img;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #region Method
        /// <summary>
        /// ФУНКЦИЯ: setURI(string pathToImage)
        /// Описание: Добавление картинки из выбранного файла
        /// </summary>
        private void setURI(string pathToImage)
        {
            try
            {

                // The path is turned straight into a Uri, so a relative or bad path throws
                // UriFormatException.
                BitmapImage imageBM = new BitmapImage(new Uri(pathToImage));
                imageBox.Source = imageBM;
                if(ImageChange != null)
                    ImageChange(this, new EventArgs());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// OBRABOTCIK: addImage_Click 
        /// Описание: Обработчик события нажатия кнопки "добавить картинку", поиск картинки в файловой системе
        /// с вызовом функции setURI
        /// </summary>
        private void addImage_Click(object sender, RoutedEventArgs e){
            try
            {
                System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
                fileDialog.Title = "Выберите картинку формата jpg.";
                fileDialog.Filter = "image files (*.jpg)|*.jpg|All files (*.*)|*.*";
                fileDialog.RestoreDirectory = true;
                // Stays empty if the dialog is cancelled or the chosen file no longer exists; both
                // cases return with no change.
                string pathToImage = String.Empty;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (File.Exists(fileDialog.FileName))
                        pathToImage = fileDialog.FileName;
                }
                if (String.IsNullOrEmpty(pathToImage))
                    return;
                setURI(pathToImage);
                // Set only after setURI succeeds, so a load failure leaves IsChanged as it was.
                IsChanged = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// OBRABOTCIK: delImage_Click 
        /// Описание: Обработчик события нажатия кнопки "удалить картинку", 
        /// устанавливает картинку заглушку
        /// </summary>
        private void delImage_Click(object sender, RoutedEventArgs e) 
        {
            try
            {
                MessageBoxResult dialogResult;
                dialogResult = System.Windows.MessageBox.Show("Хотите удалить картинку?", "Вопрос", MessageBoxButton.YesNo, MessageBoxImage.Information);
                if (dialogResult != System.Windows.MessageBoxResult.Yes)
                    return;
                // Uses RelativeOrAbsolute where the other placeholder loads use Absolute; the same
                // URI text resolves to the same resource.
                BitmapImage img = new BitmapImage(new Uri(@"pack://*,*,/Torsalin.UI.WPF;component/Resources/Images/unknown.png", UriKind.RelativeOrAbsolute));
                imageBox.Source = img; //Ставим картинку-заглушку    
                IsChanged = true;
                ImageChange(this, new EventArgs());
                // The delete button hides after the image is cleared, since nothing is left to
                // delete.
                delImageButton.hideButton(true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// OBRABOTCIK: printImage_Click 
        /// Описание: Обработчик события нажатия кнопки печати картинки с вызовом окна PrintDialog
        /// </summary>
        private void printImage_Click(object sender, RoutedEventArgs e) {
            try{
                System.Windows.Forms.PrintDialog printDlg = new System.Windows.Forms.PrintDialog();
                printDlg.AllowSomePages = true;
                // The chosen printer is passed on to print(); the page range is not used.
                if (printDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                print(printDlg.PrinterSettings.PrinterName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void print(string selectedPrinterName) {
            try{
                System.Windows.Forms.PrintDialog printDlg = new System.Windows.Forms.PrintDialog();
           
                printDlg.AllowSomePages = true;
                if (selectedPrinterName != null)
                    printDlg.PrinterSettings.PrinterName = selectedPrinterName;
                PrintQueue printQueue = new LocalPrintServer().GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }).FirstOrDefault(q => q.FullName == selectedPrinterName) ?? LocalPrintServer.GetDefaultPrintQueue();
               
                // A4 is asked for only if the printer settings list an A4 paper size;
                // otherwise the queue keeps its current media size.
                for (int i = 0; i < printDlg.PrinterSettings.PaperSizes.Count;i++)
                {

                    PaperSize pageSize = printDlg.PrinterSettings.PaperSizes[i];

                    if (pageSize.Kind == PaperKind.A4)
                    {
                        printQueue.UserPrintTicket.PageMediaSize = new PageMediaSize(PageMediaSizeName.ISOA4);
                        break;
                    }
                }
                PrintCapabilities capabilities = printQueue.GetPrintCapabilities();

                // Fits the image inside the imageable area and keeps its aspect ratio, e.g. an
                // area of 720x1000 and an image of 360x200 give min(2, 5) = 2. If the image has
                // zero actual size, the scale is infinite.
                double scale = Math.Min(capabilities.PageImageableArea.ExtentWidth / imageBox.ActualWidth, capabilities.PageImageableArea.ExtentHeight / imageBox.ActualHeight);

                // The scale is taken off the image again once it has been written.
                Transform oldTransform = imageBox.LayoutTransform;
                imageBox.LayoutTransform = new ScaleTransform(scale, scale);

                Size sz = new Size(capabilities.PageImageableArea.ExtentWidth, capabilities.PageImageableArea.ExtentHeight);

                // Measure and then Arrange must run in this order so the new transform and page
                // size apply before the writer renders the visual.
                imageBox.Measure(sz);

                // Offsets the image by the imageable origin so it is not clipped by the printer's
                // unprintable margins.
                imageBox.Arrange(new Rect(new System.Windows.Point(capabilities.PageImageableArea.OriginWidth, capabilities.PageImageableArea.OriginHeight), sz));
                XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(printQueue);
                writer.Write(imageBox);
                imageBox.LayoutTransform = oldTransform;
        
             
                }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Animation
        private void imageBox_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                DoubleAnimation animNM2 = new DoubleAnimation();
                animNM2.Duration = TimeSpan.FromMilliseconds(300);
                // The bar grows to 90% of the image height.
                animNM2.To = imageBox.ActualHeight * 0.90;
                toolBars.BeginAnimation(UserControl.HeightProperty, animNM2);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void imageBox_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                DoubleAnimation animNM2 = new DoubleAnimation();
                animNM2.Duration = TimeSpan.FromMilliseconds(300);

                animNM2.To = 0;
                toolBars.BeginAnimation(UserControl.HeightProperty, animNM2);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
       
        private void toolBars_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                DoubleAnimation animNM2 = new DoubleAnimation();
                animNM2.Duration = TimeSpan.FromMilliseconds(300);
                // The same value sets both the opacity and the height. Opacity goes above 1,
                // which acts as fully opaque.
                animNM2.To = imageBox.ActualHeight * 0.90;
                delImageButton.BeginAnimation(UserControl.OpacityProperty, animNM2);
                addImageButton.BeginAnimation(UserControl.OpacityProperty, animNM2);
                printImageButton.BeginAnimation(UserControl.OpacityProperty, animNM2);
                toolBars.BeginAnimation(UserControl.HeightProperty, animNM2);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void toolBars_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // Passing null removes the opacity animations, so the buttons go back to their
                // base opacity at once instead of fading out.
                addImageButton.BeginAnimation(UserControl.OpacityProperty, null);
                printImageButton.BeginAnimation(UserControl.OpacityProperty, null);
                delImageButton.BeginAnimation(UserControl.OpacityProperty, null);
                DoubleAnimation animNM2 = new DoubleAnimation();
                animNM2.Duration = TimeSpan.FromMilliseconds(300);

                animNM2.To = 0;
                toolBars.BeginAnimation(UserControl.HeightProperty, animNM2);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion

        private void onFocus()
        {
            

        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            try
            {
                // The placeholder is shown only if the markup gave no BitmapImage source, so a
                // source set in XAML is kept.
                BitmapImage image = imageBox.Source as BitmapImage;

                if (image == null)
                {
                    ShowAnonymous();
                }
                this.imageBox.Focus();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
