namespace Torsalin.UI.StartClient
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Linq;
  using System.Net;
  using System.Reflection;
  using System.Threading;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Documents;
  using System.Windows.Input;
  using System.Windows.Threading;
  using Torsalin.Interfaces.Environment;
  using Torsalin.UI.Authentication;
  using Torsalin.UI.WPF.Buttons;
  using Torsalin.UI.WPF.Classes;
  using Torsalin.Interfaces.Common;
  using IUser = Torsalin.Interfaces.Environment.IUser;
  using UI;
  using UI.StartClient;
  using WPF;

  /// <summary>
  /// Gives the user who logged in.
  /// </summary>
  public delegate IUser GetUserDelegate();

  /// <summary>
  /// Окно загрузки программы.
  /// </summary>
  public partial class StartClientForm : Window, IAuthenticationForm, IDisposable
  {
    /// <summary>
    /// Fields
    /// </summary>
    public GetUserDelegate GetUser;

    /// <summary>
    /// Разрешить сохранения признака залогиннивания нажатием Enter.
    /// </summary>
    private bool allowSavePassword;

    /// <summary>
    /// Имя приложения.
    /// </summary>
    private string applicationName;

    /// <summary>
    /// Предыдущий пользователь.
    /// </summary>
    private string previousUser;

    /// <summary>
    /// Пользовательский метод для комбобокса.
    /// </summary>
    private bool isAddComboBox;

    /// <summary>
    /// Начинать с СБРОС ПАРОЛЯ
    /// </summary>
    private bool resetPassword;

    /// <summary>
    /// Список инициализаций экранов.
    /// </summary>
    private List<IScreenInitialization> stages;

    /// <summary>
    /// Индекс текущего Stage-а.
    /// </summary>
    private int curStageIndex;

    /// <summary>
    /// Индекс первого PostStage
    /// </summary>
    private int firstPostStageIndex;

    /// <summary>
    /// Результат выполнения текущего Stage.
    /// </summary>
    private ScreenInitStruct curStageResult;

    /// <summary>
    /// Thread
    /// </summary>
    private Thread tsk;

    /// <summary>
    /// Исключение
    /// </summary>
    private Exception tskException;

    /// <summary>
    /// Результат Stage
    /// </summary>
    private ScreenInitStruct tskResult;

    /// <summary>
    /// Токен для дополнительного запуска Stage-а в отдельном потоке (это делается во время запуска ст.авторизации).
    /// Необходим для возможности принудительного завершения.
    /// </summary>
    private CancellationTokenSource cancelTokenSource;

    /// <summary>
    /// Токен для дополнительного запуска Stage-а в отдельном потоке (это делается во время запуска ст.авторизации).
    /// Необходим для передачи в задачу.
    /// </summary>
    private CancellationToken cancelToken;

    /// <summary>
    /// Лого - передаётся в конструкторе, по умолчанию - изображкние SmallImage из текущей сборки
    /// </summary>
    private System.Windows.Media.ImageSource logoImage;

    /// <summary>
    /// Интерфейс для хранения-генерации логина и пароля.
    /// </summary>
    private ILoginPasswordKeeper lpkeeper;

    /// <summary>
    /// Действие, выполняемое по завершению окна обратного вызова.
    /// </summary>
    private Action cancelAction;

    /// <summary>
    /// Признак отображения описания.
    /// </summary>
    private bool isShowDescription;

    /// <summary>
    /// Наименование продукта.
    /// </summary>
    private string productName;

    /// <summary>
    /// Описание.
    /// </summary>
    private string description;

    /// <summary>
    /// Команда авторизации.
    /// </summary>
    private RoutedUICommand authCommand;

    /// <summary>
    /// Признак что объект уничтожен
    /// </summary>
    private bool disposed;

    /// <summary>
    /// Введённые пользователем логин и пароль.
    /// </summary>
    private ILoginPassword loginPassword;

    /// <summary>
    /// Индекс Stage-а, на котором впервые получена ошибка (его восстанавливаем).
    /// </summary>
    private int failedStageIndex;

    /// <summary>
    /// Gets or sets Модификаторы
    /// </summary>
    public Action CancelAction
    {
      get
      {
        return this.cancelAction;
      }

      set
      {
        this.cancelAction = value;
      }
    }

    /// <summary>
    /// Gets or sets Fields
    /// </summary>
    public bool IsShowDescription
    {
      get
      {
        return this.isShowDescription;
      }

      set
      {
        this.isShowDescription = value;
      }
    }

    /// <summary>
    /// Gets or sets Fields
    /// </summary>
    public string Description
    {
      get
      {
        return this.description;
      }

      set
      {
        this.description = value;
      }
    }

    /// <summary>
    /// Gets or sets Fields
    /// </summary>
    public string ProductName
    {
      get
      {
        return this.productName;
      }

      set
      {
        this.productName = value;
      }
    }

    /// <summary>
    /// Окно загрузки.
    /// </summary>
    /// <param name="listStages">Список инициализаций экранов.</param>
    /// <param name="logoImage">Изображение в левом верхнем углу диалога приветствия. Если параметр не проинициализирован, то берется по умолчанию из AssemblyFileSmallImageAttribute</param>
    public StartClientForm(List<IScreenInitialization> listStages, System.Windows.Media.ImageSource logoImage = null)
    {
      this.InitializeComponent();

      // Начальные проинициализации
      if (logoImage == null)
      {
        Assembly asm = Assembly.GetExecutingAssembly();
        // Without the attribute the logo stays null and the image is left empty.
        AssemblyFileSmallImageAttribute fileAttr = Attribute.GetCustomAttribute(asm, typeof(AssemblyFileSmallImageAttribute)) as AssemblyFileSmallImageAttribute;
        if (fileAttr != null)
        {
          this.logoImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(fileAttr.ImagePath, UriKind.RelativeOrAbsolute));
        }
      }
      else
      {
        this.logoImage = logoImage;
      }

      var asmP = Assembly.GetExecutingAssembly();
      var version = string.Format("Версия: {0}", asmP.GetName().Version);
      var copyright = (Attribute.GetCustomAttribute(asmP, typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute)?.Copyright;

      var assemblyPhoneAttribute = ((AssemblyPhoneAttribute)asmP.GetCustomAttributes(false).FirstOrDefault(x => x is AssemblyPhoneAttribute));
      string supportPhone = null;
      if (assemblyPhoneAttribute != null)
      {
        // The phone attribute's entries are shown one per line.
        supportPhone = string.Join(System.Environment.NewLine, assemblyPhoneAttribute.Phones);
      }

      var assemblyEMailAttribute = ((AssemblyEMailAttribute)asmP.GetCustomAttributes(false).FirstOrDefault(x => x is AssemblyEMailAttribute));
      // This address is used when the assembly has no e-mail attribute.
      var supportMail = "support@vendor.example";

      if (assemblyEMailAttribute != null)
      {
        supportMail = assemblyEMailAttribute.EMail;
      }

      this.ctrVersionTextBlock.Text = version;
      this.ctrCopyrightTextBlock.Text = copyright;
      this.txtPhone.Text = supportPhone;
      // The link is built as a mailto URI from the same address that is shown in the text.
      this.txtEMail.NavigateUri = new Uri("mailto:" + supportMail);
      this.txtEMail.Inlines.Add(supportMail);

      this.imgLogo.Source = this.logoImage;

      this.stages = listStages;
      // Stages from the first post-authentication one on run as post-stages in a worker thread.
      this.firstPostStageIndex = listStages.FindIndex(x => x.IsPostAuthentication);
      if (this.firstPostStageIndex < 0)
      {
        this.firstPostStageIndex = listStages.Count;
      }

      this.ctrAllStagesProgressBar.Maximum = Math.Max(listStages.Count - 1, 1);
      this.cancelTokenSource = new CancellationTokenSource();
      this.curStageResult = new ScreenInitStruct { Result = true };

      this.ctrAllStagesLabel.Text = "Выполнено начальных процедур";

      this.SetInfoLabelText();
    }

    /// <summary>
    /// Gets or sets Модификаторы
    /// </summary>
    public RoutedUICommand AuthCommand
    {
      get
      {
        return this.authCommand;
      }

      private set
      {
        this.authCommand = value;
      }
    }

    #region Buildin handlers

    /// <summary>
    /// Запуск Stage-ей (зациклен, если ст.авторизация вернула признак необходимости повторного запуска Stage-ей;
    /// при таком повторном запуске она будет пытаться брать не систенмые параметры, а у пользователя)
    /// </summary>
    private void Start()
    {
      this.ExecutePreStages();

      // Post-stages start only after every pre-stage has merged into a successful result.
      if (this.curStageResult.Result)
      {
        this.ExecutePostStages();
      }
    }

    /// <summary>
    /// Выполнение первичных Stage-ей (каждый запускается по очереди с ожиданием завершения).
    /// </summary>
    private void ExecutePreStages()
    {
      this.curStageIndex = -1;
      // Pre-stages run indexes 0 to firstPostStageIndex - 1, one at a time. With
      // firstPostStageIndex = 3, stages 0, 1 and 2 run. With 0, none run and curStageIndex stays
      // -1.
      while (this.curStageIndex < (this.firstPostStageIndex - 1))
      {
        this.curStageIndex++;
        this.TryExecuteFromCurrentStage();
        if (!this.curStageResult.Result)
        {
          // TryExecuteFromCurrentStage has already tried repair; the repair path can sign in again
          // and call Start, which runs every stage again from index -1. The return keeps this
          // loop from going on with the old index after that.
          return;
        }
      }
    }

    /// <summary>
    /// Выполнение вторичных Stage-ей (запускаются в отдельном потоке).
    /// </summary>
    private void ExecutePostStages()
    {
      this.tskException = null;

      this.tsk = new Thread(
          () =>
          {
            // This loop picks up from the curStageIndex left by the pre-stages. With stages.Count
            // = 5 and curStageIndex = 2, it runs stages 3 and 4 and stops at index 4.
            while (this.curStageIndex < (this.stages.Count - 1))
            {
              this.curStageIndex++;
              this.tskResult = this.stages[this.curStageIndex].Execute(this);
              bool oldStateSuccess = this.curStageResult.Result;
              // Merging builds up the result across stages. The old success flag is kept so that a
              // failure is traced only at the moment success turns into failure, not again for
              // each later stage.
              this.curStageResult = this.curStageResult.MergeWith(this.tskResult);
              if (!this.curStageResult.Result)
              {
                // A failure stops the start: no later stage runs (nothing after a refused login or
                // licence check, no main window), and the failed stage's message is the one shown
                // and the stage the one repaired.
                this.tskException = new Exception(this.curStageResult.ErrorMessage);

                if (oldStateSuccess != this.curStageResult.Result)
                {
                  this.failedStageIndex = this.curStageIndex;
                  Trace.TraceError(string.Format(System.Environment.NewLine + "Ошибка при запуске {0} из {1} stage-ей", this.curStageIndex, this.stages.Count) + System.Environment.NewLine + this.tskException);
                }

                break;
              }
            }
          });

      this.ctrInfo.Dispatcher.Invoke(
          DispatcherPriority.Normal,
          (Action)(() =>
          {
            // The token is read again from the source on every run, so a cancellation made through
            // cancelTokenSource is seen by the polling loop below.
            this.cancelToken = this.cancelTokenSource.Token;
            this.tsk.Start();

            // The UI thread polls the worker every 10 ms and moves the progress bar. It stops when
            // the thread ends or cancellation is requested. If cancellation stops it, the worker
            // may still be running.
            while (!this.tsk.Join(10) && (!this.cancelToken.IsCancellationRequested))
            {
              this.ctrAllStagesProgressBar.Value = this.curStageIndex;
              this.DoEvents();
            }
          }));

      // Repair is entered on cancellation or on a failed merged result. TryRepairStages handles
      // these two cases in different ways.
      if (this.cancelToken.IsCancellationRequested || !this.curStageResult.Result)
      {
        this.TryRepairStages();

        // A repaired stage lets the start go on with the stages after it.
        if (this.curStageResult.Result)
        {
          this.ExecutePostStages();
        }
      }
    }

    /// <summary>
    /// Исправление ошибок, полученных при выполнении Stage-ей (типа возможности задать суперпользовательскую авторизацию).
    /// </summary>
    private void TryRepairStages()
    {
      // On cancellation the sign-in panel is not shown. The result is only marked failed and
      // carries the exception from the worker.
      if (this.cancelToken.IsCancellationRequested)
      {
        this.curStageResult.Result = false;
        this.curStageResult.ErrorMessage = this.tskException?.Message;
        return;
      }

      // The failed stage gets its own repair first; when it succeeds, the start goes on.
      ScreenInitStruct repaired = this.stages[this.failedStageIndex].TryRepair(this);
      if (repaired != null && repaired.Result)
      {
        this.curStageResult = this.curStageResult.MergeWith(repaired);
        this.curStageResult.Result = true;
        return;
      }

      this.ctrStageProgressBar.Dispatcher.Invoke((Action)(() => this.ctrStageProgressBar.IsIndeterminate = false));
      this.SetInfoLabelText(this.curStageResult.ErrorMessage ?? this.tskException?.Message ?? repaired?.ErrorMessage, true);

      this.AttempToAuthentication();
    }

    /// <summary>
    /// Аутентификация (обязательная Stage-я).
    /// </summary>
    private void AttempToAuthentication()
    {
      this.AuthPanelSetVisibility(Visibility.Visible);

      // Both choices go to the same combo box, so the second call replaces the list and label set
      // by the first.
      this.AddCombo("Вход с этого компьютера под именем:", ClientAuthenticationEntryMethods.ASLANXDSystemUser);
      this.AddCombo("Вход с этого компьютера под предыдущим именем:", ClientAuthenticationEntryMethods.ASLANXConstSystemLogin);

      // The OK button is enabled and the panel waits for the user: the sign-in goes on in
      // BtnOkClick, so the window keeps answering while the user types.
      this.ctrBtnOK.Dispatcher.Invoke((Action)(() => this.ctrBtnOK.IsEnabled = true));
    }

    /// <summary>
    /// Нажатие кнопки ОК панели входа: вход с введёнными логином и паролем.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void BtnOkClick(object sender, RoutedEventArgs e)
    {
      this.AuthPanelSetVisibility(Visibility.Collapsed);
      this.SetInfoLabelText();
      this.ExecuteLogin();
    }

    /// <summary>
    /// Log in event 
    /// </summary>
    private void ExecuteLogin()
    {
      this.Audit("LoginStart");

      this.ctrLoginProgressBar.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => { this.ctrLoginProgressBar.Visibility = Visibility.Visible; }));

      // The typed login and password are read before the box is cleared; steps read them
      // through LoginPassword.
      ILoginPassword lp = new LoginPassword(this.ctrCmbUsersList.Text, this.ctrPswBox.Password);
      this.loginPassword = lp;
      this.ctrPswBox.Password = string.Empty;

      this.ctrLoginProgressBar.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => { this.ctrLoginProgressBar.Visibility = Visibility.Collapsed; }));

      // A new keeper is built for every sign-in attempt from the current applicationName. Set
      // ApplicationName before sign-in takes place.
      this.lpkeeper = new Torsalin.UI.WPF.Classes.DefaultLpkeeper(this.applicationName);
      if (this.allowSavePassword && this.ctrChkKeepPassword.IsChecked == true)
      {
        this.lpkeeper.Save(this.applicationName, lp);
      }

      // A fresh result makes the next Start merge from an empty state, not from the failed one.
      this.curStageResult = new ScreenInitStruct();

      // The new run starts as successful so that the merge of each stage decides the outcome.
      this.curStageResult.Result = true;
      this.resetPassword = false;

      // Start runs again inside this call, so one retry holds the whole stage pipeline on the
      // stack.
      this.Start();
    }

    /// <summary>
    /// Вывод текста в информационной строке.
    /// При отсутствии входных параметров выводит в строку формат - логин, имя хоста пользователя; тект выводится со сдвигом прописного текста, 
    /// опр-го константой tab, «вправо».
    /// </summary>
    /// <param name="txt">Текст для отображения.</param>
    /// <param name="isError">Признак вывода сообщения об ошибке.</param>
    private void SetInfoLabelText(string txt = "", bool isError = false)
    {
      const string tab = "      ";
      string[] bsShift = { "", tab };

      this.ctrInfo.Dispatcher.Invoke(
          DispatcherPriority.Normal,
          (Action)(() =>
          {
            // The bool is turned into 0 or 1 to pick the prefix. Non-empty text gets the six-space
            // shift, and empty text gets no prefix.
            string t = bsShift[Convert.ToInt32(!string.IsNullOrEmpty(txt))] + txt;
            // Empty text shows the user name and host name in upper case, for example "IVANOV
            // WS-01".
            this.ctrInfo.Text = string.IsNullOrEmpty(t) ? string.Format("{0} {1}", System.Environment.UserName.ToUpper(), Dns.GetHostName().ToUpper()) : t;

            if (isError)
            {
              this.MakeErrorArea();
            }
            else
            {
              this.MakeInfoArea();
            }
          }));
    }

    /// <summary>
    /// Запуск текущей Stage-и в отдельном потоке.
    /// </summary>
    public void TryExecuteFromCurrentStage()
    {
      // The exception is cleared so that a failure from an earlier stage is not reported for this
      // one.
      this.tskException = null;

      this.tsk = new Thread(
          () =>
          {
            try
            {
              // A stage that starts after cancellation does nothing, and the result stays as it
              // was.
              if (this.cancelToken.IsCancellationRequested)
              {
                return;
              }

              this.tskResult = this.stages[this.curStageIndex].Execute(this);

              bool oldStateSuccess = this.curStageResult.Result;
              this.curStageResult = this.curStageResult.MergeWith(this.tskResult);

              if (oldStateSuccess != this.curStageResult.Result)
              {
                Trace.TraceError(string.Format("{0} , Ошибка при запуске {1} из {2} stage-ей", System.Environment.NewLine, this.curStageIndex, this.stages.Count) + System.Environment.NewLine + this.curStageResult.ErrorMessage);
              }
            }
            catch (Exception ex)
            {
              // An exception thrown by Execute is kept for TryRepairStages and is not traced here.
              this.tskException = ex;
              this.curStageResult.Result = false;
            }
          });

      this.ctrInfo.Dispatcher.Invoke(
          DispatcherPriority.Normal,
          (Action)(() =>
          {
            this.cancelToken = this.cancelTokenSource.Token;
            this.tsk.Start();

            while (!this.tsk.Join(10) && (!this.cancelToken.IsCancellationRequested))
            {
              this.UpdateStageProgress();
              this.DoEvents();
            }
          }));

      // This checks this stage's own result, not the merged curStageResult.
      if (this.cancelToken.IsCancellationRequested || this.tskException != null || !(this.tskResult?.Result ?? false))
      {
        this.failedStageIndex = this.curStageIndex;
        this.TryRepairStages();
      }
    }

    /// <summary>
    /// Событие закрытия окна.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void StartClientFormClosing(object sender, CancelEventArgs e)
    {
      string r;
      // curStageResult is null after Dispose, so closing then logs "Unknown".
      if (this.curStageResult != null)
      {
        r = this.curStageResult.WindowShowed ? "false" : "true";
      }
      else
      {
        r = "Unknown";
      }

      Trace.WriteLine(string.Format(
        "WindowClosing-{0} (WindowShowed: {1}); CancelAction:{2}",
        this.Title,
        r,
        this.CancelAction));
    }

    /// <summary>
    /// Событие отображения содержимого окна.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void StartClientFormContentRendered(object sender, EventArgs e)
    {
      this.Audit("START");

      // Stages start only when the current result says the window was not shown yet.
      // curStageResult must already be set before the content is rendered.
      if (this.curStageResult.WindowShowed == false)
      {
        this.Start();
      }

      // CancelAction runs after Start returns, so it sees the final stage result.
      if (this.cancelAction != null)
      {
        this.cancelAction();
      }
    }

    /// <summary>
    /// Нажатие кнопки ошибки.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void BtnErrorClick(object sender, RoutedEventArgs e)
    {
      this.ctrBtnOK.IsEnabled = false;

      // In refresh mode the button opens the browser action. Otherwise it goes straight to repair
      // and sign-in.
      if (this.ctrErrorButton.IsRefresh)
      {
        new Torsalin.Browser.Models.Browse().ExecuteMyAction();
      }
      else
      {
        this.TryRepairStages();
      }
    }

    /// <summary>
    /// Нажатие кнопки отмены.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void BtnCancelClick(object sender, RoutedEventArgs e)
    {
      if (this.CancelAction != null)
      {
        this.CancelAction();
      }

      this.Audit("cancelClose");
      this.Close();
    }

    /// <summary>
    /// Нажатие ссылки электронной почты.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void TxtEMailClick(object sender, RoutedEventArgs e)
    {
      ProcessStartInfo x = new ProcessStartInfo("mailto:support@vendor.example");
      x.UseShellExecute = true;
      Process.Start(x);
    }

    /// <summary>
    /// Нажатие ссылки настроек.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void LinkSettingClick(object sender, RoutedEventArgs e)
    {
      this.Audit("advanceMode");

      this.isShowDescription = !this.isShowDescription;
    }

    /// <summary>
    /// Нажатие ссылки справки.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void LinkHelpClick(object sender, RoutedEventArgs e)
    {
      Torsalin.Browser.Models.Browse brs = new Torsalin.Browser.Models.Browse();
      brs.Url = "http://help.example/commons/WikiZnania/%D0%9F%D0%BE%D1%80%D1%82%D0%B0%D0%BB%D0%BF%D0%BE%D0%BB%D1%8C%D0%B7%D0%BE%D0%B2%D0%B0%D1%82%D0%B5%D0%BB%D1%8F.aspx";
      brs.Edit(false);
    }

    /// <summary>
    /// Событие загрузки поля пароля.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void ctrPswBoxOnLoaded(object sender, RoutedEventArgs e)
    {
      this.ctrPswBox.Focus();
    }

    /// <summary>
    /// Копирование идентификатора оборудования.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void CopyHardwareIdClick(object sender, RoutedEventArgs e)
    {
      // The hardware info is read from the text now in the info line, so its content depends on
      // what SetInfoLabelText wrote last.
      var hardwareIdToClipboard = this.ctrInfo.Text;

      if (!string.IsNullOrEmpty(hardwareIdToClipboard))
      {
        Clipboard.SetText(hardwareIdToClipboard);
      }
    }

    /// <summary>
    /// Перетаскивание окна левой кнопкой мыши.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void StartFormMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // Handled is set first so that both early returns leave clicks on the grid or a hyperlink
      // handled and not turned into a drag.
      e.Handled = true;
      if (e.MouseDevice.DirectlyOver is System.Windows.Controls.Primitives.TextBoxBase)
      {
        return;
      }

      if (e.MouseDevice.DirectlyOver is Hyperlink)
      {
        return;
      }

      e.Handled = false;

      try
      {
        // DragMove throws when the left button is no longer pressed. That is ignored so a quick
        // click does not crash the window.
        this.DragMove();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Проверка доступности команды авторизации.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void AuthCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // The command is available in description mode or once an extra combo box has been added.
      e.CanExecute = this.IsShowDescription || this.isAddComboBox;
    }

    /// <summary>
    /// Выполнение команды авторизации.
    /// </summary>
    /// <param name="sender">Ссылка на объект.</param>
    /// <param name="e">Аргументы соьытия.</param>
    private void AuthCommandExecute(object sender, ExecutedRoutedEventArgs e)
    {
      // The OK button stays enabled only in description mode, and only if it was already enabled.
      this.ctrBtnOK.IsEnabled = this.isShowDescription && this.ctrBtnOK.IsEnabled;
      this.ctrLblAddBox.Visibility = this.isShowDescription ? Visibility.Visible : Visibility.Visible;
      this.ctrCmbAddBox.Visibility = this.isShowDescription ? Visibility.Visible : Visibility.Visible;
    }

    #endregion

    /// <summary>
    /// Sets Модификаторы
    /// </summary>
    public bool AllowSavePassword
    {
      set
      {
        this.allowSavePassword = value;
      }
    }

    #region Methods

    /// <summary>
    /// Sets Fields
    /// </summary>
    public bool ResetPassword
    {
      set
      {
        this.resetPassword = value;
      }
    }

    /// <summary>
    /// Sets Fields
    /// </summary>
    public string ApplicationName
    {
      set
      {
        this.applicationName = value;
      }
    }

    /// <summary>
    /// Добавление комбобокса.
    /// </summary>
    /// <param name="label">Добавление заголовка.</param>
    /// <param name="list">Список вариантов авторизации.</param>
    public void AddCombo(string label, Dictionary<object, string> list)
    {
      this.ctrLblAddBox.Dispatcher.Invoke(
          DispatcherPriority.Normal,
          (Action)(() =>
          {
            this.ctrLblAddBox.Text = label;
            this.ctrCmbAddBox.ItemsSource = list;
            // The first auth option is selected by default. An empty list leaves nothing selected.
            this.ctrCmbAddBox.SelectedIndex = 0;

            // This flag makes ExecuteLogin pass an auth type and makes the auth command available.
            this.isAddComboBox = true;
          }));
    }

    /// <summary>
    /// Установка индекса добавочного комбобокса.
    /// </summary>
    /// <param name="index">Номер индекса.</param>
    public void SetAdditionalComboSelectedIndex(int index)
    {
      this.ctrCmbAddBox.Dispatcher.Invoke(
          DispatcherPriority.Normal,
          (Action)(() =>
          {
            this.ctrCmbAddBox.SelectedIndex = index;
          }));
    }

    /// <summary>
    /// Установка комбобокса.
    /// </summary>
    /// <param name="usersList">Список пользователей.</param>
    public void SetUsersComboBox(IList<IUser> usersList)
    {
      this.ctrCmbUsersList.Dispatcher.Invoke(
          DispatcherPriority.Normal,
          (Action)(() => { this.ctrCmbUsersList.ItemsSource = usersList; this.ctrCmbUsersList.SelectedItem = usersList.FirstOrDefault(x => x.Login == this.ctrCmbUsersList.Text); }));
    }

    /// <summary>
    /// Установка активности границ.
    /// </summary>
    /// <param name="enabled">Флаг активности.</param>
    public void SetBorderEnabled(bool enabled)
    {
      this.ctrEnabledBorder.Dispatcher.Invoke(
          DispatcherPriority.Normal,
          (Action)(() => { this.ctrEnabledBorder.Visibility = enabled ? Visibility.Visible : Visibility.Collapsed; }));
    }

    /// <summary>
    /// Задаёт текст ProductName как текст подписи внизу колонки доп.информации
    /// </summary>
    /// <param name="productName"></param>
    public void SetProductName(string productName)
    {
      this.ctrProductTextBlock.Dispatcher.Invoke(
          DispatcherPriority.Normal,
          (Action)(() => { this.ctrProductTextBlock.Text = productName; }));
    }

    /// <summary>
    /// Выводит сообщение шага в информационной строке.
    /// </summary>
    /// <param name="message">Текст сообщения.</param>
    public void SetErrorMessage(string message)
    {
      this.SetInfoLabelText(message, true);
    }

    /// <summary>
    /// Адрес сервера (задаёт приложение).
    /// </summary>
    public string Server { get; set; }

    /// <summary>
    /// Вошедший пользователь.
    /// </summary>
    public IUser User
    {
      get
      {
        return this.GetUser != null ? this.GetUser() : null;
      }
    }

    /// <summary>
    /// Введённые логин и пароль; до ввода - сохранённые для приложения.
    /// </summary>
    public ILoginPassword LoginPassword
    {
      get
      {
        return this.loginPassword ?? new Torsalin.UI.WPF.Classes.DefaultLpkeeper(this.applicationName).Get(this.applicationName);
      }
    }

    /// <summary>
    /// Показ панели входа (и скрытие панели шагов) или наоборот.
    /// </summary>
    private void AuthPanelSetVisibility(Visibility visibility)
    {
      this.ctrAuthGroup.Dispatcher.Invoke((Action)(() =>
      {
        this.ctrAuthGroup.Visibility = visibility;
        this.ctrStagesGroup.Visibility = visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
      }));
    }

    private void MakeErrorArea()
    {
      this.ctrInfo.Foreground = System.Windows.Media.Brushes.DarkRed;
    }

    private void MakeInfoArea()
    {
      this.ctrInfo.Foreground = System.Windows.SystemColors.ControlTextBrush;
    }

    /// <summary>
    /// Runs the queued dispatcher work (the stage's calls to the form and the redraw of the
    /// progress) while the UI thread waits for the stage.
    /// </summary>
    private void DoEvents()
    {
      var frame = new DispatcherFrame();
      this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => frame.Continue = false));
      Dispatcher.PushFrame(frame);
    }

    /// <summary>
    /// Отображение имени и прогресса текущего Stage-а.
    /// </summary>
    private void UpdateStageProgress()
    {
      var stage = this.stages[this.curStageIndex];
      this.ctrStageLabel.Text = stage.Name;
      this.ctrStageProgressBar.Value = stage.Progress;
      this.ctrAllStagesProgressBar.Value = this.curStageIndex;
    }

    /// <summary>
    /// Дипозит
    /// </summary>
    public void Dispose()
    {
      // Dispose runs only once. Later calls do nothing because the disposed flag is set.
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Сбрасывание кэшей
    /// </summary>
    /// <param name="disposing">
    /// The disposing.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          // освобождаем управляемые ресурсы
          this.cancelAction = null;
          this.GetUser = null;
          this.stages = null;

          if (this.tsk != null)
          {
            // A running stage or wait thread is aborted, so a stage can stop part way through.
            this.tsk.Abort();
            this.tsk = null;
          }

          if (this.cancelTokenSource != null)
          {
            // The source is disposed and set to null. After this, a start reads cancelTokenSource
            // as null.
            this.cancelTokenSource.Dispose();
            this.cancelTokenSource = null;
          }

          this.cancelToken = default(CancellationToken);
          this.tskException = null;
          this.tskResult = null;
          this.curStageResult = null;
        }

        this.disposed = true;
      }
    }

    /// <summary>
    /// Заглушка аудита входа.
    /// </summary>
    /// <param name="status">Статус сообщения.</param>
    private void Audit(string status)
    {
    }
    #endregion
  }
}
