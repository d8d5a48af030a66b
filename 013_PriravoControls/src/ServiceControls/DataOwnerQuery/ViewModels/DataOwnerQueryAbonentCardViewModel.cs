/*
 * A view model for a card that edits one responsible abonent for a data query. Each link ties an
 * abonent to a query value, and that value belongs to a query defined by an entity type and a
 * property name. Construction loads the abonent list and an empty record. LoadData(id, editMode,
 * …) can then replace it with a stored record, turning the stored code into a display name and
 * filling the name list. Save checks the input, then writes the query, the value and the abonent
 * link in that order, each step taking the key the step before it produced.
 */
using Priravo.Client.Linking;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Linking.Model.Old;
using Data.Galretia.Model.Old;


using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;



using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Priravo.Controls.ServiceControls.DataOwnerQuery.ViewModels
{
    /// <summary>
    /// Модель представления карточки абонента пож опасности для в БД Сервиса запросов данных от ответственных 
    /// </summary>
    public class DataOwnerQueryAbonentCardViewModel : CardViewModelBase
    {
        #region Fields
        /// <summary>
        /// Stored entity type for fire records; only this type has property handling in load and
        /// save.
        /// </summary>
        const string strFires = "Fires";
        /// <summary>
        /// Property name whose value is an ALO code (alo_bzo), shown to the user as alo_sokr.
        /// </summary>
        const string strAloBzo = "alo_bzo";
        /// <summary>
        /// Property name whose value is a Leshoz code (cod_leshoz), shown as name_lesh and limited
        /// to rows with cod_lesvo "00".
        /// </summary>
        const string strCodLeshoz = "cod_leshoz";

		/// <summary>
		/// Можно ли менять комбобоксы
		/// </summary>
		private bool canChangeSelection;
       
        /// <summary>
        /// True when the card has changes not yet saved; set by combobox commands and cleared after
        /// a load or a successful save.
        /// </summary>
        private bool isDirty;
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                if (isDirty == value) return;
                isDirty = value;
                RaisePropertyChanged("IsDirty");
            }
        }
        #endregion // Fields

        /// <summary>
        /// Order matters: context, territoryCode and currentYear must be set before LoadData,
        /// because its queries filter by them.
        /// </summary>
        public DataOwnerQueryAbonentCardViewModel()
        {
            context = Torsalin.ReferenceCollector.RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>();

            entityTypes = new List<string>() {
                "Пожары"
            };

            propertyNames = new List<string>() {
                "Лесничество",
                "Авиаотделение"
            };

            // If no association is registered, territoryCode stays null and the territory filters
            // then match no rows.
            priravoAssoc = Torsalin.ReferenceCollector.RC.Get<Priravo.Common.Interfaces.IPriravoAssociation>();
            if (priravoAssoc != null)
                territoryCode = priravoAssoc.SubjectCode;

            var cfam = new CoordinateFormatAdjustmentModel();
            // Fills the adjustment model from saved settings; only its SystemCurrentYear is used
            // here, as the year filter for ALO and Leshoz lists.
            Torsalin.ReferenceCollector.RC.GetUnsafe<Torsalin.Interfaces.Environment.IAdjustmentSaver>().Fill(cfam);
            currentYear = cfam.SystemCurrentYear;
                                 
            GetAbonents();
            // Builds the empty record, which sets IsDirty to true; the next line resets it so a
            // fresh card does not count as changed.
            LoadData();
            IsDirty = false;
            // Enabled last, so the selection command cannot reload data before construction ends.
            canChangeSelection = true;
        }
       
        #region Properties
        /// <summary>
        /// The record shown and edited on the card; Save reads every input from it and writes keys
        /// back into it.
        /// </summary>
        private Priravo.Client.ViewModel.DataOwnerQueryAbonentVM doqa;
        public Priravo.Client.ViewModel.DataOwnerQueryAbonentVM Doqa
        {
            get
            {
                return doqa;
            }
            set
            {
                if (doqa == value) return;
                doqa = value;
                RaisePropertyChanged("Doqa");
            }
        }

        private List<string> entityTypes;
        /// <summary>
        /// Служебный список, содержащих варианты каналов
        /// </summary>
        public List<string> EntityTypes
        {
            get
            {
                return entityTypes;
            }
        }

        private List<string> propertyNames;
        /// <summary>
        /// Служебный список, содержащих варианты полей-каналов
        /// </summary>
        public List<string> PropertyNames
        {
            get
            {
                return propertyNames;
            }
        }

        /// <summary>
        /// Abonents the current login may choose from, filled by GetAbonents; stays null if that
        /// load fails.
        /// </summary>
        private List<Data.Galretia.Model.Old.C_Abonent> abonents;
        /// <summary>
        /// Список, содержащих варианты абонентов для входящего потока
        /// </summary>
        public List<Data.Galretia.Model.Old.C_Abonent> Abonents
        {
            get
            {
                return abonents;
            }
            set
            {
                if (abonents == value) return;
                abonents = value;
                RaisePropertyChanged("Abonents");
            }
        }

        /// <summary>
        /// Display names for the second combobox; Save maps the chosen name back to a code.
        /// </summary>
        private List<string> properties;
        /// <summary>
        /// Список, содержащих варианты полей-каналов
        /// </summary>
        public List<string> Properties
        {
            get
            {
                return properties;
            }
            set
            {
                // Unlike the other setters there is no equality check, so each assignment notifies
                // the binding.
                properties = value;
                RaisePropertyChanged("Properties");
            }
        }

		private string territoryCode;

		private int currentYear;

		private IClientContext context;

		private IPriravoAssociation priravoAssoc;
		#endregion // Properties              

		#region Methods
		/// <summary>
		/// Key of the record opened for editing; set by LoadData(id, …).
		/// </summary>
		private Guid? dataOwnerQueryAbonentId;
		/// <summary>
		/// Chooses between creating new rows and updating the loaded ones; Save switches it to
		/// Update after success.
		/// </summary>
		private CardEditMode cardEditMode;

		/// <summary>
		/// Загрузка данных
		/// </summary>
		/// <param name="id">идентификатор ответственного для показа в карточке</param>
		/// <param name="editMode">режим работы карточки</param>
		/// <param name="args">аргументы для показа</param>
		public void LoadData(Guid? id, CardEditMode editMode, Dictionary<string, object> args = null)
		{
			dataOwnerQueryAbonentId = id;
			cardEditMode = editMode;
			try
			{
				// Any mode other than Update, or a missing id, opens an empty record, even if an
				// id was passed.
				if (!dataOwnerQueryAbonentId.HasValue || cardEditMode != CardEditMode.Update)
				{// Создание нового ответственного
					Title = "Новый ответственный";
					LoadData();
				}
				else if (cardEditMode == CardEditMode.Update)
				{// Открытие на редактирование 
					// Includes the value, its query and the abonent so the wrapper can read them;
					// First throws if the id is missing, and the general catch below reports that.
					Doqa = new DataOwnerQueryAbonentVM(context.GetList<Data.Galretia.Model.Old.DataOwnerQueryAbonent>(t => t
						.Include("DataOwnerQueryValue.DataOwnerQuery")
						.Include("C_Abonent"))
						.First(p => p.DataOwnerQueryAbonentId == dataOwnerQueryAbonentId.Value));

					if(Doqa.EntityType == strFires)
					{
						if (Doqa.Property1Name == strAloBzo)
						{
							// Code to name: for example a stored alo_bzo value is looked up and
							// its alo_sokr becomes Property1ValueName. This lookup has no year or
							// territory filter.
							var alo = context.GetList<Data.Galretia.Model.Old.ALO>(t => t
										.Where(p => p.alo_bzo == Doqa.Property1Value))
										.FirstOrDefault();
							if(alo != null)
								Doqa.Property1ValueName = alo.alo_sokr;

							// Loads the names of the current year and territory so the stored name
							// can be shown as a choice.
							Properties = context.GetList<Data.Galretia.Model.Old.ALO>(t => t
									.Where(p => p.Year == currentYear && p.Ter.ter1 == territoryCode))
								.Select(s => s.alo_sokr)
								.OrderBy(t => t)
								.ToList();
						}
						else if (Doqa.Property1Name == strCodLeshoz)
						{
							// The same code-to-name step for Leshoz; only rows with cod_lesvo "00"
							// are used.
							var leshoz = context.GetList<Data.Galretia.Model.Old.Leshoz>(t => t
										.Where(p => p.cod_leshoz == Doqa.Property1Value && p.cod_lesvo == "00"))
										.FirstOrDefault();
							if (leshoz != null)
								Doqa.Property1ValueName = leshoz.name_lesh;

							Properties = context.GetList<Data.Galretia.Model.Old.Leshoz>(t => t
									.Where(p => p.Year == currentYear && p.Ter.ter1 == territoryCode && p.cod_lesvo == "00"))
								.Select(s => s.name_lesh)
								.OrderBy(t => t)
								.ToList();
						}
					}

					Title = $"Ответственный: {Doqa.Property1ValueName.Trim()}";							
					RaisePropertyChanged("Doqa");
				}
				// The empty-record branch calls LoadData(), which sets IsDirty; this resets it
				// after either branch.
				IsDirty = false;
			}
			catch (Torsalin.Exceptions.UIException uiEx)
			{
				Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(uiEx, true);
				ErrorText = uiEx.UIMessage;
			}
			catch (Exception ex)
			{
				Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
				ErrorText = "При загрузке данных произошла ошибка.";
			}
		}

		public bool Save()
		{
			try
			{
				// ValidateSave sets ErrorText itself, so a false result needs no message here.
				if (!ValidateSave())
					return false;

				// Сохранение запроса (Имя запроса, Канал-сущность, Поле-канала)
				var doq = context.GetList<Data.Galretia.Model.Old.DataOwnerQuery>(t => t)
					.FirstOrDefault(p => p.EntityType == Doqa.EntityType && p.Property1Name == Doqa.Property1Name);
				// A query is shared by all values with the same entity type and property name; it
				// is created only the first time that pair is saved.
				if (doq == null)
				{// Новый
					doq = context.New<Data.Galretia.Model.Old.DataOwnerQuery>();
					doq.EntityType = Doqa.EntityType;
					doq.Property1Name = Doqa.Property1Name;
					context.SaveObject(doq);
				}
				// Copied into the record so the value row below points at this query, which may
				// change if the user changed the property name.
				Doqa.DataOwnerQueryId = doq.DataOwnerQueryId;

				// Сохранение заполненного запроса (Значение 1, Значение 2, Значение 3)
				Data.Galretia.Model.Old.DataOwnerQueryValue doqv = null;
				if (cardEditMode == CardEditMode.Update)
				{// Редактирование
					doqv = context.GetList<Data.Galretia.Model.Old.DataOwnerQueryValue>(t => t)
						.FirstOrDefault(p => p.DataOwnerQueryValueId == Doqa.DataOwnerQueryValueId);
					if (doqv == null)
						throw new UIException("Ошибка при сохранении объекта.");

					// Marks the loaded row as modified, so SaveObject writes it as an update
					// rather than an insert.
					doqv.ChangeTracker.ChangeTrackingEnabled = true;
					doqv.ChangeTracker.State = Data.Galretia.Model.Old.ObjectState.Modified;
				}
				else
				{// Новый запрос
					doqv = context.New<Data.Galretia.Model.Old.DataOwnerQueryValue>();
				}
				Doqa.DataOwnerQueryValueId = doqv.DataOwnerQueryValueId;
				doqv.DataOwnerQueryId = Doqa.DataOwnerQueryId;

				// Name to code: for example picking name_lesh "X" with cod_leshoz finds the Leshoz
				// row with that name, the current year, territory and cod_lesvo "00", and stores
				// its cod_leshoz in both the row and the record.
				if (Doqa.EntityType == strFires && Doqa.Property1Name == strAloBzo)
				{
					var alo = context.GetList<Data.Galretia.Model.Old.ALO>(t => t.Include("Ter").Where(p => p.alo_sokr == Doqa.Property1ValueName && p.Year == currentYear && p.Ter.ter1 == territoryCode))
						.FirstOrDefault();
					if (alo == null)
						throw new UIException("Ошибка при сохранении объекта.");
					  
					doqv.Property1Value = alo.alo_bzo;
					Doqa.Property1Value = alo.alo_bzo;
				}
				else if (Doqa.EntityType == strFires && Doqa.Property1Name == strCodLeshoz)
				{
					var leshoz = context.GetList<Data.Galretia.Model.Old.Leshoz>(t => t.Include("Ter").Where(p => p.name_lesh == Doqa.Property1ValueName && p.Year == currentYear && p.cod_lesvo == "00" && p.Ter.ter1 == territoryCode))
						.FirstOrDefault();
					if (leshoz == null)
						throw new UIException("Ошибка при сохранении объекта.");

					doqv.Property1Value = leshoz.cod_leshoz;
					Doqa.Property1Value = leshoz.cod_leshoz; 
				}
				else
				{
					// Any other type/property pair cannot be resolved to a code, so the save is
					// stopped before anything is written for the value.
					throw new UIException("Ошибка при сохранении объекта.");
				}

				// The value is saved before the link, because a new link takes its
				// DataOwnerQueryValueId.
				context.SaveObject(doqv);

				// Сохранение ответственного (Конкрентный Абонент для данного запроса)
				Data.Galretia.Model.Old.DataOwnerQueryAbonent doqa = null;
				if (cardEditMode == CardEditMode.Update)
				{// Редактирование
					doqa = context.GetList<Data.Galretia.Model.Old.DataOwnerQueryAbonent>(t => t)
						.FirstOrDefault(p => p.DataOwnerQueryAbonentId == Doqa.DataOwnerQueryAbonentId);
					if (doqa == null)
						throw new UIException("Ошибка при сохранении объекта.");

					doqa.ChangeTracker.ChangeTrackingEnabled = true;
					doqa.ChangeTracker.State = Data.Galretia.Model.Old.ObjectState.Modified;
				}
				else
				{// Новый запрос
					doqa = context.New<Data.Galretia.Model.Old.DataOwnerQueryAbonent>();
					// Only a new link is pointed at the value; an edited link keeps its value key,
					// and the value row itself was updated above.
					doqa.DataOwnerQueryValueId = doqv.DataOwnerQueryValueId;
				}
				// ValidateSave has already ensured the abonent and its id are set.
				doqa.AbonentId = Doqa.Abonent.id;
				context.SaveObject(doqa);
				Doqa.DataOwnerQueryAbonentId = doqa.DataOwnerQueryAbonentId;

				IsDirty = false;
				Title = $"Ответственный: {Doqa.Property1ValueName.Trim()}";
				// Notifies listeners of the save only if a monitor is registered.
				var monitor = RC.Get<IEntityMonitor>();
				if (monitor != null)
					monitor.Notify(EntityMonitorEvent.Saved, this);

				// Later saves of this card update the rows just created instead of inserting
				// copies.
				cardEditMode = CardEditMode.Update;

				return true;
			}
			catch (UIException uiEx)
			{
				RC.Get<ILog>().Error(uiEx, true);
				ErrorText = uiEx.UIMessage;
			}
			catch (Exception ex)
			{
				RC.Get<ILog>().Error(ex, true);
				ErrorText = "При сохранении произошла ошибка.";
			}

			return false;
		}

		/// <summary>
		/// Returns false with ErrorText set if a field is empty, or if this abonent is already
		/// linked to a value with the same query and the same resolved code.
		/// </summary>
		private bool ValidateSave()
		{
			ErrorText = "";

			if (Doqa == null || Doqa.Abonent == null || Doqa.Abonent.id == null || string.IsNullOrWhiteSpace(Doqa.EntityType) || string.IsNullOrWhiteSpace(Doqa.Property1Name) || string.IsNullOrWhiteSpace(Doqa.Property1ValueName))
			{
				ErrorText = "Не все значения выбраны.";
				return false;
			}

			// Сначала проверяем есть ли уже такой запрос
			var doqForValidate = context.GetList<Data.Galretia.Model.Old.DataOwnerQuery>(t => t
						.Where(p => p.EntityType == Doqa.EntityType && p.Property1Name == Doqa.Property1Name)
						.Take(1))
						.FirstOrDefault();
			// With no query for this type/property pair there can be no duplicate, so the check
			// passes.
			if (doqForValidate != null)
			{// Если есть запрос то проверяем заполнен ли этот запрос
				var doqForValidateId = doqForValidate.DataOwnerQueryId;
				var property1Value = string.Empty;

				// Resolves the chosen name to its code in the same way as Save, so the comparison
				// uses stored codes.
				if (Doqa.EntityType == strFires && Doqa.Property1Name == strAloBzo)
				{
					var alo = context.GetList<Data.Galretia.Model.Old.ALO>(t => t.Include("Ter").Where(p => p.alo_sokr == Doqa.Property1ValueName && p.Year == currentYear && p.Ter.ter1 == territoryCode))
						.FirstOrDefault();
					property1Value = alo.alo_bzo;
				}
				else if (Doqa.EntityType == strFires && Doqa.Property1Name == strCodLeshoz)
				{
					var leshoz = context.GetList<Data.Galretia.Model.Old.Leshoz>(t => t.Include("Ter").Where(p => p.name_lesh == Doqa.Property1ValueName && p.Year == currentYear && p.cod_lesvo == "00" && p.Ter.ter1 == territoryCode))
						.FirstOrDefault();
					property1Value = leshoz.cod_leshoz;
				}

				// All values of this query that hold the resolved code; the next step checks
				// whether any of them is linked to the chosen abonent.
				var doqv = context.GetList<Data.Galretia.Model.Old.DataOwnerQueryValue>(t =>t
						.Where(p => p.DataOwnerQueryId == doqForValidateId && p.Property1Value == property1Value));
				
				if (doqv != null && doqv.Count > 0)
				{
					var doqvForValidateIds = doqv.Select(t => t.DataOwnerQueryValueId).ToList();

					if (context.GetList<Data.Galretia.Model.Old.DataOwnerQueryAbonent>(t => t
							.Where(p => p.AbonentId == Doqa.Abonent.id && doqvForValidateIds.Contains(p.DataOwnerQueryValueId)))
							.FirstOrDefault() != null)
					{
						ErrorText = "Объект с такими значениями уже существует.";
						return false;
					}
				}				 
			}
			return true;
		}

		/// <summary>
		/// Called when the card is built and as the first combobox command. It creates an empty
		/// fire record if none exists, then fills Properties to match the current property name.
		/// </summary>
		private void LoadData()
		{
			try
			{
				// A loaded record is kept, so a later selection change only refills the name list.
				if (Doqa == null)
				{// Создание нового ответственного
					Doqa = new DataOwnerQueryAbonentVM(context.New<Data.Galretia.Model.Old.DataOwnerQueryAbonent>())
					{
						EntityType = strFires
					};
				}
				
				// A property name other than these two leaves Properties unchanged.
				if (Doqa.Property1Name == strCodLeshoz)
				{
					Properties = context.GetList<Data.Galretia.Model.Old.Leshoz>(t => t
							.Where(p => p.Year == currentYear && p.Ter.ter1 == territoryCode && p.cod_lesvo == "00"))
						.Select(s => s.name_lesh)
						.OrderBy(t => t)
						.ToList();
				}
				else if (Doqa.Property1Name == strAloBzo)
				{
					Properties = context.GetList<Data.Galretia.Model.Old.ALO>(t => t
							.Where(p => p.Year == currentYear && p.Ter.ter1 == territoryCode))
						.Select(s => s.alo_sokr)
						.OrderBy(t => t)
						.ToList();
				}
				// Runs on every call, including each type/property selection change, so switching
				// the property marks the card changed.
				IsDirty = true;
				RaisePropertyChanged("Doqa");
			}
			catch (Torsalin.Exceptions.UIException uiEx)
			{
				Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(uiEx, true);
				ErrorText = uiEx.UIMessage;
			}
			catch (Exception ex)
			{
				Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
				ErrorText = "При загрузке данных произошла ошибка.";
			}
		}
		#endregion // Methods
		
		#region GetReferenceValues       
		/// <summary>
		/// Lists the abonents linked to the current login and marked active (lState), copied into
		/// C_Abonent objects and sorted by name.
		/// </summary>
		private void GetAbonents()
		{
			try
			{
				// A separate linking context, which shadows the card's context field inside this
				// method only.
				var context = Torsalin.ReferenceCollector.RC.GetContext<Data.Linking.Model.Old.LinkingEntities>();
				var siteService = Torsalin.ReferenceCollector.RC.Get<ILinkingClient>();

				Abonents = context.GetList<Data.Linking.Model.Old.ServerLoginAbonent>(t => t
					.Include("Abonent")
					.Where(q => q.cServerLoginID == siteService.LoginNumber && q.lState))
					.Select(s => new Data.Galretia.Model.Old.C_Abonent
					{
						id = s.Abonent.id,
						cVip = s.Abonent.cVip,
						cName = s.Abonent.cName,
						nGroupID = s.Abonent.nGroupID,
						cNick = s.Abonent.cNick,
						idParent = s.Abonent.idParent
					})
					.OrderBy(t => t.cName).ToList();
			}
			catch (UIException uiEx)
			{
				RC.Get<ILog>().Error(uiEx, true);
				ErrorText = uiEx.UIMessage;
			}
			catch (Exception ex)
			{
				RC.Get<ILog>().Error(ex, true);
				ErrorText = "При получении списка абонентов произошла ошибка.";
			}
		}
		#endregion // GetReferenceValues

		#region ComboboxSelectionChangedCommand
		private ICommand сomboboxSelectionChangedCommand;
		/// <summary>
		/// Обработка выбора типа обеъекта в комбобоксом
		/// </summary>
		public ICommand ComboboxSelectionChangedCommand
		{
			get
			{
				// Created on first access; it runs LoadData() to refill the name list, and only
				// while canChangeSelection is true.
				return сomboboxSelectionChangedCommand ?? (сomboboxSelectionChangedCommand = new RelayCommand(LoadData, ComboboxSelectionChangedCanExecute));
			}
		}

		private bool ComboboxSelectionChangedCanExecute()
		{
			return canChangeSelection;
		}
		#endregion // ComboboxSelectionChangedCommand

		#region Combobox2SelectionChangedCommand
		private ICommand сombobox2SelectionChangedCommand;
		/// <summary>
		/// Обработка выбора значения объекта в комбобоксом
		/// </summary>
		public ICommand Combobox2SelectionChangedCommand
		{
			get
			{
				// Choosing a value only marks the card changed; the name is turned into a code at
				// save time.
				return сombobox2SelectionChangedCommand ?? (сombobox2SelectionChangedCommand = new RelayCommand(() => { IsDirty = true; }));
			}
		}
		#endregion // Combobox2SelectionChangedCommand

		#region Title
		private string title;

		/// <summary>
		/// Заголовок формы
		/// </summary>
		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				if (title == value) return;
				title = value;
				RaisePropertyChanged("Title");
			}
		}
		#endregion

		/// <summary>
		/// The base save runs whatever Save returns; a failure shows only through ErrorText.
		/// </summary>
		protected override void SaveInternal()
		{
			Save();
			base.SaveInternal();
		}
	}
}
