/*
 * Backs a card for viewing, creating or editing one meteostation and its weighted links to the
 * ALO, leshoz and district rows of the territory for a chosen year. The constructor converts the
 * coordinate format and calls LoadData. LoadData finds the territory for the association's subject
 * code and that year, builds one selectable row per unit, and in update mode marks the rows that
 * already have stored links, with their weights. Save runs from SaveCommand or from outside
 * through IPersistable. It rebuilds the link rows from the selection, validates, saves the
 * meteostation and a territory link, deletes the old link rows and saves the new ones. currentTer
 * carries the territory from LoadData to Save, and the updateData and changeIsDirty callbacks tell
 * the caller about saves and the dirty state.
 */
using Priravo.Calculation;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;

using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.Behaviors;
using Torsalin.UI.WPF.ModalMessageBox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls
{
    public partial class MeteostationDictionaryCardViewModel : ViewModelBase, IPersistable
    {
        /// <summary>
        /// Backing field for IsDirty, which editedObject_PropertyChanged sets to true whenever the
        /// loaded Meteostation raises PropertyChanged.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Caller callback from the constructor; it may be null. Save invokes it with the
        /// meteostation right after that object is saved and before any link rows are written.
        /// </summary>
        private Action<Meteostation> updateData;

        /// <summary>
        /// Territory that LoadData matched by subject code and year. It is null when nothing
        /// matched, and then all three row lists stay empty and Save writes no territory link.
        /// </summary>
        private Ter currentTer;

        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                isDirty = value;
                // Raises the notification on every set, even when the value is unchanged, unlike
                // IsEdited and ErrorText.
                RaisePropertyChanged("IsDirty");
            }
        }

        /// <summary>
        /// Returns true only when every write succeeded. Exceptions thrown inside the main block
        /// are caught and reported through ErrorText or a message box, and the method then returns
        /// false instead of rethrowing.
        /// </summary>
        public bool Save()
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();

                // The three link lists are replaced on every save, which drops the stored links
                // LoadData put there. After the loops below they hold only the new candidate rows
                // to insert.
                MeteostationAloList = new List<MeteostationALO>();
                MeteostationLeshozList = new List<MeteostationLeshoz>();
                MeteostationDistrictsList = new List<MeteostationDistrict>();

                var forDeletingMetAloList = new List<MeteostationALO>();
                var forDeletingMetLeshozList = new List<MeteostationLeshoz>();
                var forDeletingMetDistrictList = new List<MeteostationDistrict>();

                // Selected row: a new link with a fresh Guid and the row's current weight is
                // queued, and any stored link for the same station and ALO pair is queued for
                // deletion. Unselected row: only the stored link is queued for deletion. For
                // example, an unchanged link with weight 0.5 is deleted and saved again as a new
                // row with weight 0.5 and a new id.
                WeightedAloList.ForEach(x =>
                {
                    if(x.IsSelected)
                    {
                        MeteostationALO existingblo =
                        context.GetList<MeteostationALO>(t => t.Where(p => p.MeteostationId == Meteostation.MeteostationId && p.AloId == x.AloId)).FirstOrDefault();

                        MeteostationAloList.Add(new MeteostationALO()
                        {
                            MeteostationAloId = Guid.NewGuid(),
                            MeteostationId = Meteostation.MeteostationId,
                            AloId = x.AloId,
                            WeightCoefAlo = x.Weight
                        });

                        if (existingblo != null)
                        {
                            forDeletingMetAloList.Add(existingblo);
                        }
                    }
                    else
                    {
                        MeteostationALO metAlo =
                            context.GetList<MeteostationALO>(t => t.Where(p => p.MeteostationId == Meteostation.MeteostationId && p.AloId == x.AloId)).FirstOrDefault();

                        if (metAlo != null)
                        {
                            forDeletingMetAloList.Add(metAlo);
                        }
                    }
                });

                // Same replace-or-delete rule as for ALO rows, keyed by LeshozId, with the weight
                // going to WeightCoefLeshoz.
                WeightedLeshozList.ForEach(x =>
                {
                    if(x.IsSelected)
                    {
                        MeteostationLeshoz existingleshot = context.GetList<MeteostationLeshoz>(t => t.Where(p => p.MeteostationId == Meteostation.MeteostationId && p.LeshozId == x.LeshozId)).FirstOrDefault();

                        MeteostationLeshozList.Add(new MeteostationLeshoz()
                        {
                            MeteostationLeshozId = Guid.NewGuid(),
                            MeteostationId = Meteostation.MeteostationId,
                            LeshozId = x.LeshozId,
                            WeightCoefLeshoz = x.Weight
                        });

                        if (existingleshot != null)
                        {
                            forDeletingMetLeshozList.Add(existingleshot);
                        }
                    }
                    else
                    {
                        MeteostationLeshoz metLeshoz =
                            context.GetList<MeteostationLeshoz>(t => t.Where(p => p.MeteostationId == Meteostation.MeteostationId && p.LeshozId == x.LeshozId)).FirstOrDefault();

                        if (metLeshoz != null)
                        {
                            forDeletingMetLeshozList.Add(metLeshoz);
                        }                      
                    }
                });

                // Same rule again for districts, keyed by DistrictId, with the weight going to
                // WeightCoef.
                WeightedDistrictList.ForEach(x =>
                {
                    if(x.IsSelected)
                    {
                        MeteostationDistrict existingmeteostationDistrict = context.GetList<MeteostationDistrict>(t => t.Where(p => p.MeteostationId == Meteostation.MeteostationId && p.DistrictId == x.DistrictId)).FirstOrDefault();

                        MeteostationDistrictsList.Add(new MeteostationDistrict()
                        {
                            MeteostationDistrictId = Guid.NewGuid(),
                            MeteostationId = Meteostation.MeteostationId,
                            DistrictId = x.DistrictId,
                            WeightCoef = x.Weight
                        });

                        if (existingmeteostationDistrict != null)
                        {
                            forDeletingMetDistrictList.Add(existingmeteostationDistrict);
                        }
                    }
                    else
                    {
                        MeteostationDistrict metDistrict =
                            context.GetList<MeteostationDistrict>(t => t.Where(p => p.MeteostationId == Meteostation.MeteostationId && p.DistrictId == x.DistrictId)).FirstOrDefault();

                        if (metDistrict != null)
                        {
                            forDeletingMetDistrictList.Add(metDistrict);
                        }
                    }
                });
                               
                // Validation runs only after the lists were rebuilt. On failure they hold unsaved
                // candidates, and nothing has been written to the context yet.
                if (!ValidateSave())
                {
                    return false;
                }

                // The meteostation is saved before any link rows that carry its MeteostationId.
                context.SaveObject(Meteostation);

                // The caller is notified at this point, so it has already been told about the save
                // even if a later delete or save throws.
                if (updateData != null)
                {
                    updateData(Meteostation);
                }

                // currentTer comes from LoadData and is null when no territory matched the year.
                // In that case no territory link is written.
                if (currentTer != null)
                {
                    MeteostationTer metTer = new MeteostationTer()
                    {
                        MeteostationTerId = Guid.NewGuid(),
                        MeteostationId = Meteostation.MeteostationId,
                        TerId = currentTer.TerId
                    };

                    // A link is saved only when no territory link for this station and territory
                    // pair exists yet, so repeated saves add at most one row. The Guid built above
                    // is discarded when a link is found.
                    if(context.GetList<MeteostationTer>(t => t.Where(p => p.MeteostationId == metTer.MeteostationId && p.TerId == metTer.TerId)).FirstOrDefault() == null)
                    {
                        context.SaveObject(metTer);
                    }
                }

                // All queued deletions for the three kinds run before any of the replacement rows
                // are saved.
                foreach (MeteostationALO metAlo in forDeletingMetAloList)
                {
                    context.DeleteObject(metAlo);
                }

                foreach (MeteostationLeshoz metLeshoz in forDeletingMetLeshozList)
                {
                    context.DeleteObject(metLeshoz);
                }

                foreach (MeteostationDistrict metDistrict in forDeletingMetDistrictList)
                {
                    context.DeleteObject(metDistrict);
                }

                // These are the candidate rows built from the selected entries, each with a fresh
                // id.
                foreach (MeteostationALO metAlo in MeteostationAloList)
                {
                    context.SaveObject(metAlo);
                }

                foreach (MeteostationLeshoz metLeshoz in MeteostationLeshozList)
                {
                    context.SaveObject(metLeshoz);
                }

                foreach (MeteostationDistrict metDistrict in MeteostationDistrictsList)
                {
                    context.SaveObject(metDistrict);
                }

                

                MessageBox.Show(String.Format("Метеостанция '{0}' успешно сохранена.", Meteostation.Name), "Сохранение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (ClientContextException ex)
            {
                // Context validation errors become ErrorText with one "NativePropertyName:
                // message" line per error, the message lowercased and the lines joined by "\n". No
                // message box is shown in this case.
                if (ex.InnerException is ValidationListException)
                {
                    var validationExceptionList = ex.InnerException as ValidationListException;

                    ErrorText = String.Join(
                        "\n",
                        validationExceptionList.ErrorList.Select(x => String.Format("{0}: {1}", x.NativePropertyName, x.Message.ToLower())));
                }
                else
                {
                    MessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return false;
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
                return false;
            }

            // Reached only when the try block ran to its end, because every catch returns false.
            ErrorText = "";

            // Only the callback receives false here. The IsDirty property itself is left as it
            // was.
            if (changeIsDirty != null)
            {
                changeIsDirty(false);
            }
            return true;
        }

        public void Cancel()
        {
        }

        /// <summary>
        /// Assigned only through the write-only ChangeIsDirty setter. It is still null while the
        /// constructor runs, so LoadData's changeIsDirty(true) call does nothing on that path.
        /// </summary>
        private Action<bool> changeIsDirty;

        public Action<bool> ChangeIsDirty
        {
            set { changeIsDirty = value; }
        }

        /// <summary>
        /// Set by LoadData: the object fetched by id in Update mode, a new object otherwise. It is
        /// null when the Update lookup finds nothing.
        /// </summary>
        public Meteostation Meteostation { get; private set; }

        private int currYear;
        /// <summary>
        /// Year resolved by LoadData from the constructor argument or the system setting.
        /// </summary>
        public int CurrentYear
        {
            get
            {
                return currYear;
            }
            private set
            {
                currYear = value;
                RaisePropertyChanged("CurrentYear");
            }
        }

        private Visibility isAloExist = Visibility.Hidden;
        /// <summary>
        /// Becomes Visible when LoadData produced no ALO rows. It starts Hidden, and LoadData only
        /// ever sets it to Visible. The leshoz and district flags below follow the same rule.
        /// </summary>
        public Visibility IsAloExist
        {
            get
            {
                return isAloExist;
            }
            private set
            {
                isAloExist = value;
                RaisePropertyChanged("IsAloExist");
            }
        }

        private Visibility isLeshozExist = Visibility.Hidden;
        public Visibility IsLeshozExist
        {
            get
            {
                return isLeshozExist;
            }
            private set
            {
                isLeshozExist = value;
                RaisePropertyChanged("IsLeshozExist");
            }
        }

        private Visibility isDistrictExist = Visibility.Hidden;
        public Visibility IsDistrictExist
        {
            get
            {
                return isDistrictExist;
            }
            private set
            {
                isDistrictExist = value;
                RaisePropertyChanged("IsDistrictExist");
            }
        }

        private List<MeteostationCardLeshozVM> weightedLeshozList;
        /// <summary>
        /// The setter copies the given sequence into a new list, so a null value makes AddRange
        /// throw. The getter returns the live list, and rows added through it raise no
        /// notification.
        /// </summary>
        public List<MeteostationCardLeshozVM> WeightedLeshozList
        {
            get
            {
                return weightedLeshozList;
            }
            private set
            {
                weightedLeshozList = new List<MeteostationCardLeshozVM>();
                weightedLeshozList.AddRange(value);
                RaisePropertyChanged("WeightedLeshozList");
            }
        }

        private List<MeteostationCardDistrictVM> weightedDistrictList;
        /// <summary>
        /// Same copying setter as the ALO and leshoz lists, but it can also be set from outside the
        /// class.
        /// </summary>
        public List<MeteostationCardDistrictVM> WeightedDistrictList
        {
            get
            {
                return weightedDistrictList;
            }
            set
            {
                weightedDistrictList = new List<MeteostationCardDistrictVM>();
                weightedDistrictList.AddRange(value);
                RaisePropertyChanged("WeightedDistrictList");
            }
        }

        private List<MeteostationCardAloVM> weightedAloList;
        public List<MeteostationCardAloVM> WeightedAloList
        {
            get
            {
                return weightedAloList;
            }
            private set
            {
                weightedAloList = new List<MeteostationCardAloVM>();
                weightedAloList.AddRange(value);
                RaisePropertyChanged("WeightedAloList");
            }
        }

        private List<MeteostationALO> meteostationAloList;
        /// <summary>
        /// In update mode it holds the stored links found by LoadData. Save replaces it with the
        /// new candidate links.
        /// </summary>
        public List<MeteostationALO> MeteostationAloList
        {
            get
            {
                return meteostationAloList;
            }
            private set
            {
                meteostationAloList = new List<MeteostationALO>();
                meteostationAloList.AddRange(value);
                RaisePropertyChanged("MeteostationAloList");
            }
        }

        private List<MeteostationLeshoz> meteostationLeshozList;
        public List<MeteostationLeshoz> MeteostationLeshozList
        {
            get
            {
                return meteostationLeshozList;
            }
            private set
            {
                meteostationLeshozList = new List<MeteostationLeshoz>();
                meteostationLeshozList.AddRange(value);
                RaisePropertyChanged("MeteostationLeshozList");
            }
        }

        private List<MeteostationDistrict> meteostationDistrictsList;
        public List<MeteostationDistrict> MeteostationDistrictsList
        {
            get
            {
                return meteostationDistrictsList;
            }
            set
            {
                meteostationDistrictsList = new List<MeteostationDistrict>();
                meteostationDistrictsList.AddRange(value);
                RaisePropertyChanged("MeteostationDistrictsList");
            }
        }

        public string Title { get; private set; }

        public FormatsDegree CoordinateFormat { get; private set; }

        private bool isEdited;
        /// <summary>
        /// Raises a notification only when the value actually changes. LoadData sets it to true in
        /// every mode.
        /// </summary>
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
        /// <summary>
        /// Filled by ValidateSave and by Save's validation catch. An empty string means there is no
        /// error to show.
        /// </summary>
        public string ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                if (errorText != value)
                {
                    errorText = value;
                    RaisePropertyChanged("ErrorText");
                }
            }
        }

        private ICommand saveCommand;
        /// <summary>
        /// Created once on first access. The command discards Save's bool, so the user gets
        /// feedback only through ErrorText and message boxes.
        /// </summary>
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

        #region Конструктор

        /// <summary>
        /// Создание карточки.
        /// </summary>
        /// <param name="mode">Режим открытия карточки: просмотр или редактирование/создание</param>
        /// <param name="meteostation">Метеостанция</param>
        public MeteostationDictionaryCardViewModel(Meteostation meteostation, Action<Meteostation> updateData, CoordinatesFormatEnum coordinateFormat, CardEditMode mode, int selectedYear)
        {
            // In design mode nothing is loaded, so the callback, the format, the lists and
            // Meteostation all keep their default values.
            if (IsInDesignMode)
                return;

            //Инкапсулируем метод вызова для обновления данных в родительской модели            
            this.updateData = updateData;
            CoordinateFormat = GetFormatsDegreeFromCoordinatesFormat(coordinateFormat);
            LoadData(meteostation, mode, selectedYear);
        }

        #endregion

        #region Реакции на события

        /// <summary>
        /// Only Meteostation is subscribed to this handler, so changes to weights or selection in
        /// the rows do not set IsDirty.
        /// </summary>
        private void editedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsDirty = true;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Four specific coordinate formats are folded into minutes (DM) and seconds (DMS), and every
        /// other value, including an undefined one, falls back to degrees (D). For example,
        /// DD_MM_MMMM maps to DM and DDDD_MM_SS_SS maps to DMS.
        /// </summary>
        private FormatsDegree GetFormatsDegreeFromCoordinatesFormat(CoordinatesFormatEnum coordinatesFormat)
        {
            // Formats map onto this version's FormatsDegree by precision; any other value stays
            // in degrees.
            FormatsDegree result = FormatsDegree.D;
            switch (coordinatesFormat)
            {
                case CoordinatesFormatEnum.DD_MM_MMMM:
                case CoordinatesFormatEnum.DDDD_MM_MMMM:
                    result = FormatsDegree.DM;
                    break;
                case CoordinatesFormatEnum.DD_MM_SS_SS:
                case CoordinatesFormatEnum.DDDD_MM_SS_SS:
                    result = FormatsDegree.DMS;
                    break;
                default:
                    result = FormatsDegree.D;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Загрузка данных в карточку
        /// </summary>
        /// <param name="mode">Режим выполнения карточки</param>
        /// <param name="meteostation">Метеостанция</param>
        private void LoadData(Meteostation meteostation, CardEditMode mode, int selectedYear)
        {
            try
            {
                // Detaches the handler from a previously loaded object before Meteostation is
                // replaced, so that object stops marking the card dirty. On the constructor call
                // Meteostation is still null.
                if (Meteostation != null)
                {
                    (Meteostation as INotifyPropertyChanged).PropertyChanged -= editedObject_PropertyChanged;
                }
                if (MeteostationAloList != null)
                {
                    (MeteostationAloList as INotifyPropertyChanged).PropertyChanged -= editedObject_PropertyChanged;
                }
                if (changeIsDirty != null)
                {
                    changeIsDirty(true);
                }

                IPriravoAssociation assoc = RC.GetUnsafe<IPriravoAssociation>();
                string territoryCode = assoc.SubjectCode;

                CoordinateFormatAdjustmentModel systemAdjustmentModel = new CoordinateFormatAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(systemAdjustmentModel);
                // A selectedYear of 0 means the system current year from the adjustment settings.
                // Any other value, including a negative one, is used as given.
                int currentYear = selectedYear == 0 ? systemAdjustmentModel.SystemCurrentYear : selectedYear;
                CurrentYear = currentYear;

                IClientContext context = RC.GetContext<YasenOldEntities>();

                // Takes the first territory whose ter1 equals the subject code and whose Year
                // equals the resolved year. When none matches, the three source lists below are
                // null.
                currentTer = context.GetList<Ter>(t => t.Where(p => p.ter1 == territoryCode && p.Year == currentYear)).FirstOrDefault();
                List<ALO> aloList = currentTer == null ? null : context.PreQuery<ALO>().GetListExt<ALO>(q => q.Where(a => a.TerId == currentTer.TerId), -1).ToList();
                List<Leshoz> leshozList = currentTer == null ? null : context.PreQuery<Leshoz>().GetListExt<Leshoz>(q => q.Where(a => a.TerId == currentTer.TerId && a.cod_lesvo == "00"), -1).ToList();
                // Districts are matched by the territory code ter1, while ALO and leshoz rows are
                // matched by TerId.
                List<RNK> districtList = currentTer == null ? null : context.PreQuery<RNK>().GetListExt<RNK>(gle => gle.Where(w => w.TerCode == currentTer.ter1), -1).ToList();

                // All six lists are reset here. The rows built below start unselected with a null
                // weight.
                WeightedAloList = new List<MeteostationCardAloVM>();
                WeightedLeshozList = new List<MeteostationCardLeshozVM>();
                WeightedDistrictList = new List<MeteostationCardDistrictVM>();
                MeteostationAloList = new List<MeteostationALO>();
                MeteostationLeshozList = new List<MeteostationLeshoz>();
                MeteostationDistrictsList = new List<MeteostationDistrict>();

                if (aloList != null)
                {
                    aloList.ForEach(x => WeightedAloList.Add(new MeteostationCardAloVM(x.alo_sokr, x.AloId, null)));
                }
                if (leshozList != null)
                {
                    leshozList.ForEach(x => WeightedLeshozList.Add(new MeteostationCardLeshozVM(x.name_lesh, x.LeshozId, null)));
                }
                if (districtList != null)
                {
                    districtList.ForEach(x => WeightedDistrictList.Add(new MeteostationCardDistrictVM(x.rn_name, x.RnkId, null)));
                }

                // An empty list makes the matching visibility flag Visible, whether there was no
                // territory or the territory has no rows.
                if (WeightedAloList.Count == 0)
                {
                    IsAloExist = Visibility.Visible;
                }

                if (WeightedLeshozList.Count == 0)
                {
                    IsLeshozExist = Visibility.Visible;
                }

                if (WeightedDistrictList.Count == 0)
                {
                    IsDistrictExist = Visibility.Visible;
                }

                // Set to true in both modes. Only Title differs between them.
                IsEdited = true;
                Title = "Редактирование метеостанции";

                // Only CardEditMode.Update loads an existing station. Every other mode creates a
                // new one in the else branch.
                if (mode == CardEditMode.Update)
                {
                    // This UIException is caught below and shown as a message box. The rows are
                    // already built, and Meteostation keeps its earlier value, which is null on
                    // the constructor path.
                    if (meteostation == null)
                        throw new UIException("Передан нулевой объект");

                    // The station is reloaded from the context by id, so the card edits the
                    // fetched object. The passed instance only supplies the id.
                    Meteostation = context.GetList<Meteostation>(x => x.Where(q => q.MeteostationId == meteostation.MeteostationId)).FirstOrDefault();

                    if (Meteostation != null)
                        Title = String.Format("Метеостанция: '{0}'", Meteostation.Name);

                    // Runs one query per row. A matching stored link marks the row selected,
                    // copies its weight into the row and records the link in MeteostationAloList.
                    // Rows without a link stay unselected with a null weight.
                    WeightedAloList.ForEach(x =>
                    {
                        var existingblo =
                        context.GetList<MeteostationALO>(t => t.Where(p => p.MeteostationId == Meteostation.MeteostationId && p.AloId == x.AloId)).FirstOrDefault();

                        if (existingblo != null)
                        {
                            x.Weight = existingblo.WeightCoefAlo;
                            x.IsSelected = true;
                            MeteostationAloList.Add(existingblo);
                        }
                    });

                    WeightedLeshozList.ForEach(x =>
                    {
                        var existingleshot = context.GetList<MeteostationLeshoz>(t => t.Where(p => p.MeteostationId == Meteostation.MeteostationId && p.LeshozId == x.LeshozId)).FirstOrDefault();

                        if (existingleshot != null)
                        {
                            x.Weight = existingleshot.WeightCoefLeshoz;
                            x.IsSelected = true;
                            MeteostationLeshozList.Add(existingleshot);
                        }
                    });

                    WeightedDistrictList.ForEach(x =>
                    {
                        var existingmeteostationDistrict = context.GetList<MeteostationDistrict>(t => t.Where(p => p.MeteostationId == Meteostation.MeteostationId && p.DistrictId == x.DistrictId)).FirstOrDefault();

                        if (existingmeteostationDistrict != null)
                        {
                            x.Weight = existingmeteostationDistrict.WeightCoef;
                            x.IsSelected = true;
                            MeteostationDistrictsList.Add(existingmeteostationDistrict);
                        }
                    });
                }
                else
                {
                    Title = "Новая метеостанция";

                    // Code starts at 0, so ValidateSave rejects the new station until Code is at
                    // least 10000.
                    Meteostation = context.New<Meteostation>();
                    Meteostation.Code = 0;
                    Meteostation.IsActive = true;
                }

                // The sorted copies go through the setters, which raise notifications. The rows
                // added earlier through the getters raised none, so listeners see the filled lists
                // only from this point.
                WeightedAloList = WeightedAloList.OrderBy(x => x.ShortName).ToList();
                WeightedLeshozList = WeightedLeshozList.OrderBy(x => x.ShortName).ToList();
                WeightedDistrictList = WeightedDistrictList.OrderBy(ob => ob.Name).ToList();

                // Subscribes after loading, so the loading steps above do not mark the card dirty.
                if (Meteostation != null)
                {
                    (Meteostation as INotifyPropertyChanged).PropertyChanged += editedObject_PropertyChanged;
                }
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }     

        /// <summary>
        /// Проверка заполнения обязательных полей.
        /// </summary>
        private bool ValidateSave()
        {
            // ErrorText is cleared first. The checks run in order, and only the first failing
            // check sets its message.
            ErrorText = "";

            // Only a lower bound is checked: 9999 fails, while 10000 and anything above pass.
            if(Meteostation.Code < 10000)
            {
                ErrorText = "Код метеостанции должен содержать 5 цифр";
                return false;
            }
            
            if (string.IsNullOrWhiteSpace(Meteostation.Name))
            {
                ErrorText = "Наименование метеостанции не может быть пустым";
                return false;
            }

            // Weights must lie in the inclusive range 0 to 1, and null weights are skipped. For
            // example, 0 and 1 pass, -0.1 and 1.5 fail. The leshoz and district checks below use
            // the same range.
            if (WeightedAloList.Any(alo => alo.Weight.HasValue && (alo.Weight.Value < 0 || alo.Weight.Value > 1)))
            {
                ErrorText = "Вес метеостанции в авиаотделении должен быть от 0 до 1";
                return false;
            }

            if (WeightedLeshozList.Any(les => les.Weight.HasValue && (les.Weight.Value < 0 || les.Weight.Value > 1)))
            {
                ErrorText = "Вес метеостанции в лесничестве должен быть от 0 до 1";
                return false;
            }

            if (WeightedDistrictList.Any(les => les.Weight.HasValue && (les.Weight.Value < 0 || les.Weight.Value > 1)))
            {
                ErrorText = "Вес метеостанции в районе должен быть от 0 до 1";
                return false;
            }           

            // A weight on an unselected row is rejected because Save would delete that link and
            // drop the weight. A selected row with no weight passes and is saved with a null
            // weight.
            if (WeightedAloList.Any(wa => wa.Weight.HasValue && !wa.IsSelected))
            {
                ErrorText = "Есть невыбранные строки с указанными весами в а/о";
                return false;
            }

            if (WeightedLeshozList.Any(wl => wl.Weight.HasValue && !wl.IsSelected))
            {
                ErrorText = "Есть невыбранные строки с указанными весами в лесн-вах";
                return false;
            }

            if (WeightedDistrictList.Any(wl => wl.Weight.HasValue && !wl.IsSelected))
            {
                ErrorText = "Есть невыбранные строки с указанными весами в районах";
                return false;
            }

            return true;
        }

        #endregion

        #region Команды

        private void SaveCommandExecuted()
        {
            Save();
        }        

        #endregion
    }
}
