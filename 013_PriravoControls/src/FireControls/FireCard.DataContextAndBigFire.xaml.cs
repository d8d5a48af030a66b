/*
 * Refreshes the fire card's bound data, fills in the fire's lookup references, and handles
 * numbering and detection of large fires. UpdateDataContext reloads the fire unless it came from
 * the temp table, adds people, technique and VS text to each dynamic, and rebinds DataContext
 * while keeping the list selections. AfterSave runs on the dispatcher thread and calls these steps
 * in order: UpdateFire fills references and notifies the entity monitor, UpdateDataContext
 * rebinds, then the dirty and new flags are reset and numberKrupOld is stored. SaveNumberKrup
 * later reads numberKrupOld. GetFirstDinamikaForBigFire tests dynamic areas against the zone
 * threshold.
 */
using Priravo.Calculation;

using Priravo.Common;
using Priravo.Common.Logic;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.ViewModel;
using Priravo.Controls.FireControls.Model;


using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;

using Torsalin.Exceptions;

using Torsalin.GenUI.Controls;






using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.WPF;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Карточка пожара
    /// </summary>
    public partial class FireCard : PersistablePageContent, IEntityMonitorSubscriber<AdjustmentNotification>, 
        IEntityMonitorSubscriber<FireViewModel>, IEntityMonitorSubscriber<CulpritFire>
    {
        private void UpdateDataContext()
        {
            try
            {
                // запоминаем положение скролла динамик
                int lDynamicListBoxPosition = ListDynamics.SelectedIndex;
                // Both selections are saved before the rebind and restored after it.
                int lCommomListBoxPosition = ctrListCommon.SelectedIndex;

                var lTools = DataContext as DataForFire;

                // если данные получены не из таблици FiresTemp
                if (!isFromTempFires)
                {
                    // Only fires read from the main table are reloaded and have their first and
                    // last dynamics recomputed. Temp-table fires keep the current srcFire.
                    GetFireById(GetContext(), lTools.DataFires.id);

                    FillFirstAndLastDynamics();
                }

                lTools.DataFires = srcFire;

                // The three lookups are dictionaries keyed by dynamic id. A dynamic with no entry
                // keeps its old value.
                var lPeople = FireHelper.GetPeopleOfFire(lTools.DataFires.id);
                var lTech = FireHelper.GetTehnicOfFire(lTools.DataFires.id);
                var lVS = FireHelper.GetVS(lTools.DataFires.id);

                foreach (var dink in lTools.DataFires.Dinamika)
                {
                    if (lPeople.ContainsKey(dink.id))
                        dink.PeopleList = lPeople[dink.id];

                    if (lTech.ContainsKey(dink.id))
                        dink.TechnicList = lTech[dink.id];

                    // Example: a dynamic missing from lPeople whose PeopleList is null or empty
                    // shows "Нет данных". VSList has no such fallback and can stay empty.
                    if (string.IsNullOrEmpty(dink.PeopleList))
                        dink.PeopleList = "Нет данных";

                    if (string.IsNullOrEmpty(dink.TechnicList))
                        dink.TechnicList = "Нет данных";

                    if (lVS.ContainsKey(dink.id))
                        dink.VSList = lVS[dink.id];
                }

                // This is srcFire, just assigned above. Detaching before attaching keeps exactly
                // one handler, so repeated refreshes never subscribe it twice.
                var oldDataContext = lTools.DataFires;

                // перепривязываем обработчик события PropertyChanged для 
                // bugfix - срабатывание изменения при выборе "новый"
                if (oldDataContext != null)
                    oldDataContext.PropertyChanged -= FireCard_PropertyChanged;

                // The same DataForFire instance is assigned back, now holding the refreshed fire.
                DataContext = lTools;

                if (oldDataContext != null)
                    oldDataContext.PropertyChanged += FireCard_PropertyChanged;

                // востанавливаем скролл динамик
                ctrListCommon.SelectedIndex = lCommomListBoxPosition;

                // The common list is restored even when its index is -1. The dynamics list is
                // restored only if an item was selected.
                if (lDynamicListBoxPosition != -1)
                {
                    ListDynamics.SelectedIndex = lDynamicListBoxPosition;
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
        }

        private void sdfsdf_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Plhar")
            {

            }
        }

        /// <summary>
        /// Names are compared case-insensitively. The two checks are independent, so one event can
        /// trigger at most one of the handlers.
        /// </summary>
        private void FireCard_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("LeshozId", StringComparison.InvariantCultureIgnoreCase)
            || e.PropertyName.Equals("PrinadId", StringComparison.InvariantCultureIgnoreCase)
            || e.PropertyName.Equals("pri_kpri", StringComparison.InvariantCultureIgnoreCase))
            {
                ChangedLesvoOrPrinad();
            }

            if (e.PropertyName.Equals("AloId", StringComparison.InvariantCultureIgnoreCase))
            {
                FireWindow_ChangeAO();
            }
        }

        private void AfterSave()
        {
            try
            {
                // Invoke is synchronous, so AfterSave returns only after every reset below has run
                // on the UI thread.
                Dispatcher.Invoke(new Action(() =>
                {
                    // The fire itself is saved. Only the air-raid tab failed, so the save
                    // continues and just shows a warning.
                    if (!isNaletSaved)
                        ErrorMessage = string.Format("{0} пожар сохранен, но на вкладке \"Налеты ВС\" возникли ошибки.", DateTime.Now.ToShortTimeString());

                    // References are filled and the monitor is notified before the rebind, so the
                    // lists refreshed by UpdateDataContext see the completed fire.
                    UpdateFire();

                    // обновим контекст данных, чтобы нпр списки подтянули новые таблицы(Динамики)
                    UpdateDataContext();

                    IsDirtyStatic = false;

                    // Clearing the edited and new dynamic lists and the flags marks the card as
                    // matching the database, so the next change starts a fresh edit.
                    EditedDynamics.Clear();
                    NotifyPropertyChanged("EditedDynamics");

                    newDynamics.Clear();

                    IsDirty = false;
                    NotifyPropertyChanged("IsDirty");

                    IsNewFire = false;
                    NotifyPropertyChanged("IsNewFire");

                    needSaveFiresLog = false;

                    CanCancelDynamic = false;

                    // обновим заголовок закладки
                    SetTitle();

                    IsAddDynamicEnabled = true;

                    // Stores the saved large-fire number, with null read as 0. SaveNumberKrup uses
                    // this as the base for the next counter value.
                    numberKrupOld = srcFire.nNumberKrup.HasValue ? srcFire.nNumberKrup.Value : decimal.Zero;

                }));
            }
            catch (UIException)
            {
                throw;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Обновление в соответствующих списках измененных данных по пожару
        /// </summary>
        private void UpdateFire()
        {
            try
            {
                var tools = DataContext as DataForFire;
                if (tools != null)
                {
                    // Each reference is filled only when its key is set and the navigation is
                    // still null, so references already set are kept. If no item matches in the
                    // cached list, the reference stays null.
                    if (srcFire.AloId != null && srcFire.AloId != Guid.Empty && srcFire.ALO == null)
                    {
                        srcFire.ALO = tools.DataALO.FirstOrDefault(x => x.AloId == srcFire.AloId);
                    }

                    if (srcFire.LeshozId != Guid.Empty && srcFire.Leshoz == null)
                    {
                        srcFire.Leshoz = tools.DataLeshoz.FirstOrDefault(x => x.LeshozId == srcFire.LeshozId);
                    }
                    // The territory is filled only when a Leshoz is present. The territory is
                    // not in the cached lists and is read from the database.
                    if (srcFire.Leshoz != null && srcFire.Leshoz.TerId != Guid.Empty && srcFire.Leshoz.Ter == null)
                    {
                        // This uses the same context type that GetContext returns.
                        var lContext = RC.GetContext<YasenOldEntities>();

                        var lworking = lContext.GetList<Ter>(x => x.Where(q => q.TerId == srcFire.Leshoz.TerId)).FirstOrDefault();
                        srcFire.Leshoz.Ter = lworking;
                    }

                    // Lesvo is resolved from the same Leshoz list, using LesvoId as the key.
                    if (srcFire.LesvoId != null && srcFire.Lesvo == null)
                    {
                        srcFire.Lesvo = tools.DataLeshoz.FirstOrDefault(x => x.LeshozId == srcFire.LesvoId);
                    }

                    if (srcFire.les_kod != null && srcFire.les_kod != 0 && srcFire.Les == null)
                    {
                        srcFire.Les = tools.DataLes.FirstOrDefault(x => x.les_kod == srcFire.les_kod);
                    }

                    // RnkId resolves two references: Okatok here and RNK below.
                    if (srcFire.RnkId != null && srcFire.Okatok == null)
                    {
                        srcFire.Okatok = tools.DataOkatok.FirstOrDefault(x => x.RnkId == srcFire.RnkId);
                    }

                    if (srcFire.LeaseholderId != null && srcFire.LeaseholderId != Guid.Empty && srcFire.Leaseholder == null)
                    {
                        srcFire.Leaseholder = tools.DataLeaseholder.FirstOrDefault(x => x.LeaseholderId == srcFire.LeaseholderId);
                    }

                    if (srcFire.por_kod != null && srcFire.por_kod != 0 && srcFire.Poroda == null)
                    {
                        srcFire.Poroda = tools.DataPoroda.FirstOrDefault(x => x.por_kod == srcFire.por_kod);
                    }

                    if (srcFire.pok_kod != null && srcFire.pok_kod != 0 && srcFire.Pokrov == null)
                    {
                        srcFire.Pokrov = tools.DataPokrov.FirstOrDefault(x => x.pok_kod == srcFire.pok_kod);
                    }

                    if (srcFire.pr_kod != null && srcFire.pr_kod != 0 && srcFire.Prich == null)
                    {
                        srcFire.Prich = tools.DataPrich.FirstOrDefault(x => x.pr_kod == srcFire.pr_kod);
                    }

                    if (srcFire.RnkId != null && srcFire.RNK == null)
                    {
                        srcFire.RNK = tools.DataRNK.FirstOrDefault(x => x.RnkId == srcFire.RnkId);
                    }
                    if (srcFire.spo_kod != null && srcFire.spo_kod != 0 && srcFire.Spob == null)
                    {
                        srcFire.Spob = tools.DataSpob.FirstOrDefault(x => x.spo_kod == srcFire.spo_kod);
                    }

                    if (srcFire.zem_kod != null && srcFire.zem_kod != 0 && srcFire.Zem == null)
                    {
                        srcFire.Zem = tools.DataZem.FirstOrDefault(x => x.zem_kod == srcFire.zem_kod);
                    }

                    // zon_kod and pri_kpri are compared to 0 only, with no null check, so 0 means
                    // "not set".
                    if (srcFire.zon_kod != 0 && srcFire.Zona == null)
                    {
                        srcFire.Zona = tools.DataZona.FirstOrDefault(x => x.zon_kod == srcFire.zon_kod);
                    }
                    if (srcFire.pri_kpri != 0 && srcFire.Prinad == null)
                    {
                        srcFire.Prinad = tools.DataPrinad.FirstOrDefault(x => x.pri_kpri == srcFire.pri_kpri);
                    }

                    // The notification is sent only when an entity monitor is registered.
                    // Subscribers then receive the updated srcFire.
                    var monitor = RC.Get<IEntityMonitor>();
                    if (monitor != null)
                    {
                        monitor.Notify(EntityMonitorEvent.Modified, this.srcFire);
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
        }

        private IClientContext GetContext()
        {
            return RC.GetContext<YasenOldEntities>();
        }


        /// <summary>
        /// Runs only when automatic numbering is on. Fill loads the stored counters into
        /// currentTools, and the counter for pri_kpri is raised to at least numberKrupOld + 1.
        /// Examples with numberKrupOld 7: a stored 5 becomes 8, a stored 10 stays 10, and a missing
        /// key is added as 8. Save then writes the counters back.
        /// </summary>
        private void SaveNumberKrup(decimal pri_kpri)
        {
            if (FiresData.AutoNumberBigFire)
            {
                RC.GetUnsafe<Torsalin.Interfaces.Environment.IAdjustmentSaver>().Fill(currentTools);


                if (currentTools.LastFireBigNumbers.ContainsKey(pri_kpri))
                {
                    if (currentTools.LastFireBigNumbers[pri_kpri] < numberKrupOld + decimal.One)
                        currentTools.LastFireBigNumbers[pri_kpri] = numberKrupOld + decimal.One;
                }
                else
                {
                    currentTools.LastFireBigNumbers.Add(pri_kpri, numberKrupOld + decimal.One);
                }

                RC.GetUnsafe<Torsalin.Interfaces.Environment.IAdjustmentSaver>().Save(currentTools);
            }
        }

        private Dinamika GetFirstDinamikaForBigFire()
        {
            var lTools = FiresData;

            var dataFire = lTools.DataFires;

            decimal zonKod = dataFire.zon_kod;
            var zona = lTools.DataZona.FirstOrDefault(x => x.zon_kod == zonKod);
            // With no zone for the fire's zon_kod, or no threshold in it, the fire is never
            // treated as large by area.
            if (zona == null || zona.nKrupSquare == null)
                return null;

            decimal krupSquare = (decimal)zona.nKrupSquare.Value;
            // Dynamics are checked in time order, and a null nPles or nPneles counts as 0. Example
            // with a threshold of 25: a dynamic with 10+5 is skipped, and a later one with 20+10
            // is returned because 30 > 25. A sum of exactly 25 does not qualify.
            var firstD = dataFire.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault(x => (x.nPles.HasValue ? x.nPles.Value : 0) + (x.nPneles.HasValue ? x.nPneles.Value : 0) > krupSquare);
            if (firstD != null)
                return firstD;

            return null;
        }

        private bool IsBigFireBySquare()
        {
            // True exactly when some dynamic's total area exceeds the zone's threshold.
            if (GetFirstDinamikaForBigFire() != null)
                return true;

            return false;
        }
    }
}
