/*
 * Shows and saves the general settings page: a coordinate-format model filled from the adjustment
 * saver and bound as DataContext, plus an embedded settings control. Editing either one marks the
 * page dirty. Changing the system year also asks the dictionary copy manager to check that year's
 * dictionaries, and the answer comes back through CheckCallback, which switches to the UI thread
 * and shows a status line and a link. Depending on whether this installation is the center, the
 * link either opens a copier window, after which the check runs again, or sends a sync request to
 * the center. Save validates the year field, stores the model and returns it, adding the embedded
 * settings only when they changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Priravo.Client.Logic;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.Views.Copier;
using Data.Galretia.Model.Old;
using Torsalin.Common.DataBase;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.ModalMessageBox;
using Torsalin.UI;
using Torsalin.UI.Adjustment;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using ReferenceCollector = Torsalin.ReferenceCollector;

namespace Priravo.Controls.ServiceControls.Adjustments
{
    /// <summary>
    /// Контрол настройки "Общие"
    /// </summary>
    public partial class MainAdjustmentControl : IAdjustmentControl
    {
        /// <summary>
        /// Модель данных настроек. 
        /// </summary>
        private readonly CoordinateFormatAdjustmentModel coordAdj;

        /// <summary>
        /// Менеджер для работы со справочниками.
        /// </summary>
        readonly DictionaryCopyManager copyManager;

        public MainAdjustmentControl()
        {
            InitializeComponent();

            // The icon is resolved once here, and Source has a private setter, so it stays the
            // same for the control's lifetime.
            Source = ReferenceCollector.RC.Get<IUIImageResolver>().Resolve("Configure.ico", 24);
            copyManager = ReferenceCollector.RC.GetUnsafe<DictionaryCopyManager>();

            IAdjustmentSaver saver = ReferenceCollector.RC.Get<IAdjustmentSaver>();

            coordAdj = new CoordinateFormatAdjustmentModel();
            // Fill loads the stored values before the model becomes the DataContext, so bindings
            // start from saved settings; the handler is attached afterwards, so loading does not
            // set IsDirty.
            saver.Fill(coordAdj);
            DataContext = coordAdj;

            coordAdj.PropertyChanged += (x, e) =>
                {
                    // Every property change marks the page dirty, including the year change that
                    // also starts the check below.
                    IsDirty = true;
                    // The property name is compared as a literal string, so renaming
                    // SystemCurrentYear on the model would stop the dictionary check without any
                    // error.
                    if (e.PropertyName == "SystemCurrentYear")
                    {
                        try
                        {
                            // Only UIException and TorsalinException are caught; any other
                            // exception leaves the handler.
                            copyManager.CheckDictionariesForYear(((CoordinateFormatAdjustmentModel)DataContext).SystemCurrentYear, CheckCallback);
                        }
                        catch (UIException exception)
                        {
                            // A UIException is shown with its own message, while other Torsalin
                            // errors get a generic message; in both cases the year edit itself
                            // stays in place.
                            System.Windows.MessageBox.Show(exception.UIMessage, "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        catch (TorsalinException)
                        {
                            System.Windows.MessageBox.Show("Неизвестная ошибка копирования справочников", "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                };

            // The embedded control is set up in update mode with no data; its PropertyChanged only
            // marks this page dirty, and Save collects its values only when its own IsDirty is
            // set.
            ctrXceedSettings.Initialize(null, CardEditMode.Update, null);
            ctrXceedSettings.PropertyChanged += (x, e) =>
                {
                    IsDirty = true;
                };
        }

        #region Сохранение

        /// <summary>
        /// Сохранение настроек адаптера. 
        /// </summary>
        /// <returns>Настройки сохранены</returns>
        public Dictionary<string, object> Save()
        {
            try  
            {
                // Only validation errors on the year field stop the save; the first error's
                // message is shown in a box and then thrown as a UIException, which the catch
                // below rethrows unchanged.
                var errors = System.Windows.Controls.Validation.GetErrors(ctrYear);
                if (errors.Any())
                {
                    System.Windows.MessageBox.Show(errors.First().Exception.Message, 
                        "Внимание!", System.Windows.MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    throw new UIException(errors.First().Exception.Message);
                }

                var dict = new System.Collections.Generic.Dictionary<string,object>();

                // Registering the model makes this instance the one the reference collector
                // returns for CoordinateFormatAdjustmentModel, and this happens before the saver
                // persists it.
                ReferenceCollector.RC.Register<CoordinateFormatAdjustmentModel>(coordAdj);
                ReferenceCollector.RC.Get<IAdjustmentSaver>().Save(coordAdj);
                // The coordinate model is always added, while the embedded settings are added only
                // when that control reports changes, so a save with nothing changed there returns
                // a single entry.
                dict.Add("CoordinateFormatAdjustment", coordAdj);

                if (ctrXceedSettings.IsDirty)
                {
                    dict.Add("XceedSettingsAdjustmentModel", ctrXceedSettings.Save());
                }

                // IsDirty is cleared only after every step above has succeeded; any exception
                // leaves the page dirty.
                IsDirty = false;
                return dict;
            }
            catch (UIException)
            {
                throw;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Unexpected exceptions are logged and wrapped, so callers only see UIException or
                // TorsalinException.
                ReferenceCollector.RC.Get<ILog>().Error(exception, true);
                throw new TorsalinException("Непредвиденная ошибка сохранения настроек.", exception);
            }
        }

        #endregion

        #region IAdjustmentControl Members

        /// <summary>
        /// Заголовок контрола. 
        /// </summary>
        public string Header
        {
            get { return "Общие"; }
        }

        /// <summary>
        /// Иконка контрола. 
        /// </summary>
        public System.Windows.Media.ImageSource Source
        {
            get; private set;
        }

        /// <summary>
        /// Возможная прокрутка контрола
        /// </summary>
        public bool IsScrollable
        {
            get { return false; }
        }

        #endregion

        #region ConstDicts

        /// <summary>
        /// К - т, исп. Мной в колбеке из БД, т.к. мы попадной в неверные потоки UI
        /// </summary>
        /// <param name="year"></param>
        /// <param name="serverAnswer"></param>
        public void CheckCallback(int year, XElement serverAnswer)
        {
                // Dispatcher.Invoke runs the whole update on the control's thread and blocks the
                // caller until it finishes.
                Dispatcher.Invoke(() =>
                    {
                        XElement response = serverAnswer;
                        var assoc = Torsalin.ReferenceCollector.RC.Get<IPriravoAssociation>();
                        // At the center, the answer's OverallResult decides what is shown;
                        // elsewhere the filled check runs directly, without looking at
                        // OverallResult.
                        if (assoc.IsCenter)
                        {
                            // Only the result Checked shows the filled or missing status and the
                            // link; a copy in progress shows a status without the link, and any
                            // other result leaves the panel as it was.
                            if (response.Attribute("OverallResult").Value == "Checked")
                            {
                                ctrDictCheckPanel.Visibility = Visibility.Visible;

                                //найдем, создался ли run под ссылкой, если да - текст в нем поменяем
                                System.Windows.Documents.Hyperlink link = txtLink.Inlines.First() as System.Windows.Documents.Hyperlink;
                                // If the link's first inline is not a Hyperlink holding a Run, the
                                // method returns with the panel visible but the status text and
                                // link text unchanged.
                                if (link == null) return;
                                System.Windows.Documents.Run linkText = link.Inlines.First() as System.Windows.Documents.Run;
                                if (linkText == null) return;
                                // The same server answer decides the wording: filled dictionaries
                                // offer to copy again, while missing ones offer to copy.
                                if (copyManager.GetIsDictionariesFilled(serverAnswer))
                                {
                                    txtCheckDictResult.Text = "Справочники за этот год занесены";
                                    linkText.Text = "Скопировать еще раз?";
                                }
                                else
                                {
                                    txtCheckDictResult.Text = "Некоторые справочники не занесены за этот год";
                                    linkText.Text = "Скопировать?";
                                }

                                txtCheckDictResult.Visibility = Visibility.Visible;
                                txtLink.Visibility = Visibility.Visible;
                            }
                            else if (copyManager.GetIsCopyingInProgress(response))
                            {
                                txtCheckDictResult.Text = "Копирование справочников уже запущено";
                                ctrDictCheckPanel.Visibility = Visibility.Visible;
                                txtCheckDictResult.Visibility = Visibility.Visible;
                                // The link is collapsed, so only the status text is shown while
                                // copying runs.
                                txtLink.Visibility = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            // Outside the center the link offers to download from the center
                            // instead of copying, and the same early returns apply when the link
                            // has no Run.
                            ctrDictCheckPanel.Visibility = Visibility.Visible;
                            System.Windows.Documents.Hyperlink link = txtLink.Inlines.First() as System.Windows.Documents.Hyperlink;
                            if (link == null)
                                return;
                            System.Windows.Documents.Run linkText = link.Inlines.First() as System.Windows.Documents.Run;
                            if (linkText == null)
                                return;
                            if (copyManager.GetIsDictionariesFilled(serverAnswer))
                            {
                                txtCheckDictResult.Text = "Справочники за этот год занесены";
                                linkText.Text = "Скачать из центра еще раз?";
                            }
                            else
                            {
                                txtCheckDictResult.Text = "Некоторые справочники не занесены за этот год";
                                linkText.Text = "Скачать из центра?";
                            }

                            txtCheckDictResult.Visibility = Visibility.Visible;
                            txtLink.Visibility = Visibility.Visible;
                        }
                    });
        }

        /// <summary>
        /// Обработчик нажатия на ссылку
        /// </summary>
        private void lnkCopy_Click(object sender, RoutedEventArgs e)
        {
            var assoc = Torsalin.ReferenceCollector.RC.Get<IPriravoAssociation>();
            if (assoc.IsCenter)
            {
                // At the center, the copier window copies into the year being edited from the year
                // just before it.
                var wndw = new CopierWindow { DestYear = ((CoordinateFormatAdjustmentModel)DataContext).SystemCurrentYear };
                wndw.SourceYear = wndw.DestYear - 1;
                // When the window closes, the same check runs again so the status and link reflect
                // the state after copying; only UIException and TorsalinException are caught
                // there.
                wndw.Closed += (x, e3) =>
                {
                    try
                    {
                        copyManager.CheckDictionariesForYear(((CoordinateFormatAdjustmentModel)DataContext).SystemCurrentYear, CheckCallback);
                    }
                    catch (UIException exception)
                    {
                        System.Windows.MessageBox.Show(exception.UIMessage, "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    catch (TorsalinException)
                    {
                        System.Windows.MessageBox.Show("Неизвестная ошибка копирования справочников", "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                };
                // ShowDialog blocks until the window closes, so the re-check in Closed runs before
                // this handler returns.
                wndw.ShowDialog();
            }
            else
            {
                try
                {
                    var linkSettings = new LinkAdjustmentModel();
                    ReferenceCollector.RC.Get<IAdjustmentSaver>().Fill(linkSettings);
                    // Without a stored center IP address, the user is pointed to the connection
                    // settings and nothing is sent.
                    if (string.IsNullOrEmpty(linkSettings.IpAddressText))
                    {
                        MessageBox.Show("Не указан IP-адрес центрального абонента. Указать можно в меню 'Настройки->Связь.'");
                        return;
                    }

                    var association = ReferenceCollector.RC.Get<IPriravoAssociation>();
                    // The year comes from the edited model, so the year just checked is the one
                    // requested, even before it is saved.
                    // The request is only sent; nothing is refreshed until a later check answers.
                    ReferenceCollector.RC.GetContext<YasenOldEntities>().SendMessage(
                    "MessageDrivenProcessingCenter.Yasen", "AppManager", "SyncTablesRequest",
                    new SyncTablesRequest { SubjectCode = association.SubjectCode, Year = ((CoordinateFormatAdjustmentModel)DataContext).SystemCurrentYear });
                }
                catch (Exception exception)
                {
                    // Any failure while reading settings or sending is logged and shown with a
                    // generic message, and it is not passed on.
                    ReferenceCollector.RC.Get<ILog>().Error("Ошибка запуска синхронизации справочников", exception, true);
                    MessageBox.Show("Ошибка запуска синхронизации справочников. Подробности в логе");
                }
            }
        }

        #endregion
    }
}
