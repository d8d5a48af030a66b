/*
 * Edits a single contract record on a card, loading it by id or creating a new one, and saving it
 * after checks. Initialize stores the refresh callback, loads the contract and the list of
 * contractors sorted by name, then binds the part to itself. Save runs SaveAll, which validates
 * through ValidateSave and blocks until the save finishes, and then notifies listeners. Edits to
 * the bound contract set IsDirty through Data_PropertyChanged, and a successful save clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Torsalin.Common.Querying;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;

using Data.Galretia.Model.Old;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.Part;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Interaction logic for DogovorMainPart.xaml
    /// </summary>
    public partial class DogovorMainPart : PersistablePart, IPrimaryPart
    {
        #region Fields

        /// <summary>
        /// Callback taken from the "updateData" entry of the Initialize arguments. Save calls it
        /// after every successful save, once PrimaryDataSaved has been raised; a null value is
        /// skipped.
        /// </summary>
        Action updateData;

        /// <summary>
        /// Set by LoadData and changed from Insert to Update after the first successful save.
        /// </summary>
        private CardEditMode editMode;

        #endregion //Fields

        #region Properties

        #region public

        public Dogovor Dogovor { get; private set; }
        public List<Podr> PodrList { get; private set; }

        private string errorMessage;
        /// <summary>
        /// Raises a change notification only when the text differs, so setting the same message
        /// twice notifies once.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    NotifyPropertyChanged("ErrorMessage");
                }
            }
        }

        private System.Windows.Visibility editorButtonsVisibility;
        public System.Windows.Visibility EditorButtonsVisibility
        {
            get { return editorButtonsVisibility; }
            private set
            {
                if (editorButtonsVisibility != value)
                {
                    editorButtonsVisibility = value;
                    NotifyPropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        private bool isReadOnly;
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            private set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    NotifyPropertyChanged("IsReadOnly");
                }
            }
        }
        
        /// <summary>
        /// Starts as true and is never changed by the code shown.
        /// </summary>
        private bool isEdited = true;
        public bool IsEdited
        {
            get { return isEdited; }
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    NotifyPropertyChanged("IsEdited");
                }
            }
        }

        #endregion //public

        #endregion //Properties

        #region Ctor

        public DogovorMainPart(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();
            // Focus can only move after the visual tree is loaded, so it is done in the Loaded
            // handler instead of the constructor.
            Loaded += DogovorMainPartLoaded;
        }

        #endregion //Ctor

        #region IPrimaryPart

        public event EventHandler PrimaryDataSaved;

        /// <summary>
        /// Returns the contract id as the key of the card, or null when no contract was loaded.
        /// </summary>
        public object GetPrimaryData()
        {
            return Dogovor != null
                ? (object)Dogovor.id
                : null;
        }

        /// <summary>
        /// Builds the card title from the trimmed contract number, or returns null with no
        /// contract.
        /// </summary>
        public string GetPrimaryTitle()
        {
            return Dogovor != null ? string.Format("Договор № {0}", Dogovor.cNum.Trim()) : null;
        }

        /// <summary>
        /// Returns false, changing nothing, when validation fails; exceptions from SaveAll reach
        /// the caller.
        /// </summary>
        public override bool Save()
        {
            if (!SaveAll())
            {
                return false;
            }
            if(editMode == CardEditMode.Insert)
                editMode = CardEditMode.Update;
            // Listeners are notified before the refresh callback runs.
            if (PrimaryDataSaved != null)
                PrimaryDataSaved(this, EventArgs.Empty);
            if(updateData != null)
                updateData();
            return true;
        }

        private Dictionary<string, object> args;

        /// <summary>
        /// Failures other than UIException are logged and wrapped in a UIException with a
        /// card-level message; a UIException passes through unchanged.
        /// </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            try
            {
                this.args = args;
                // A missing "updateData" key throws here and ends up wrapped by the generic catch
                // below.
                updateData = (System.Action)args["updateData"];
                // A null id is passed on as null; in Insert mode the id is not used.
                LoadData(data != null ? data.ToString() : null, editMode);
                // The part binds to itself, so the view reads Dogovor, PodrList and ErrorMessage
                // from this instance.
                DataContext = this;
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("При инициализации карточки договора произошла ошибка.", ex);
            }
        }
        #endregion //IPrimaryPart

        #region Methods

        #region private

        private void DogovorMainPartLoaded(object sender, RoutedEventArgs e)
        {
            ctrNum.Focus();
        }        

        #region CustomValidate

        /// <summary>
        /// Errors are not rethrown; they are shown through ErrorMessage, so Dogovor and PodrList
        /// may stay null after a failure.
        /// </summary>
        private void LoadData(string dogovorId, CardEditMode editMode)
        {
            try
            {
                this.editMode = editMode;
                var context = RC.GetContext<YasenOldEntities>();
                // In Insert mode a new contract is created; otherwise the first contract with the
                // given id is fetched, or null when none matches.
                Dogovor = editMode == CardEditMode.Insert
                              ? context.New<Dogovor>() : context.GetList<Dogovor>(q => q.Where(x => x.id == dogovorId)).FirstOrDefault();

                // Contractors are sorted by name for display and for the duplicate message in
                // ValidateSave.
                PodrList = context.GetList<Podr>(x => x.OrderBy(q => q.cName)).ToList();
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);                
                ErrorMessage = "При получении данных возникла ошибка. Подробности для программиста а логе.";
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, leaving its text in ErrorMessage: the
        /// number, then the contractor, then duplicates for new records only.
        /// </summary>
        private bool ValidateSave(IClientContext context)
        {
            try
            {
                // Clears any earlier message so a passing check leaves no stale text.
                ErrorMessage = "";
                // A null number is treated as an empty number; otherwise the number is trimmed
                // before the emptiness check.
                if (String.IsNullOrEmpty((Dogovor.cNum ?? "").Trim()))
                {
                    ErrorMessage = "Не указан номер договора";
                    return false;
                }
                if (Dogovor.id_podr == null)
                {
                    ErrorMessage = "Не указан подрядчик";
                    return false;
                }
                // Only records not yet stored are checked for duplicates; updates to existing
                // records skip this query.
                if (Dogovor.ChangeTracker.State == ObjectState.Added)
                {
                    // Dates match by day, month and year, so two contracts on the same day clash
                    // even when their times differ; the number is compared as entered, without
                    // trimming.
                    var dogovor = context.GetList<Dogovor>(q => q.Where(x => x.cNum == Dogovor.cNum && x.dDate.Day == Dogovor.dDate.Day && x.dDate.Month == Dogovor.dDate.Month && x.dDate.Year == Dogovor.dDate.Year && x.id_podr == Dogovor.id_podr)).FirstOrDefault();
                    if (dogovor != null)
                    {
                        // The contractor name for the message is looked up in the list loaded by
                        // LoadData.
                        var cmb = PodrList.FirstOrDefault(q => q.id == dogovor.id_podr);
                        ErrorMessage = String.Format("Договор c полями: \"Номер договора\" = \"{0}\", \"Дата договора\" = \"{1}\" и \"Подрядчик\" = \"{2}\" уже существует.", Dogovor.cNum, Dogovor.dDate.ToString("dd.MM.yyyy"), cmb.cName.Trim());
                        return false;
                    }
                }
            }
            catch
            {
                throw;
            }
            return true;
        }        

        #endregion //CustomValidate

        #region SaveCancel
        
        /// <summary>
        /// Сохранение данных
        /// </summary>
        private bool SaveAll()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                // Without a context nothing can be stored, so the failure is reported as a
                // UIException.
                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }
                if (!ValidateSave(context))
                {
                    return false;
                }
                // The save is asynchronous; waiting on its handle blocks the calling thread until
                // it completes, and only then is SaveObjectEnd called to finish it.
                var id = context.SaveObjectBegin(Dogovor, null, null);
                id.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(id);
                // The stored contract counts as unchanged, so a later save updates it instead of
                // inserting it again.
                Dogovor.MarkAsUnchanged();
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            // Reached only after a successful save; a failed validation returns earlier and leaves
            // IsDirty as it was.
            IsDirty = false; 
            return true;
        }

        #endregion //SaveCancel

        #endregion //private

        #region public

        #region PropertyChanged

        /// <summary>
        /// Any property change on the contract marks the part as having unsaved edits.
        /// </summary>
        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsDirty = true;
        }

        #endregion //PropertyChanged

        /// <summary>
        /// Moves the Dogovor.PropertyChanged subscription from the old data context to the new one,
        /// so edits are tracked only on the bound contract. Only a DogovorMainPart context with a
        /// loaded contract is handled.
        /// </summary>
        private void PersistablePart_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is INotifyPropertyChanged)
            {
                var dogovorMainPart = e.OldValue as DogovorMainPart;
                if (dogovorMainPart != null)
                {
                    var p = dogovorMainPart.Dogovor;
                    if (p != null)
                        p.PropertyChanged -= Data_PropertyChanged;
                }
            }
            if (e.NewValue is INotifyPropertyChanged)
            {
                var dogovorMainPart = e.NewValue as DogovorMainPart;
                if (dogovorMainPart != null)
                {
                    var p = dogovorMainPart.Dogovor;
                    if (p != null)
                        p.PropertyChanged += Data_PropertyChanged;
                }
            }
        }

        #endregion //public 

        #endregion //Methods
    }
}
