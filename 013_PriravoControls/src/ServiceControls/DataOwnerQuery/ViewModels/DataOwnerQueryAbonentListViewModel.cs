/*
 * Grid view model that lists data-owner query abonent records from the YasenOldEntities context.
 * LoadData reads each abonent together with its query value, query and C_Abonent. It turns the
 * query's first property value into a display name through a Leshoz or ALO lookup, limited to the
 * current territory and year. Only rows whose name was found are kept. Add and Edit open the
 * "DataOwnerQueryAbonent" editor, Delete removes each selected row's abonent and value entities
 * and then reloads, and Notify reloads when the entity monitor reports changed cards. Failures are
 * logged and shown through ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Data;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.ServiceControls.DataOwnerQuery.ViewModels
{
    public class DataOwnerQueryAbonentListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<DataOwnerQueryAbonentCardViewModel>
    {
        private string _errorMessage;
        private List<DataOwnerQueryAbonentVM> dataOwnerQueryList;
        private readonly IClientContext context;
        private DataOwnerQueryAbonentVM selectedItem;
        /// <summary>
        /// The only supported combination: entity type "Fires" with property "cod_leshoz" or
        /// "alo_bzo". Any other entity type or property name makes LoadData throw.
        /// </summary>
        private const string strFires = "Fires";
        private const string strAloBzo = "alo_bzo";
        private const string strCodLeshoz = "cod_leshoz";
        /// <summary>
        /// Null when no IPriravoAssociation is registered; then the Leshoz and ALO lookups match
        /// nothing and every row is dropped.
        /// </summary>
        private string territoryCode;
        
        /// <summary>
        /// Taken from SystemCurrentYear of the adjustment settings in the constructor. Leshoz and
        /// ALO records are matched only when their Year equals it.
        /// </summary>
        private int currentYear;

        private IPriravoAssociation priravoAssoc;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // An equal message is not raised again, so repeating the same error text does not
                // notify the view a second time.
                if (_errorMessage == value)
                    return;
                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        public List<DataOwnerQueryAbonentVM> DataOwnerQueryList
        {
            get { return dataOwnerQueryList; }
            private set
            {
                // Compared by reference, so LoadData must assign a new list instance for the view
                // to be notified.
                if (dataOwnerQueryList == value)
                    return;
                dataOwnerQueryList = value;
                RaisePropertyChanged("DataOwnerQueryList");
            }
        }

        public DataOwnerQueryAbonentVM SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (selectedItem == value)
                    return;

                selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }
        protected override void RefreshInternal()
        {
            LoadData();
        }

        protected override void AddInternal()
        {
            try
            {
                // A null identifier asks the editor manager for a new, empty card.
                RC.GetUnsafe<IEditorManager>().OpenEditor("DataOwnerQueryAbonent", null);
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                ErrorMessage = "При открытии карточки произошла ошибка. Подробности для программиста в логе.";
            }
        }

        protected override void EditInternal()
        {
            try
            {
                // The selected row's id is opened in Preview mode. With no selection, reading
                // SelectedItem's id throws NullReferenceException, which the general catch turns
                // into the generic message.
                RC.GetUnsafe<IEditorManager>().OpenEditor("DataOwnerQueryAbonent", SelectedItem.DataOwnerQueryAbonentId, CardEditMode.Preview, null);
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                ErrorMessage = "При открытии карточки произошла ошибка. Подробности для программиста в логе.";
            }
        }

        protected override void DeleteInternal()
        {
            try
            {
                // Works on a copied list of the selected rows; selected items of any other type
                // are skipped.
                foreach (DataOwnerQueryAbonentVM row in SelectedItems.OfType<DataOwnerQueryAbonentVM>().ToList())
                {
                    // Each row is looked up by both of its ids. A missing entity sets the error
                    // text, but the loop still deletes the other entity and goes on to the next
                    // rows.
                    DataOwnerQueryAbonent doqa = context.GetList<DataOwnerQueryAbonent>(t => t.Where(w => w.DataOwnerQueryAbonentId == row.DataOwnerQueryAbonentId)).FirstOrDefault();
                    DataOwnerQueryValue doqv = context.GetList<DataOwnerQueryValue>(t => t.Where(w => w.DataOwnerQueryValueId == row.DataOwnerQueryValueId)).FirstOrDefault();
                    if (doqa != null)
                        context.DeleteObject(doqa);
                    else
                        ErrorMessage = "Ошибка при удалении.";

                    if (doqv != null)
                        context.DeleteObject(doqv);
                    else
                        ErrorMessage = "Ошибка при удалении.";
                }
                // Reloads once after all deletions, not once for each row.
                LoadData();

            }
            catch (UIException e)
            {
                ErrorMessage = e.UIMessage;
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                ErrorMessage = "Нераспознанная ошибка. Подробности для программиста в логе.";
            }
        }


        public void LoadData()
        {
            try
            {
                // The list is cleared in place rather than replaced, so the property setter does
                // not raise here; a new list instance is put in place through the setter at the
                // end, which notifies the view, so it sees a changed source.
                DataOwnerQueryList.Clear();

                {
                    // The Include paths load the value, query and abonent together, because every
                    // row below reads through DataOwnerQueryValue.DataOwnerQuery.
                    foreach (DataOwnerQueryAbonent doqa in context.GetList<DataOwnerQueryAbonent>(t => t.Include("DataOwnerQueryValue.DataOwnerQuery")
                        .Include("C_Abonent")))
                    {
                        DataOwnerQueryAbonentVM row = new DataOwnerQueryAbonentVM(doqa);

                        string entityType = doqa.DataOwnerQueryValue.DataOwnerQuery.EntityType;
                        // A single unsupported query ends the whole load in the catch block. Rows
                        // added before it stay in the cleared list, but the setter at the end is
                        // never reached.
                        if (entityType == strFires)
                        {
                            string propertyName = doqa.DataOwnerQueryValue.DataOwnerQuery.Property1Name;
                            // Blank or whitespace names become empty, so they fall to the default
                            // case and throw.
                            if (string.IsNullOrWhiteSpace(propertyName))
                                propertyName = string.Empty;
                            switch (propertyName)
                            {
                                //cod_leshoz
                                case strCodLeshoz:
                                    // Matches a Leshoz by territory, year and code equal to
                                    // Property1Value, plus cod_lesvo "00". It takes the first
                                    // name_lesh, or null if none match.
                                    row.Property1ValueName = context.GetList<Leshoz>(t => t.Include("Ter").Where(p => territoryCode == p.Ter.ter1 && currentYear == p.Year && p.cod_leshoz == doqa.DataOwnerQueryValue.Property1Value && p.cod_lesvo == "00")).Select(s => s.name_lesh).FirstOrDefault();
                                    break;

                                //alo_bzo
                                case strAloBzo:
                                    // Same territory and year filter, matched on alo_bzo without
                                    // the cod_lesvo condition; takes the short name alo_sokr.
                                    row.Property1ValueName = context.GetList<ALO>(t => t.Include("Ter").Where(p => p.Ter.ter1 == territoryCode && currentYear == p.Year && p.alo_bzo == doqa.DataOwnerQueryValue.Property1Value)).Select(s => s.alo_sokr).FirstOrDefault();
                                    break;
                                default:
                                    throw new TorsalinException("Неизвестное название свойства для установки ответственных.");
                            }
                        }
                        else
                            throw new TorsalinException("Неизвестный тип сущности для установки ответственных.");

                        // Rows whose lookup found nothing, or only a blank name, are left out of
                        // the grid.
                        if (!string.IsNullOrWhiteSpace(row.Property1ValueName))
                            DataOwnerQueryList.Add(row);
                    }
                }

                // Copying into a new instance changes the reference, so the setter raises
                // DataOwnerQueryList and the grid rebinds.
                DataOwnerQueryList = new List<DataOwnerQueryAbonentVM>(DataOwnerQueryList);

            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При загрузке данных произошла ошибка. Подробности для программиста в логе.";
            }
        }

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<DataOwnerQueryAbonentCardViewModel> entities)
        {
            // A null or empty collection is ignored; any event with at least one entity triggers a
            // full reload, whatever its kind.
            if (entities != null && entities.Count > 0)
            {
                LoadData();
            }
        }

        public DataOwnerQueryAbonentListViewModel() : base()
        {
            context = RC.GetContext<YasenOldEntities>();

            priravoAssoc = RC.Get<IPriravoAssociation>();
            if (priravoAssoc != null)
                territoryCode = priravoAssoc.SubjectCode;

            // The empty model is filled in place by the registered adjustment saver, and only the
            // current year is kept from it.
            CoordinateFormatAdjustmentModel adj = new CoordinateFormatAdjustmentModel();
            RC.GetUnsafe<IAdjustmentSaver>().Fill(adj);
            currentYear = adj.SystemCurrentYear;

            // Must exist before any LoadData call, because LoadData starts by clearing this list.
            DataOwnerQueryList = new List<DataOwnerQueryAbonentVM>();
            // Subscribing comes last, so Notify can only trigger LoadData once the context,
            // territory code, year and list are set.
            RC.Get<IEntityMonitor>().Subscribe(this);
        }
    }

}
