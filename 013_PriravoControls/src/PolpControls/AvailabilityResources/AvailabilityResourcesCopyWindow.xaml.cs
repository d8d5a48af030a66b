using System;
using System.ComponentModel;
using System.Windows;



namespace Priravo.Controls.PolpControls.AvailabilityResources
{
    public  partial class AvailabilityResourcesCopyWindow : Window
    {
        AvailabilityResourcesCopyViewModel availabilityResourcesCopyViewModel;

        /// <summary>
        /// The two dates become the initial begin and end of the copy period; the pickers are bound
        /// to them.
        /// </summary>
        public AvailabilityResourcesCopyWindow(DateTime dateBegin, DateTime dateEnd)
        {
            InitializeComponent();
            #region Настройка основного окна
            this.Title = "Копирование сил и средств";
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Requires a running application with a main window, which becomes the owner the
            // dialog is centred on.
            this.Owner = Application.Current.MainWindow;
            this.ResizeMode = ResizeMode.NoResize;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            #endregion
            #region Создание модели представления для окна
            availabilityResourcesCopyViewModel = new AvailabilityResourcesCopyViewModel();
            availabilityResourcesCopyViewModel.BeginDate = dateBegin;
            availabilityResourcesCopyViewModel.EndDate = dateEnd;
            #endregion
            //Установка модели представления основным контекстом данных для окна
            this.DataContext = availabilityResourcesCopyViewModel;
        }

        /// <summary>
        /// Метод обработки события изменения свойств модели представления
        /// </summary>
        private void AvailabilityResourcesCopyViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           // The handler acts only on CopyOk; other property changes are ignored.
           if (e.PropertyName == "CopyOk")
           {
               // A null CopyOk means the copy has not finished, so the subscription stays in place
               // until a result arrives.
               if (availabilityResourcesCopyViewModel.CopyOk != null)
               {
                   // Unsubscribing before closing means each press of OK receives at most one copy
                   // result.
                   availabilityResourcesCopyViewModel.PropertyChanged -= AvailabilityResourcesCopyViewModelPropertyChanged;
                   // On a false result the window stays open with the handler detached, so another
                   // OK press subscribes again.
                   if (availabilityResourcesCopyViewModel.CopyOk == true)
                   {
                       //Выполним в потоке пользовательского интерфейса
                       this.Dispatcher.Invoke(() =>
                                                  {
                                                      // The window is closed only if one is still open;
                                                      // DialogResult can be set only on a window shown as
                                                      // a dialog.
                                                      if (WpfWindowHelper.IsWindowOpen<AvailabilityResourcesCopyWindow>("") != null)
                                                      {
                                                          this.DialogResult = true;
                                                          this.Close();
                                                      }
                                                  });
                   }
               }
           }
        }

        /// <summary>
        /// Метод обработки события нажатия кнопки "закрыть"
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Метод обработки события нажатия кнопки "ок"
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            //Если не указана одна из дат копируемого периода
            if (!DateTimePickerFrom.Value.HasValue || !DateTimePickerTo.Value.HasValue)
            {
                //Выведем сообщение об ошибке
                this.SetError("Необходимо указать обе даты копируемого периода.");
                return;
            }
            //Если у копируемого периода не одинаковые года
            if (DateTimePickerFrom.Value.Value.Year != DateTimePickerTo.Value.Value.Year)
            {
                //Выведем сообщение об ошибке
                this.SetError("Года у копируемых значений должны быть одинаковыми.");
                // Returning before subscribing keeps a rejected attempt from leaving a handler
                // attached.
                return;
            }
            //Подпишемся на событие изменения свойств модели представления
            availabilityResourcesCopyViewModel.PropertyChanged += AvailabilityResourcesCopyViewModelPropertyChanged;
            //Попробуем выполнить копирование
            availabilityResourcesCopyViewModel.CopyCommand.Execute(null);
        }

        /// <summary>
        /// Метод установки ошибки в тексте ошибки модели представления
        /// </summary>
        /// <param name="text"></param>
        private void SetError(string text)
        {
            // The error text is shown through the ErrorText binding.
            availabilityResourcesCopyViewModel.ErrorText = text;
        }

        /// <summary>
        /// Метод обработки события изменения значения на поле выбора даты-времени
        /// </summary>
        private void DateTimePickerFrom_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            //Сбросим сообщение об ошибке
            this.SetError("");
        }
    }
}
