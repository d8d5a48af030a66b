/*
 * Lets the user pick a source year and a later destination year, shows which dictionaries exist in
 * each, and copies the checked ones through the shared DictionaryCopyManager. Each accepted year
 * change asks the manager to check that year, and CheckCallback applies the returned XML to the
 * DictionariesToCopy items on the UI thread. StartCopy sets the busy state and starts the copy.
 * CopyCallback then rechecks the reported year, waits on isChecksUpdated for that refresh, clears
 * the busy state and reports the result. The hosting window reads CopyInProgress before closing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Priravo.Client.Logic;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.Helpers;
using System.Threading;
using System.Xml.Linq;
using Torsalin.GenUI.Controls;
using Data.Galretia.Model.Old;
using Torsalin.UI.WPF.Controls;
using Torsalin.Common.Notification;

namespace Priravo.Controls.DictionaryControls.Views.Copier
{
    /// <summary>
    /// Логика взаимодействия для CopierControl.xaml
    /// </summary>
    public partial class CopierControl : UIPageContent
    {
        #region Fields

        readonly DictionaryCopyManager
            manager = RC.Get<DictionaryCopyManager>();

        /// <summary>
        /// Starts unset; CheckCallback sets it after applying a check, and CopyCallback resets it
        /// before requesting one and then waits on it.
        /// </summary>
        ManualResetEvent
            isChecksUpdated = new ManualResetEvent(false);

        #endregion

        #region Properties

        /// <summary>
        /// An empty year box reads as 0; SourceYear below behaves the same.
        /// </summary>
        public int DestYear { get { return ctrDestYear.Value.GetValueOrDefault(); } set { ctrDestYear.Value = value; } }

        /// <summary>
        /// Set only by this control; CopierWindow reads it to decide whether closing needs
        /// confirmation.
        /// </summary>
        public static readonly DependencyProperty CopyInProgressProperty =
            DependencyProperty.Register("CopyInProgress", typeof(bool), typeof(CopierControl), new PropertyMetadata(false));
        public bool CopyInProgress
        {
            get { return (bool)GetValue(CopyInProgressProperty); }
            private set { SetValue(CopyInProgressProperty, value); }
        }

        /// <summary>
        /// When true, a successful copy closes the nearest parent Window; CopierWindow turns it on.
        /// </summary>
        public bool CloseParentWindowWhenSucceedComplete { get; set; }

        public int SourceYear { get { return ctrSourceYear.Value.GetValueOrDefault(); } set { ctrSourceYear.Value = value; } }

        #endregion

        #region Constructor

        public CopierControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        public void Initialize()
        {
            // Binds the list to the manager's items, whose CanCopy, Copy and ExistsInDestYear
            // flags CheckCallback later updates in place.
            ctrDictList.ItemsSource = manager.DictionariesToCopy;
        }

        #endregion

        #region Events

        private void ctrSourceYear_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                // Keeps the source year strictly below the destination: with destination 2020,
                // changing source from 2019 to 2021 restores 2019. An assignment whose old value
                // is null is never reverted.
                if (e.NewValue != null && ctrDestYear.Value.HasValue && ((int)e.NewValue >= ctrDestYear.Value.Value) && e.OldValue != null)
                {
                    // The handler is detached while the old value is restored, so the restore does
                    // not re-enter this method and start another check.
                    ctrSourceYear.ValueChanged -= ctrSourceYear_ValueChanged;
                    ctrSourceYear.Value = (int)e.OldValue;
                    e.Handled = true;
                    ctrSourceYear.ValueChanged += ctrSourceYear_ValueChanged;
                    return;
                }
                manager.CheckDictionariesForYear(SourceYear, CheckCallback);
            }
            catch (UIException exception)
            {
                System.Windows.MessageBox.Show(exception.UIMessage, "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException)
            {
                System.Windows.MessageBox.Show("Неизвестная ошибка копирования справочников", "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void ctrDestYear_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                // Mirrors the source rule: the destination must stay strictly above the source,
                // otherwise its old value is restored.
                if (e.NewValue != null && ctrSourceYear.Value.HasValue && ((int)e.NewValue <= ctrSourceYear.Value.Value) && e.OldValue != null)
                {
                    ctrDestYear.ValueChanged -= ctrDestYear_ValueChanged;
                    ctrDestYear.Value = (int)e.OldValue;
                    e.Handled = true;
                    ctrDestYear.ValueChanged += ctrDestYear_ValueChanged;
                    return;
                }
                manager.CheckDictionariesForYear(DestYear, CheckCallback);
            }
            catch (UIException exception)
            {
                System.Windows.MessageBox.Show(exception.UIMessage, "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException)
            {
                System.Windows.MessageBox.Show("Неизвестная ошибка копирования справочников", "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        void CheckCallback(int year, XElement xml)
        {
            // Applies the result on the control's Dispatcher thread, where the bound items and the
            // progress control live.
            Dispatcher.Invoke(new Action(() =>
            {
                // While the manager reports a copy still running, only the busy state is shown and
                // the item flags are left alone; returning here also skips isChecksUpdated.Set.
                if (manager.GetIsCopyingInProgress(xml))
                {
                    ctrProgress.IsWaitEnabled = true;
                    CopyInProgress = true;
                    return;
                }
                // The year picks which flags change; a year matching neither box updates nothing
                // but still sets the event.
                if (year == SourceYear)
                {
                    foreach (var dict in xml.Elements())
                    {
                        if (dict != null && dict.Attribute("Type") != null)
                        {
                            // Items are matched by the full type name in the element's Type
                            // attribute; elements with no matching item are ignored.
                            var copierDict = (
                                    from x in manager.DictionariesToCopy
                                    where x.Dod != null && x.Dod.Type != null
                                    where x.Dod.Type.FullName == dict.Attribute("Type").Value
                                    select x
                                ).FirstOrDefault();
                            if (copierDict != null)
                            {
                                // A dictionary is both allowed and preselected only if IsExist is
                                // exactly the string true; any other text, including True, clears
                                // both flags.
                                copierDict.CanCopy = copierDict.Copy = (dict.Attribute("IsExist").Value == "true");
                            }
                        }
                    }
                }
                else if (year == DestYear)
                {
                    foreach (var dict in xml.Elements())
                    {
                        if (dict != null && dict.Attribute("Type") != null)
                        {
                            var copierDict = (
                                    from x in manager.DictionariesToCopy
                                    where x.Dod != null && x.Dod.Type != null
                                    where x.Dod.Type.FullName == dict.Attribute("Type").Value
                                    select x
                                ).FirstOrDefault();
                            if (copierDict != null)
                            {
                                // This flag drives the overwrite prompt in StartCopy.
                                copierDict.ExistsInDestYear = (dict.Attribute("IsExist").Value == "true");
                            }
                        }
                    }
                }
                isChecksUpdated.Set();
               
            }));
        }

        public void StartCopy()
        {
            // Two empty boxes read as 0 and 0, so they also count as equal and are refused here.
            if (SourceYear == DestYear)
            {
                System.Windows.MessageBox.Show("Исходный год и год назначения не должны совпадать", "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Confirmation is asked only when some checked dictionary already exists in the
            // destination year; when the expander is collapsed, the prompt points the user to it.
            if (manager.DictionariesToCopy.Any(x => x.Copy && x.ExistsInDestYear))
            {
                MessageBoxResult result = System.Windows.MessageBox.Show(ctrExpander.IsExpanded ?
                    "Некоторые справочники занесены в конечном году, они будут перезаписаны. \n Продолжить?" :
                    "Некоторые справочники занесены в конечном году, они будут перезаписаны (воспользуйтесь \"Расширенной настройкой\" для более подробной информации). \n Продолжить?",
                    "Копирование справочников", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                    return;
            }
            // The busy state is set before the call and is cleared either in the catch blocks
            // below or later in CopyCallback.
            ctrProgress.IsWaitEnabled = true;
            CopyInProgress = true;
            try
            {
                // Only items with Copy set are passed; the outcome arrives in CopyCallback.
                manager.CopyDictionaries(SourceYear, DestYear, manager.DictionariesToCopy.Where(x => x.Copy), CopyCallback);
            }
            catch (UIException exception)
            {
                ctrProgress.IsWaitEnabled = false;
                CopyInProgress = false;
                System.Windows.MessageBox.Show(exception.UIMessage, "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException)
            {
                ctrProgress.IsWaitEnabled = false;
                CopyInProgress = false;
                System.Windows.MessageBox.Show("Неизвестная ошибка копирования справочников", "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        void CopyCallback(int year, XElement xml)
        {
            try
            {
                // Reset before the request so that WaitOne returns only on the signal from this
                // recheck, or after 50000 ms (50 seconds).
                isChecksUpdated.Reset();
                manager.CheckDictionariesForYear(year, CheckCallback);
                isChecksUpdated.WaitOne(50000);
            }
            catch (UIException exception)
            {
                System.Windows.MessageBox.Show(exception.UIMessage, "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException)
            {
                System.Windows.MessageBox.Show("Неизвестная ошибка копирования справочников", "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The result is reported even if the recheck timed out or threw.
            Dispatcher.Invoke(new Action(() =>
            {
                ctrProgress.IsWaitEnabled = false;
                CopyInProgress = false;
                if (manager.GetIsCopyingSucceed(xml))
                {
                    // After success, the monitor, if one is registered, is notified for each of
                    // the fourteen entity types below.
                    var monitor = RC.Get<IEntityMonitor>();
                    if (monitor != null)
                    {
                        monitor.Notify<Okrug>();
                        monitor.Notify<Ter>();
                        monitor.Notify<PeopleType>();
                        monitor.Notify<TechnicType>();
                        monitor.Notify<ALO>();
                        monitor.Notify<Leshoz>();
                        monitor.Notify<LeshozPart>();
                        monitor.Notify<Leaseholder>();
                        monitor.Notify<Data.Galretia.Model.Old.LeaseholderLeshoz>();
                        monitor.Notify<FireFightingFormation>();
                        monitor.Notify<FireFightingFormationToPeopleType>();
                        monitor.Notify<MeteostationTer>();
                        monitor.Notify<MeteostationALO>();
                        monitor.Notify<MeteostationLeshoz>();
                    }
                    System.Windows.MessageBox.Show("Копирование справочников прошло успешно!", "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Information);
                    if (CloseParentWindowWhenSucceedComplete)
                    {
                        // Only the nearest Window ancestor is closed, and only if one is found.
                        var window = TreeHelper.TryFindParent<Window>(this);
                        if (window != null)
                            window.Close();
                    }
                }
                else
                {
                    string error;
                    // A failure that carries a message shows that message; any other unsuccessful
                    // result gets the generic warning that some dictionaries were not copied.
                    if (manager.GetIsCopyingFailed(xml, out error))
                    {
                        System.Windows.MessageBox.Show(error, "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    System.Windows.MessageBox.Show("Некоторые справочники не были скопированы!", "Копирование справочников", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }));
        }

        #endregion
    }
}
