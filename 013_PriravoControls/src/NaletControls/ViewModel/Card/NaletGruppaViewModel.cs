/*
 * Edits one NaletGruppa record inside a parent NaletCardViewModel card. The constructor picks the
 * record from the parent's in-memory list by id, or loads it from the database if it is not there.
 * SaveInternal puts the edited model back into the parent's view-model list and entity collection.
 * It then refreshes the parent's snapshot list (naletGruppaList) and closes the card.
 * CancelInternal copies the snapshot's fields back onto the edited entity, which undoes unsaved
 * edits, and then collapses the card container.
 */
using Priravo.Client.ViewModel;
using Data.Galretia.Model.Old;

using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;

namespace Priravo.Controls.NaletControls.ViewModel.Card
{
    public class NaletGruppaViewModel : CardViewModelBase
    {
        /// <summary>
        /// Parent card that holds the live model list, the entity collection and the snapshot list
        /// used to revert edits.
        /// </summary>
        private readonly NaletCardViewModel naletCardViewModel;
        private readonly EntityMonitorEvent cardState = EntityMonitorEvent.EntityUpdated;

        public bool isEdited = false;

        public string InfoText { get; private set; } = "(редактирование)";

        public NaletGruppaModel NaletGruppaModel { get; private set; }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged;
        /// writing the public field isEdited directly raises nothing.
        /// </summary>
        public bool IsEdited
        {
            get
            {
                return isEdited;
            }
            set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                }
                RaisePropertyChanged(nameof(IsEdited));
            }
        }

        /// <summary>
        /// Only the id of naletGruppaVm.NaletGruppa is used to find the record; a null
        /// naletGruppaVm throws ArgumentNullException.
        /// </summary>
        public NaletGruppaViewModel(NaletCardViewModel naletCardViewModel, NaletGruppaModel naletGruppaVm)
        {
            IClientContext context = RC.GetContext<YasenOldEntities>();
            if (naletGruppaVm == null)
                throw new ArgumentNullException(nameof(naletGruppaVm));

            // The parent's in-memory entry comes first so that edits not yet written to the
            // database are kept; its entity is wrapped in a fresh NaletGruppaModel.
            var naletGruppa = naletCardViewModel.NaletVm.NaletGruppa.FirstOrDefault(x => x.NaletGruppa.id == naletGruppaVm.NaletGruppa.id);
            if (naletGruppa != null)
                NaletGruppaModel = new NaletGruppaModel(naletGruppa.NaletGruppa);
            else
            {
                // Falls back to a database query by id; if no row matches, a UIException with a
                // user-facing message stops construction.
                var _naletGruppa = context.GetList<NaletGruppa>(q => q.Where(x => x.id == naletGruppaVm.NaletGruppa.id)).FirstOrDefault();
                if (_naletGruppa == null)
                    throw new UIException("В базе данных отсутствует выделенная запись");

                NaletGruppaModel = new NaletGruppaModel(_naletGruppa);
            }

            this.naletCardViewModel = naletCardViewModel;
        }

        protected override void CancelInternal()
        {
            // The snapshot entry with the same id holds the last saved values; if there is none,
            // the entity is left as it is and only the card is hidden.
            var oldvalue = naletCardViewModel.naletGruppaList.FirstOrDefault(n => n.id == NaletGruppaModel.NaletGruppa.id);
            if (oldvalue != null)
            {
                NaletGruppaModel.NaletGruppa.id = oldvalue.id;
                NaletGruppaModel.NaletGruppa.id_nalet = oldvalue.id_nalet;
                NaletGruppaModel.NaletGruppa.id_naletlich = oldvalue.id_naletlich;
                NaletGruppaModel.NaletGruppa.id_naletwork = oldvalue.id_naletwork;
                NaletGruppaModel.NaletGruppa.n1 = oldvalue.n1;
                NaletGruppaModel.NaletGruppa.n2 = oldvalue.n2;
                NaletGruppaModel.NaletGruppa.n3 = oldvalue.n3;
                NaletGruppaModel.NaletGruppa.n4 = oldvalue.n4;
                NaletGruppaModel.NaletGruppa.n5 = oldvalue.n5;
                NaletGruppaModel.NaletGruppa.n6 = oldvalue.n6;
                NaletGruppaModel.NaletGruppa.nVoznag = oldvalue.nVoznag;
                NaletGruppaModel.NaletGruppa.dEdit = oldvalue.dEdit;
                NaletGruppaModel.NaletGruppa.ConsiderInReport = oldvalue.ConsiderInReport;
            }

            if (naletCardViewModel != null)
            {
                naletCardViewModel.CardContainerVisibility = Visibility.Collapsed;
            }
        }

        protected override void SaveInternal()
        {
            try
            {
                // IsEdited is only ever set to true here; an Unchanged or Detached state leaves
                // the flag as it was.
                if (NaletGruppaModel.NaletGruppa.ChangeTracker.State == ObjectState.Added
                    || NaletGruppaModel.NaletGruppa.ChangeTracker.State == ObjectState.Modified
                    || NaletGruppaModel.NaletGruppa.ChangeTracker.State == ObjectState.Deleted)
                {
                    IsEdited = true;
                }

                // The edit timestamp is set before the entity is copied into the parent
                // collections and the snapshot, so both carry the new value.
                NaletGruppaModel.NaletGruppa.dEdit = DateTime.Now;

                if (naletCardViewModel != null)
                {
                    if (cardState == EntityMonitorEvent.EntityAdded)
                    {
                        naletCardViewModel.NaletVm.NaletGruppa.Add(NaletGruppaModel);
                        naletCardViewModel.NaletVm.Nalet.NaletGruppa.Add(NaletGruppaModel.NaletGruppa);
                    }
                    else
                    {
                        // The old model is replaced in place. For example, with three entries and
                        // the match at index 1, it is removed and the edited model is inserted at
                        // 1. If no match is found, IndexOf gives -1 and the model is appended at
                        // Count.
                        var UpdateObject = naletCardViewModel.NaletVm.NaletGruppa.FirstOrDefault(x => x.NaletGruppa.id == NaletGruppaModel.NaletGruppa.id);
                        var index = naletCardViewModel.NaletVm.NaletGruppa.IndexOf(UpdateObject);
                        naletCardViewModel.NaletVm.NaletGruppa.Remove(UpdateObject);
                        naletCardViewModel.NaletVm.NaletGruppa.Insert(index < 0 ? naletCardViewModel.NaletVm.NaletGruppa.Count : index, NaletGruppaModel);

                        // In the entity collection the edited entity is re-added rather than
                        // inserted at the old position, so it ends up last there.
                        var UpdateObjectEntity = naletCardViewModel.NaletVm.Nalet.NaletGruppa.FirstOrDefault(x => x.id == NaletGruppaModel.NaletGruppa.id);
                        naletCardViewModel.NaletVm.Nalet.NaletGruppa.Remove(UpdateObjectEntity);
                        naletCardViewModel.NaletVm.Nalet.NaletGruppa.Add(NaletGruppaModel.NaletGruppa);
                    }
                }

                // This must run before CancelInternal. Otherwise the cancel step would copy the
                // old snapshot values back and undo the save.
                UpdateFirstStateCollection();

                // Reusing the cancel path closes the card; the copy-back is harmless because the
                // snapshot now equals the entity. The call is queued on the dispatcher, not run at
                // once.
                Application.Current.Dispatcher.BeginInvoke(new Action(CancelInternal));
            }
            catch (UIException exc)
            {
                SetError(exc.UIMessage);
            }
            catch (Exception exc)
            {
                RC.Get<ILog>().Error(exc, true);
                SetError("Нераспознанная ошибка при работе с сервером.");
            }
        }

        /// <summary>
        /// Mirrors the field list in CancelInternal; any field added to one must be added to the
        /// other, or saves and reverts will drift apart.
        /// </summary>
        private void UpdateFirstStateCollection()
        {
            var findOrCreatedNaletGruppa = naletCardViewModel.naletGruppaList.FirstOrDefault(n => n.id == NaletGruppaModel.NaletGruppa.id);

            if (findOrCreatedNaletGruppa == null)
            {
                // A record with no snapshot yet gets a new entry, so a later cancel can restore
                // it.
                findOrCreatedNaletGruppa = new NaletGruppa();
                naletCardViewModel.naletGruppaList.Add(findOrCreatedNaletGruppa);
            }

            findOrCreatedNaletGruppa.id = NaletGruppaModel.NaletGruppa.id;
            findOrCreatedNaletGruppa.id_nalet = NaletGruppaModel.NaletGruppa.id_nalet;
            findOrCreatedNaletGruppa.id_naletlich = NaletGruppaModel.NaletGruppa.id_naletlich;
            findOrCreatedNaletGruppa.id_naletwork = NaletGruppaModel.NaletGruppa.id_naletwork;
            findOrCreatedNaletGruppa.n1 = NaletGruppaModel.NaletGruppa.n1;
            findOrCreatedNaletGruppa.n2 = NaletGruppaModel.NaletGruppa.n2;
            findOrCreatedNaletGruppa.n3 = NaletGruppaModel.NaletGruppa.n3;
            findOrCreatedNaletGruppa.n4 = NaletGruppaModel.NaletGruppa.n4;
            findOrCreatedNaletGruppa.n5 = NaletGruppaModel.NaletGruppa.n5;
            findOrCreatedNaletGruppa.n6 = NaletGruppaModel.NaletGruppa.n6;
            findOrCreatedNaletGruppa.nVoznag = NaletGruppaModel.NaletGruppa.nVoznag;
            findOrCreatedNaletGruppa.dEdit = NaletGruppaModel.NaletGruppa.dEdit;
            findOrCreatedNaletGruppa.ConsiderInReport = NaletGruppaModel.NaletGruppa.ConsiderInReport;
        }

        /// <summary>
        /// ErrorText is assigned through the application dispatcher as a queued call, so the
        /// message appears after the current work finishes.
        /// </summary>
        private void SetError(string text)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => ErrorText = text));
        }
    }
}
