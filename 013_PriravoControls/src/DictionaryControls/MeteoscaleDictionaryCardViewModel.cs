/*
 * View model for a card that creates or edits one meteoscale and links it to meteostations of the
 * current territory and year. The constructor loads the station list with tooltip text, and in
 * update mode it reloads the record and pre-selects its linked stations. Save sorts stations into
 * links to create and links to delete, then checks the dates and KPO values. It then rejects the
 * save if any selected station already has another meteoscale whose day-of-year period overlaps
 * this one. Only after these checks does it write the meteoscale, notify the caller, delete
 * cleared links and add new ones. Failures are reported through ErrorText or a message box, and
 * Save returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Linq.Expressions;
using System.Windows.Controls;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.UI.MVVM;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Torsalin.Interfaces.Environment;
using Priravo.Common.Model;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.DictionaryControls
{
    public class MeteoscaleDictionaryCardViewModel : ViewModelBase, IPersistable
    {
        Action<Meteoscale> updateData;
        Action<bool> changeIsDirty;

        #region IPersistable

        public bool IsDirty
        {
            get { return false; }
        }

        /// <summary>
        /// Returns true only when validation, the overlap check and every context call succeed;
        /// each exception path returns false.
        /// </summary>
        public bool Save()
        {
            IClientContext context = null;

            try
            {
                context = RC.GetContext<YasenOldEntities>();

                // Holds one link per selected station, either the existing one or a fresh one, and
                // is used only for the overlap check. The meteostationMeteoscaleList field
                // collects just the missing links, and only those are written at the end.
                List<MeteostationMeteoscale> meteostationMeteoscales = new List<MeteostationMeteoscale>();
                meteostationMeteoscaleList = new List<MeteostationMeteoscale>();
                List<MeteostationMeteoscale> forDelMeteostationMeteoscaleList = new List<MeteostationMeteoscale>();

                MeteostationList.ForEach(
                    x =>
                    {
                        // Each station is checked against the database one query at a time, so the
                        // number of queries grows with the size of the station list.
                        if (x.IsSelected)
                        {
                            MeteostationMeteoscale meteostationMeteoscale = context.GetList<MeteostationMeteoscale>(
                                t => t.Where(p => p.MeteostationId == x.MeteostationId &&
                                p.MeteoscaleId == Meteoscale.MeteoscaleId)).FirstOrDefault();

                            if (meteostationMeteoscale == null)
                            {
                                meteostationMeteoscaleList.Add(new MeteostationMeteoscale
                                {
                                    MeteostationMeteoscaleId = Guid.NewGuid(),
                                    MeteostationId = x.MeteostationId,
                                    MeteoscaleId = Meteoscale.MeteoscaleId
                                });
                            }
                            meteostationMeteoscales.Add(meteostationMeteoscale ?? new MeteostationMeteoscale { MeteostationMeteoscaleId = Guid.NewGuid(), MeteostationId = x.MeteostationId, MeteoscaleId = Meteoscale.MeteoscaleId });
                        }
                        else
                        {
                            MeteostationMeteoscale meteostationMeteoscale = context.GetList<MeteostationMeteoscale>(
                                t => t.Where(p => p.MeteostationId == x.MeteostationId &&
                                p.MeteoscaleId == Meteoscale.MeteoscaleId)).FirstOrDefault();
                            // Unselected stations with no stored link need nothing, so only links
                            // that exist are queued for deletion.
                            if (meteostationMeteoscale != null)
                            {
                                forDelMeteostationMeteoscaleList.Add(meteostationMeteoscale);
                            }
                        }
                    });

                // Runs after the link lists are built but before anything is written, so a failed
                // check leaves the database untouched.
                if (!ValidateSave())
                {
                    return false;
                }

                // Loads every link with its meteoscale and station, so the loop below can read the
                // other scale's dates and the station name.
                var allStationMeteoscales = context.GetList<MeteostationMeteoscale>(t => t.Include("Meteoscale").Include("Meteostation"));
                var injurStations = new List<Meteostation>();

                //метеостанции, с уже существующими в БД, МС с пересечением дат
                foreach (var stationScale in meteostationMeteoscales)
                {
                    // Links to the meteoscale being edited are skipped, so a record never
                    // conflicts with its own earlier version.
                    foreach (var intersect in allStationMeteoscales.Where(q => stationScale.MeteostationId == q.MeteostationId).ToList())
                    {
                        if (intersect.MeteoscaleId == Meteoscale.MeteoscaleId)
                        {
                            continue;
                        }

                        // Only DayOfYear is compared, so the year is ignored. Example: an existing
                        // scale on days 100–150 and a new one on days 140–200 overlap through the
                        // second test (150 lies in 140–200).
                        if (
                            (intersect.Meteoscale.DateBegin.DayOfYear >= Meteoscale.DateBegin.DayOfYear &&
                             intersect.Meteoscale.DateBegin.DayOfYear <= Meteoscale.DateEnd.DayOfYear) // 1ый day попадает между границ
                            || (intersect.Meteoscale.DateEnd.DayOfYear >= Meteoscale.DateBegin.DayOfYear &&
                                intersect.Meteoscale.DateEnd.DayOfYear <= Meteoscale.DateEnd.DayOfYear) // 2ой day попадает между границ
                            || (intersect.Meteoscale.DateBegin.DayOfYear <= Meteoscale.DateBegin.DayOfYear &&
                                intersect.Meteoscale.DateEnd.DayOfYear >= Meteoscale.DateEnd.DayOfYear) //старая метеошкала покрывает новую щкалу
                            || (Meteoscale.DateBegin.DayOfYear <= intersect.Meteoscale.DateBegin.DayOfYear &&
                                Meteoscale.DateEnd.DayOfYear >= intersect.Meteoscale.DateEnd.DayOfYear) //новая метеошкала покрывает старую шкалу
                           )
                        {
                            // Contains keeps each conflicting station once, even when several of
                            // its meteoscales overlap.
                            if (!injurStations.Contains(intersect.Meteostation))
                            {
                                injurStations.Add(intersect.Meteostation);
                            }
                        }
                    }
                }
                if (injurStations.Count > 0)
                {
                    // The message names one or two stations outright. For three or more it gives
                    // the count and the first two names followed by an ellipsis; five stations A–E
                    // produce "...for 5 stations: A, B, ...".
                    switch (injurStations.Count)
                    {
                        case 1:
                            ErrorText = "Пересекаются периоды действия метеошкал\nдля метеостанции " + injurStations[0].Name;
                            break;

                        case 2:
                            ErrorText = "Пересекаются периоды действия метеошкал\nдля метеостанций: "
                                + injurStations[0].Name + ", " + injurStations[1].Name;
                            break;

                        default:
                            ErrorText = String.Format("Пересекаются периоды действия метеошкал\nдля {0} метеостанций: ", injurStations.Count);
                            for (int i = 0; i < 2 && i < injurStations.Count; i++)
                            {
                                ErrorText += injurStations[i].Name + ", ";
                            }
                            ErrorText += "...";
                            break;
                    }
                    return false;
                }

                //чтобы обновить элемент в заполненном списке
                context.SaveObject(Meteoscale);
                // The caller is notified right after the meteoscale is written, before the link
                // deletions and inserts run.
                if (updateData != null)
                {
                    updateData(Meteoscale);
                }

                forDelMeteostationMeteoscaleList.ForEach(
                    o =>
                    {
                        context.DeleteObject(o);
                    });

                // Only links that did not exist yet are saved; links already in the database are
                // left as they are.
                meteostationMeteoscaleList.ForEach(
                    o =>
                    {
                        context.SaveObject(o);
                    });

            }
            catch (ClientContextException e)
            {
                // Validation failures from the context become one line per property in ErrorText,
                // with the message lowercased. Other context errors go to a message box.
                var ve = e.InnerException as ValidationListException;
                if (ve != null)
                {
                    ErrorText = string.Join("\n",
                        ve.ErrorList.Select(x => x.NativePropertyName + ": " + x.Message.ToLower())
                        .ToArray());
                }
                else
                {
                    ModalMessageBox.MessageBox.Show(e.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return false;
            }
            catch (UIException ex)
            {
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка",
                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                // Unexpected exceptions are logged in full, while the user sees only a generic
                // notice.
                RC.Get<ILog>().Error(ex, true);
                return false;
            }
            return true;
        }

        public void Cancel()
        {
        }
        #endregion

        #region Биндинг на основную модель


        /// <summary>
        /// Set by LoadData, either reloaded from the context in update mode or newly created. It
        /// stays null if loading fails before that point.
        /// </summary>
        public Meteoscale Meteoscale
        {
            get;
            private set;
        }
        /// <summary>
        /// список станций
        /// </summary>
        public List<MeteostationWithSelectVM> MeteostationList
        {
            get
            {
                return meteostationList;
            }
            // Copies the incoming sequence into a new list before raising the change, so the view
            // always gets a fresh list. A null value makes AddRange throw.
            private set
            {
                meteostationList = new List<MeteostationWithSelectVM>();
                meteostationList.AddRange(value);
                RaisePropertyChanged("MeteostationList");
            }
        }
        public string Title { get; private set; }

        private bool isEdited;
        public bool IsEdited
        {
            get
            {
                return isEdited;
            }
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    RaisePropertyChanged("IsEdited");
                }
            }
        }

        private string errorText;
        public string ErrorText
        {
            get
            {
                return errorText;
            }
            private set
            {
                if (errorText != value)
                {
                    errorText = value;
                    RaisePropertyChanged("ErrorText");
                }
            }
        }

        /// <summary>
        /// Created on first access and then reused, so bindings always see the same command
        /// instance.
        /// </summary>
        private ICommand saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    saveCommand = new RelayCommand(SaveCommandExecuted);
                }
                return saveCommand;
            }
        }

        List<MeteostationWithSelectVM> meteostationList;
        MeteostationWithSelectVM currentMeteostation;
        /// <summary>
        /// Rebuilt on each Save call to hold only the links that must be inserted.
        /// </summary>
        List<MeteostationMeteoscale> meteostationMeteoscaleList;
        Meteoscale meteoscaleForEdit;

        #endregion

        public MeteoscaleDictionaryCardViewModel(Meteoscale meteoscale, Action<Meteoscale> updateData, CardEditMode mode, Action<bool> changeIsDirty)
        {
            // In the designer nothing is loaded, and all properties keep their defaults.
            if (IsInDesignMode) return;

            this.updateData = updateData;
            this.changeIsDirty = changeIsDirty;

            meteoscaleForEdit = meteoscale;
            LoadData(meteoscale, mode);

            // The Meteoscale passed here is the one LoadData produced, not the constructor
            // argument, and it may be null if loading failed.
            SignObservableChangeIsDirty(Meteoscale, changeIsDirty);

            // The null check covers a load that failed before the station list was created.
            if (MeteostationList != null && MeteostationList.Count > 0)
            {
                MeteostationList.ForEach(o =>
                {
                    o.SetIsLoaded();
                });
            }
        }

        private void LoadData(Meteoscale meteoscale, CardEditMode mode)
        {
            try
            {
                // The territory code and the year set in the system settings restrict which
                // stations, units and forestries are loaded.
                IPriravoAssociation priravoAssociation = RC.GetUnsafe<IPriravoAssociation>();
                var context = RC.GetContext<YasenOldEntities>();
                var territoryCode = priravoAssociation.SubjectCode;
                var adjustment = new CoordinateFormatAdjustmentModel();
                RC.GetUnsafe<IAdjustmentSaver>().Fill(adjustment, null, null);
                var currentYear = adjustment.SystemCurrentYear;


                var ter = context.PreQuery<MeteostationTer>().GetListExt(
                    x =>
                        x.Include("Meteostation").Include("Ter").Where(
                            t => t.Ter.ter1 == territoryCode && t.Ter.Year == currentYear)).Select(m => m.Meteostation).ToList();
                MeteostationList = new List<MeteostationWithSelectVM>();

                ter.ForEach(met =>
                {
                    // Builds the tooltip for each station from its unit abbreviations and its
                    // forestries for the current year. Two extra queries run per station.
                    var prequery = context.PreQuery<MeteostationALO>().GetListExt(x => x.Include("Meteostation").Include("ALO").Where(t => t.MeteostationId == met.MeteostationId && t.ALO.Year == currentYear)).Select(m => m.ALO.alo_sokr.Trim()).ToList();

                    var prequeryLesh = context.PreQuery<MeteostationLeshoz>().GetListExt(x => x.Include("Meteostation").Include("Leshoz").Where(t => t.MeteostationId == met.MeteostationId && t.Leshoz.cod_lesvo == "00" && t.Leshoz.Year == currentYear)).Select(m => m.Leshoz.name_lesh.Trim()).ToList();

                    StringBuilder strBuilder = new StringBuilder();
                    if (prequery.Count != 0)
                    {
                        strBuilder.AppendLine("А/о:");
                        prequery.ForEach(x => strBuilder.AppendLine("  " + x));
                    }
                    if (prequeryLesh.Count != 0)
                    {
                        strBuilder.AppendLine("Лесн-ва:");
                        prequeryLesh.ForEach(x => strBuilder.AppendLine("  " + x));
                    }

                    string aloName = strBuilder.ToString();
                    // AppendLine ends every line with Environment.NewLine, so one trailing "\r\n"
                    // is cut off. A station with no units or forestries gets an empty builder, and
                    // its tooltip text becomes null.
                    aloName = aloName.EndsWith("\r\n") ? aloName.Remove(aloName.Length - 2) : null;
                    MeteostationList.Add(new MeteostationWithSelectVM(met, changeIsDirty, aloName));
                });

                // The backing field is set directly, so no IsEdited change notification is raised
                // here.
                isEdited = true;
                Title = "Редактирование записи";
                if (mode == CardEditMode.Update)
                {
                    if (meteoscale == null)
                    {
                        // This is caught below and shown as a message box, leaving Meteoscale
                        // null.
                        throw new UIException("Передан нулевой объект");
                    }
                    // The record is reloaded by id from this context instead of using the passed
                    // object. A station is pre-selected when a link between it and this meteoscale
                    // already exists.
                    Meteoscale = context.GetList<Meteoscale>(x => x.Where(q => q.MeteoscaleId == meteoscale.MeteoscaleId)).FirstOrDefault();
                    MeteostationList.ForEach(x =>
                    {
                        if (context.GetList<MeteostationMeteoscale>(t => t.Where(p => p.MeteostationId == x.MeteostationId && p.MeteoscaleId == Meteoscale.MeteoscaleId)).FirstOrDefault() != null)
                        {
                            x.IsSelected = true;
                        }
                    });
                }
                else
                {
                    Title = "Добавление записи";
                    // Every KPO value starts at 0, so ValidateSave rejects a new record until the
                    // user sets them in strictly rising order.
                    Meteoscale = context.New<Meteoscale>();
                    Meteoscale.KPO1 = 0;
                    Meteoscale.KPO2 = 0;
                    Meteoscale.KPO3 = 0;
                    Meteoscale.KPO4 = 0;
                }

                // Sorting by name goes through the MeteostationList setter, which raises the
                // change notification for the whole list.
                MeteostationList = MeteostationList.OrderBy(x => x.Name).ToList();
            }
            catch (UIException e)
            {
                ModalMessageBox.MessageBox.Show(e.UIMessage, "Ошибка получения объекта.",
                                                MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка",
                                                    MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private bool ValidateSave()
        {
            // Clearing ErrorText first removes any message left by an earlier save attempt.
            ErrorText = "";
            // Dates are compared by day of year only. A begin date equal to or later than the end
            // date is rejected, so a period cannot cross the new year.
            if (Meteoscale.DateBegin.DayOfYear == Meteoscale.DateEnd.DayOfYear)
            {
                ErrorText = "Дата начала совпадает с датой окончания";
                return false;
            }
            if (Meteoscale.DateBegin.DayOfYear > Meteoscale.DateEnd.DayOfYear)
            {
                ErrorText = "Дата начала больше даты окончания";
                return false;
            }

            if (Meteoscale.KPO1 == null || Meteoscale.KPO2 == null || Meteoscale.KPO3 == null || Meteoscale.KPO4 == null)
            {
                ErrorText = "Выбраны не все значения КПО";
                return false;
            }
            // The KPO values must rise strictly. Example: 1, 2, 3, 4 passes, while 1, 3, 3, 4
            // fails at KPO2 >= KPO3.
            if (Meteoscale.KPO1 >= Meteoscale.KPO2 ||
                Meteoscale.KPO2 >= Meteoscale.KPO3 ||
                Meteoscale.KPO3 >= Meteoscale.KPO4)
            {
                ErrorText = "Не выполнено условие: КПО1 < КПО2 < КПО3 < КПО4";
                return false;
            }

            return true;
        }
        private void SaveCommandExecuted()
        {
            // The Boolean result is discarded here; failures show up only through ErrorText or the
            // message box.
            Save();
        }


    }
}
