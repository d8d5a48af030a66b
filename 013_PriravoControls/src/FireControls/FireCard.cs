/*
 * Part of the fire card page. It decides whether a fire counts as big and keeps its big-fire log
 * record in step, shows the panels and toolbars that fit the selected tab, tracks the dynamics
 * record being edited and assigns the per-forestry fire number. CheckBigFireNumber weighs the
 * qualifying dynamics record, the number now on the fire and numberKrupOld. It then opens or
 * updates a FiresLog, closes it when the fire stops being big, or returns a message. Tab state is
 * shared: selecting a dynamics record moves ctrListCommon to index 1, while tabs 0, 2 and 3 clear
 * the dynamics selection.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using Priravo.Common;


using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;



using Priravo.Common.ViewModel;









using Priravo.Controls.FireControls;

using Priravo.Controls.FireControls.Model;


















using Data.Common.Model;
using Data.Gis.Model;

using Data.Gis.Services;

using Data.Linking.Model.Old;

using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Helpers;


using Torsalin.Common.Notification;
using Torsalin.Common.Querying;

using Torsalin.Exceptions;
























using Torsalin.Interfaces;
using Torsalin.Interfaces.Environment;



using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.Controls;

using Torsalin.UI.WPF;

using Fires = Data.Galretia.Model.Old.Fires;
using FiresLog = Data.Galretia.Model.Old.FiresLog;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Логика взаимодействия для FireCard.xaml
    /// </summary>
    public partial class FireCard : Torsalin.GenUI.Controls.PersistablePageContent,
        IEntityMonitorSubscriber<AdjustmentNotification>,
        IEntityMonitorSubscriber<FireViewModel>,
        IEntityMonitorSubscriber<CulpritFire>
    {
        /// <summary>
        /// Returns a message saying why the big-fire status cannot change as entered, or null when
        /// there is nothing to report; exceptions propagate. It compares dk (first qualifying
        /// record), nk (the current number, with null read as 0) and numberKrupOld.
        /// </summary>
        private string CheckBigFireNumber(IClientContext context)
        {
            // Off the UI thread, it reruns itself through the dispatcher and passes back its
            // string result, since it reads view-model state and may show message boxes.
            if (!Dispatcher.CheckAccess())
            {
                return (string)Dispatcher.Invoke(new System.Func<IClientContext, string>(CheckBigFireNumber), context);
            }

            try
            {
                var vm = FiresData;
                var fire = vm.DataFires;

                // Sorted by time, so d1 below is the earliest record and the loop checks records
                // in time order.
                var dyn = fire.Dinamika.OrderBy(x => x.tDateTime);

                var id = fire.id;
                // Sets the field flog to the first log row for this fire, or null; later branches
                // create, update or close it.
                flog = context.GetList<FiresLog>(x => x.Where(q => q.id_fires == id)).FirstOrDefault();

                var dk = GetFirstDinamikaForBigFire();
                var nk = fire.nNumberKrup ?? 0;

                // Nothing marks the fire as big now or before. Only the record being edited, if
                // any, goes through CheckNewDynamic, and its result is ignored.
                if (dk == null && nk == 0 && numberKrupOld == 0)
                {
                    if (CurrentEditingDinamika != null)
                        CheckNewDynamic(CurrentEditingDinamika);
                    return null;
                }

                // The number was cleared by hand, so the old one is put back. With a qualifying
                // record a message is returned and it stays. Without one, the local nk is still 0,
                // so control reaches the else branch below, which overwrites the restored value.
                if (numberKrupOld != 0 && nk == 0)
                {
                    fire.nNumberKrup = numberKrupOld;
                    if (dk != null)
                        return
                            "Пожар не может быть исключен из числа крупных, т.к. лесная площадь пожара превышает нормативную.";
                }

                // A number was entered by hand but no record qualifies. It is accepted if any
                // record passes CheckSumSquaries, otherwise a message is returned; either way
                // fire.nNumberKrup keeps the entered number.
                if (numberKrupOld == 0 && nk > 0 && dk == null)
                {
                    foreach (var d in dyn)
                    {
                        if (CheckSumSquaries(d))
                            return null;
                    }
                    return
                        "Пожар не может быть включен в число крупных, т.к. лесная площадь пожара меньше порога для крупных пожаров.";
                }

                var pr = fire.pri_kpri;
                var d1 = dyn.FirstOrDefault();
                // The fire becomes or stays big: either a qualifying record exists, or a new
                // nonzero number differs from the old one.
                if (dk != null || (nk != 0 && numberKrupOld != nk && dk == null))
                {
                    // Auto numbering takes the LastBigNumber for the fire's pri_kpri; if no entry
                    // matches, FirstOrDefault gives 0.
                    if (vm.AutoNumberBigFire && nk == 0)
                    {
                        nk =
                            currentTools.GetLastBigNumbersWithUserCorrect()
                                .Where(x => x.Prinad.pri_kpri == fire.pri_kpri)
                                .Select(x => x.LastBigNumber)
                                .FirstOrDefault();
                        fire.nNumberKrup = nk;
                    }

                    // An existing log keeps its original dDateBecomeBig. A new log takes the date
                    // of the first qualifying record, or the earliest record when the number came
                    // only from manual entry; with no records at all it takes the current time.
                    if (flog == null)
                    {
                        flog = new FiresLog
                        {
                            id_fires = id,
                            dDateBecomeBig = dk != null ? dk.tDateTime : d1 != null ? d1.tDateTime : DateTime.Now
                        };
                    }
                    // Clearing dDateBecomeSmall reopens a log that was closed earlier.
                    flog.dDateBecomeSmall = null;
                    flog.ter = codTer;
                    flog.nNumber = nk;
                    // Stored as text with 100 added, e.g. pri_kpri 3 becomes "103".
                    flog.pri_kpri = (100 + fire.pri_kpri).ToString();
                    flog.nNumberKrup = nk;

                    flog.lCreate5 = false;
                    if (d1 != null)
                        flog.dDate = d1.tDateTime;

                    // When CheckNewDynamic returns false for the qualifying record, the method
                    // returns before the log is saved or marked for saving; with no such record
                    // (number entered by hand) there is nothing to check.
                    if (dk != null && !CheckNewDynamic(dk))
                        return null;

                    // For a new fire the save is deferred through needSaveFiresLog; cards opened
                    // from temp fires or from the map neither save nor flag the log here.
                    if (IsNewFire)
                    {
                        needSaveFiresLog = true;
                    }
                    else if (!isFromTempFires && !isFromMap)
                    {
                        context.SaveObject(flog);
                    }
                }
                else
                {
                    // The fire stops being big. Only a log that is still open is closed, so
                    // repeated calls ask the user just once.
                    if (flog != null && flog.dDateBecomeSmall == null)
                    {
                        var r = System.Windows.MessageBox
                            .Show(
                                "Пожар будет исключен из числа крупных. Создать сообщение с кодом 5 об исключении из числа крупных? Нажмите \"Да\", если информация об этом пожаре по форме 29 была ранее отправлена в ФБУ \"Центр-Пример\"",
                                "Подтверждение...", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question);
                        fire.nNumberKrup = null;
                        // On No, the second question appears only when numberKrupOld is the last
                        // number issued for this pri_kpri (minimum LastBigNumber minus 1; e.g. 15
                        // − 1 = 14 matches 14). SaveNumberKrup runs only if the user declines to
                        // release it.
                        if (r == System.Windows.MessageBoxResult.No)
                        {
                            flog.lCreate5 = false;

                            if (currentTools.GetMinimumLastBigNumbers().Where(x => x.Prinad.pri_kpri == fire.pri_kpri)
                                .Select(x => x.LastBigNumber).FirstOrDefault() - 1 == numberKrupOld && System.Windows.MessageBox
                                .Show(
                                    "Вы не отправляли информацию в ФБУ \"Центр-Пример\", однако номер крупного пожара все еще закреплен за этим пожаром. Освободить его для использования в будущем?",
                                    "Подтверждение...", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                                System.Windows.MessageBoxResult.No)
                            {
                                SaveNumberKrup(pr);
                            }
                        }
                        else
                        {
                            // Records the Yes answer to the code 5 question; SaveNumberKrup runs
                            // without a further prompt.
                            flog.lCreate5 = true;
                            SaveNumberKrup(pr);
                        }
                        // The closing date is always the current time, and the log is saved at
                        // once here, unlike the deferred save on the big-fire path.
                        flog.dDateBecomeSmall = DateTime.Now;
                        context.SaveObject(flog);
                    }
                    else
                    {
                        // Either there is no log or it is already closed. A number removed by hand
                        // with no qualifying record is set to 0 on the fire, replacing the value
                        // restored above.
                        if (numberKrupOld != 0 && nk == 0 && dk == null)
                        {
                            fire.nNumberKrup = nk;
                        }
                    }
                }

            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            // Reached on every path that did not return earlier; null means no message.
            return null;
        }

        /// <summary>
        /// A selected record hides the card and flight panels and switches to tab 1. With no
        /// selection it does nothing, so UpdateToolsVisibility can clear the list without jumping
        /// back to tab 1.
        /// </summary>
        private void ItemFireDynamics_Selected(object sender, RoutedEventArgs e)
        {
            if (ListDynamics.SelectedIndex == -1)
                return;

            fireCard.Visibility = Visibility.Collapsed;
            naletVSControl.Visibility = Visibility.Collapsed;
            TabDynamic.Visibility = Visibility.Visible;
            ctrListCommon.SelectedIndex = 1;
        }

        /// <summary>
        /// Rebuilds visibility from scratch: optional parts start collapsed, then the selected tab
        /// turns some back on. Tab 0 shows the card, tabs 2 and 3 the flight list, and tab 3
        /// finally the culprit panel; other tabs get only the toolbar.
        /// </summary>
        private void UpdateToolsVisibility()
        {
            NaletVSToolbarVisibility = Visibility.Collapsed;
            naletVSControl.Visibility = Visibility.Collapsed;
            culpritFireControl.Visibility = Visibility.Collapsed;

            // The adjustment settings are read again on each call, so IsNaletManagement follows
            // the current saved state.
            var naletAdjustment = new NaletAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(naletAdjustment);

            if (ctrListCommon.SelectedIndex == -1)
                ctrListCommon.SelectedIndex = 0;

            if (ctrListCommon.SelectedIndex == 0 || ctrListCommon.SelectedIndex == 2 || ctrListCommon.SelectedIndex == 3)
            {
                ListDynamics.SelectedIndex = -1;
                TabDynamic.Visibility = Visibility.Collapsed;

                if (ctrListCommon.SelectedIndex == 0)
                {
                    fireCard.Visibility = Visibility.Visible;
                    naletVSControl.Visibility = Visibility.Collapsed;
                    NaletModDelButtonEnable = false;
                    // On tab 0 and on other tabs, the toolbar needs management on, an empty LhCode
                    // and a fire that is not new. Tabs 2 and 3 skip the new-fire check.
                    if (naletAdjustment.IsNaletManagement && string.IsNullOrEmpty(priravoAssoc.LhCode) && !IsNewFire)
                    {
                        NaletVSToolbarVisibility = Visibility.Visible;
                    }
                }
                else if (ctrListCommon.SelectedIndex == 2 || ctrListCommon.SelectedIndex == 3)
                {
                    if (naletAdjustment.IsNaletManagement && string.IsNullOrEmpty(priravoAssoc.LhCode))
                    {
                        NaletVSToolbarVisibility = Visibility.Visible;
                        naletVSControl.Visibility = Visibility.Visible;
                        // Modify and delete are enabled only when the list has items and the card
                        // was not opened from temp fires.
                        if (naletVSControl.ItemsCount > 0 && !isFromTempFires)
                            NaletModDelButtonEnable = true;
                    }
                    fireCard.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                NaletModDelButtonEnable = false;
                if (naletAdjustment.IsNaletManagement && string.IsNullOrEmpty(priravoAssoc.LhCode) && !IsNewFire)
                {
                    NaletVSToolbarVisibility = Visibility.Visible;
                }
            }

            // Tab 3 overrides the settings above and shows the culprit panel alone. Its cancel
            // button appears only while there are unsaved culprit changes; Hidden keeps its layout
            // space.
            if (ctrListCommon.SelectedIndex == 3)
            {
                fireCard.Visibility = Visibility.Collapsed;
                naletVSControl.Visibility = Visibility.Collapsed;
                culpritFireControl.Visibility = Visibility.Visible;
                CulpritFireButtonCancel.Visibility = IsDirtyCulpritFire ? Visibility.Visible : Visibility.Hidden;
                return;
            }
            CulpritFireButtonCancel.Visibility = Visibility.Hidden;
        }

        private void ctrListCommon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateToolsVisibility();
        }

        private void ListDynamics_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lb = sender as System.Windows.Controls.ListBox;
            // The jump to the dynamics tab is skipped only for a new fire whose control has not
            // loaded yet.
            if (!IsNewFire || IsLoaded)
                ItemFireDynamics_Selected(null, null);
            CurrentEditingDinamika = lb.SelectedItem as Dinamika;
            if (CurrentEditingDinamika == null)
                return;
            // Cancel is allowed for edited records not listed in newDynamics; unedited records and
            // records listed there leave it false.
            if (EditedDynamics.Contains(CurrentEditingDinamika.id) && !newDynamics.Contains(CurrentEditingDinamika.id))
            {
                CanCancelDynamic = true;
                return;
            }
            CanCancelDynamic = false;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sets nNumberLes when AutoNumberOnLes is on. Errors go to ErrorMessage and are not
        /// thrown.
        /// </summary>
        private void ChangedLesvoOrPrinad()
        {
            try
            {
                if (!FiresData.AutoNumberOnLes)
                    return;
                var vm = DataContext as DataForFire;
                if (vm == null)
                    return;

                var context = GetContext();
                // The default 1 applies when forestry and pri_kpri are set but no fire matches
                // either query.
                var nle = 1M;
                // A missing forestry (Guid.Empty) or a pri_kpri of 0 gives 0.
                if (vm.DataFires.LeshozId != Guid.Empty && vm.DataFires.pri_kpri != 0)
                {
                    var lesvo = vm.DataFires.LeshozId;
                    var fId = vm.DataFires.id;
                    var prinad = vm.DataFires.pri_kpri;
                    // Finds the highest nNumberLes among fires with the same forestry and pri_kpri
                    // whose year is currentYear or 0.
                    var lastbl =
                        context.GetList<Fires>(x => x
                            .Where(
                                q => q.LeshozId == lesvo && (q.nYear == currentYear || q.nYear == 0) && q.pri_kpri == prinad)
                            .OrderByDescending(q => q.nNumberLes)
                            .Take(1));
                    var t = lastbl.FirstOrDefault();
                    // A stored row for this fire under the same forestry keeps its own number.
                    // This query has no year or pri_kpri filter, so changing only pri_kpri does
                    // not renumber it. With no such row and a highest number of 41, the fire gets
                    // 42.
                    var first = context.GetList<Fires>(x => x.Where(q => q.LeshozId == lesvo && q.id == fId)
                            .OrderByDescending(q => q.nNumberLes).Take(1)).FirstOrDefault();
                    if (first != null)
                    {
                        nle = first.nNumberLes;
                    }
                    else if (t != null)
                    {
                        nle = t.nNumberLes + 1;
                    }


                }
                else
                    nle = 0;

                vm.DataFires.nNumberLes = nle;
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                // Any other exception shows a generic text to the user and logs the details.
                ErrorMessage = "Непредвиденная ошибка. Подробности для программиста в логе";
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }
    }
}
