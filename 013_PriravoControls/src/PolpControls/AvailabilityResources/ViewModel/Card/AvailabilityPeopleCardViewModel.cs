/*
 * Runs an edit card for one record that holds a count of people for a crew type and formation
 * within an availability report. It either wraps an existing model or builds a new record tied to
 * the parent part's report, then loads the crew types and formations valid for that report's
 * territory and year. Whenever the crew type changes, the formation choices are narrowed to match
 * it. The constructor snapshots the editable fields so cancel can roll them back. Save checks for
 * duplicates in the parent list and the database, then checks required fields, then passes the
 * entity to the entity monitor as added or changed, showing and hiding the card through the parent
 * part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Gis.Model;
using Priravo.Controls.GisControls;

using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid;
using Torsalin.Common;
using Torsalin.Common.Notification;

using Torsalin.Server.Management;
using Torsalin.UI.WPF.Controls;


using Torsalin.UI.WPF.ModalMessageBox;
using Xceed.Wpf.DataGrid;
using Priravo.Client.ViewModel;
using Torsalin.UI.MVVM;
using Data.Galretia.Model.Old;
using System.Windows;
using Torsalin.Interfaces.Logging;

using Priravo.Client;
using Priravo.Common;


using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Card
{
   public class AvailabilityPeopleCardViewModel : CardViewModelBase
   {
      #region Поля

      // Состояние
      private EntityMonitorEvent cardState;
      /// <summary>
      /// The model being edited. Cancel writes the snapshot back into this model's entity, not into
      /// the list entry it looks up.
      /// </summary>
      private AvailabilityPeopleModel availabilityPeopleModel;
      /// <summary>
      /// The parent part supplies the report id for new records, the list used for duplicate checks
      /// and the card container visibility.
      /// </summary>
      AvailabilityPeoplePartViewModel availabilityPeoplePartViewModel;


      /// <summary>
      /// Bound entity. The constructor assigns it only after SelectedPeopleType, which keeps the
      /// stored formation from being cleared on load.
      /// </summary>
      private AvailabilityPeople availabilityPeople;

      //Состояние объекта до редактирования
      private AvailabilityPeople FirstStateAvailabilityPeople { get; set; }

      //Тип силы
      private PeopleType selectedPeopleType;

      //Список ЛПФ до фильтра (для формирования текущего выпадающего списка)
      private List<FireFightingFormation> allFireFightingFormations;

      //Этот список привязан к списку ЛПФ в карточке. В него передается отфильтрованный список ЛПФ с учетом выбранного типа силы
      private List<FireFightingFormation> filteredFireFightingFormationsList;

      //список типов сил => ЛПФ
      List<FireFightingFormationToPeopleType> fffToPeopleType;

      #region Фильтруемые элементы

      /// <summary>
      /// Список типов сил
      /// </summary>
      public List<PeopleType> PeopleTypeList { get; private set; }


      //Выбранный элемент списка служб => фильтр для ЛПФ
      public PeopleType SelectedPeopleType
      {
         get
         {
            return selectedPeopleType;
         }
         set
         {
            // On a new record the entity's type and the field are both null, so the first
            // assignment returns here and no filtering runs.
            if ( selectedPeopleType == value )
            {
               return;
            }
            // Formations and the type-to-formation links are loaded only when the report row was
            // found. Otherwise no filtering happens and the filtered list stays null.
            if ( allFireFightingFormations != null )
            {
               // A formation is kept when a link row pairs its id with the chosen type's id. For
               // example, with links (F1,T1) and (F2,T2), choosing T1 leaves only F1.
               FilteredFireFightingFormationsList = allFireFightingFormations.Where( fff => fffToPeopleType.Any( x => x.FireFightingFormationId == fff.FireFightingFormationId && x.PeopleTypeId == value.PeopleTypeId ) ).ToList();
               // Clearing the formation makes the user pick again from the narrowed list. During
               // construction AvailabilityPeople is still null, so this is skipped.
               if ( AvailabilityPeople != null )
               {
                  AvailabilityPeople.FireFightingFormationId = Guid.Empty;
               }
            }
            selectedPeopleType = value;
            RaisePropertyChanged( nameof ( SelectedPeopleType ) );
         }
      }

      #endregion

      #region Свойства

      public bool isEdited;

      /// <summary>
      /// Признак редактирования строчки
      /// </summary>
      public bool IsEdited
      {
         get { return isEdited; }
         set
         {
            // The change notification is raised even when the value is unchanged.
            if ( isEdited != value )
            {
               isEdited = value;
            }
            RaisePropertyChanged( nameof ( IsEdited ) );
         }
      }


      /// <summary>
      /// Предкласс "Сведения о состоянии сил..."
      /// </summary>
      public AvailabilityPeople AvailabilityPeople
      {
         get
         {
            return availabilityPeople;
         }

         set
         {
            if ( availabilityPeople != value )
            {
               availabilityPeople = value;
            }
            RaisePropertyChanged( nameof ( AvailabilityPeople ) );
         }
      }



      /// <summary>
      /// Отфильтрованный список ЛПФ
      /// </summary>
      public List<FireFightingFormation> FilteredFireFightingFormationsList
      {
         get
         { return filteredFireFightingFormationsList; }
         private set
         {
            if ( filteredFireFightingFormationsList != value )
            {
               filteredFireFightingFormationsList = value;
            }
            RaisePropertyChanged( nameof ( FilteredFireFightingFormationsList ) );
         }
      }

      /// <summary>
      /// Информационный текст
      /// </summary>
      public string InfoText { get; private set; }
      #endregion

      #endregion



      #region new

      public AvailabilityPeopleCardViewModel( AvailabilityPeopleModel availabilityPeople, AvailabilityPeoplePartViewModel availabilityPeoplePart )
      {
         this.availabilityPeoplePartViewModel = availabilityPeoplePart;
         // Set to true for both adding and editing.
         IsEdited = true;
         if ( availabilityPeople == null )
         {
            cardState = EntityMonitorEvent.Added;
            InfoText = "(добавление записи)";
            // A new record gets a fresh id and the parent's report id. LoadData relies on that
            // report id to find the territory and year.
            availabilityPeopleModel = new AvailabilityPeopleModel( new AvailabilityPeople(){ AvailabilityPeopleId = Guid.NewGuid(), AvailabilityResourcesId = availabilityPeoplePart.AvailabilityResourcesId } );
         }
         else
         {
            cardState = EntityMonitorEvent.Changed;
            InfoText = "(редактирование)";
            availabilityPeopleModel = availabilityPeople;
         }

         // Must run before SelectedPeopleType is set, so the formation lists exist when the setter
         // filters them.
         LoadData();



         SelectedPeopleType = availabilityPeopleModel.AvailabilityPeople.PeopleType;

         AvailabilityPeople = availabilityPeopleModel.AvailabilityPeople;

         // The snapshot copies only the five scalar fields. Navigation objects such as PeopleType
         // are not captured.
         FirstStateAvailabilityPeople = new AvailabilityPeople();

         FirstStateAvailabilityPeople.AvailabilityPeopleId = AvailabilityPeople.AvailabilityPeopleId;
         FirstStateAvailabilityPeople.AvailabilityResourcesId = AvailabilityPeople.AvailabilityResourcesId;
         FirstStateAvailabilityPeople.PeopleTypeId = AvailabilityPeople.PeopleTypeId;
         FirstStateAvailabilityPeople.Count = AvailabilityPeople.Count;
         FirstStateAvailabilityPeople.FireFightingFormationId = AvailabilityPeople.FireFightingFormationId;

      }

      protected override void CancelInternal()
      {
         IsEdited = false;

         // The lookup only gates the restore. A record absent from the parent list, such as an
         // unsaved new one, is left as edited.
         var firstAvailabilityPeopleModel = availabilityPeoplePartViewModel.AvailabilityPeopleList.FirstOrDefault(n => n.AvailabilityPeople.AvailabilityPeopleId == availabilityPeopleModel.AvailabilityPeople.AvailabilityPeopleId);
         if ( firstAvailabilityPeopleModel != null )
         {
            // Four fields are restored. AvailabilityResourcesId is not written back.
            availabilityPeopleModel.AvailabilityPeople.AvailabilityPeopleId = FirstStateAvailabilityPeople.AvailabilityPeopleId;
            availabilityPeopleModel.AvailabilityPeople.PeopleTypeId = FirstStateAvailabilityPeople.PeopleTypeId;
            availabilityPeopleModel.AvailabilityPeople.Count = FirstStateAvailabilityPeople.Count;
            availabilityPeopleModel.AvailabilityPeople.FireFightingFormationId = FirstStateAvailabilityPeople.FireFightingFormationId;
         }

         if ( availabilityPeoplePartViewModel != null )
         {
            availabilityPeoplePartViewModel.CardContainerVisibility = Visibility.Collapsed;
         }


      }

      protected override void SaveInternal()
      {
         try
         {
            // The container is hidden first. Each validation failure shows it again, while an
            // unexpected exception leaves it hidden.
            SetCardContainerVisible( Visibility.Collapsed );
                              //проверка на повторения
            if ( availabilityPeoplePartViewModel.AvailabilityPeopleList.FirstOrDefault( x => x.AvailabilityPeople.PeopleTypeId == availabilityPeopleModel.AvailabilityPeople.PeopleTypeId && x.AvailabilityPeople.AvailabilityResourcesId == availabilityPeopleModel.AvailabilityPeople.AvailabilityResourcesId && x.AvailabilityPeople.FireFightingFormationId == availabilityPeopleModel.AvailabilityPeople.FireFightingFormationId && x.AvailabilityPeople.AvailabilityPeopleId != availabilityPeopleModel.AvailabilityPeople.AvailabilityPeopleId ) != null )
            {
               // The duplicate key is the same crew type, report and formation with a different
               // record id, so an edited record can be saved against itself.
               SetCardContainerVisible( Visibility.Visible );
               SetError( "Нельзя добавлять повторяющиеся записи." );
               return;
            }

            // The same key is checked against stored rows, which also catches records not present
            // in the parent list.
            var context = RC.GetContext<YasenOldEntities>();

            if ((context.GetList<AvailabilityPeople>(a => a.Where(x => x.PeopleTypeId == availabilityPeopleModel.AvailabilityPeople.PeopleTypeId && x.AvailabilityResourcesId == availabilityPeopleModel.AvailabilityPeople.AvailabilityResourcesId && x.AvailabilityPeopleId != availabilityPeopleModel.AvailabilityPeople.AvailabilityPeopleId && x.FireFightingFormationId == availabilityPeopleModel.AvailabilityPeople.FireFightingFormationId)).ToList().FirstOrDefault()) != null)
            {
               SetError( "Указанный тип сил пожаротушения на данную дату уже содержится в базе данных. Нельзя добавлять повторяющиеся записи." );
               SetCardContainerVisible( Visibility.Visible );
               return;
            }



            // This runs after the duplicate checks, so an empty type can first be reported as a
            // duplicate of another empty record.
            if ( AvailabilityPeople.PeopleTypeId == Guid.Empty )
            {
               SetError( "Не указан тип сил пожаротушения, готовых к пожаротушению." );
               SetCardContainerVisible( Visibility.Visible );
               return;
            }

            // A formation is required unless the selected crew type's TipCode is 8 or 9.
            if ( AvailabilityPeople.FireFightingFormationId == Guid.Empty && SelectedPeopleType.TipCode != 8 && SelectedPeopleType.TipCode != 9 )
            {
               SetError( "Не указан тип лесопожарного формирования." );
               SetCardContainerVisible( Visibility.Visible );
               return;
            }

            // Only zero is rejected here. Any other count passes.
            if ( AvailabilityPeople.Count == 0 )
            {
               SetError( "Не указано количество сил пожаротушения, готовых к пожаротушению." );
               SetCardContainerVisible( Visibility.Visible );
               return;
            }

            // Navigation objects are filled from the loaded lists so the entity carries them when
            // notified. If no id matches, they stay null.
            if ( AvailabilityPeople.PeopleType == null )
            {
               AvailabilityPeople.PeopleType = PeopleTypeList.FirstOrDefault( m => m.PeopleTypeId == AvailabilityPeople.PeopleTypeId );
            }

            if ( AvailabilityPeople.FireFightingFormation == null )
            {
               AvailabilityPeople.FireFightingFormation = FilteredFireFightingFormationsList.FirstOrDefault( r => r.FireFightingFormationId == AvailabilityPeople.FireFightingFormationId );
            }


            // cardState is Added or Changed, as chosen in the constructor.
            RC.Get<IEntityMonitor>().Notify( cardState, AvailabilityPeople );

         }
         catch ( UIException ex )
         {
            // Business errors are shown as card error text, and visibility is left as it was at
            // the throw.
            SetError( ex.UIMessage );
         }
         catch ( Exception ex )
         {
            // Other errors are only logged, so no error text appears on the card.
            RC.Get<ILog>().Error( ex, true );
         }
      }

      private void SetCardContainerVisible( Visibility visibility )
      {
         if ( availabilityPeoplePartViewModel != null )
         {
            availabilityPeoplePartViewModel.CardContainerVisibility = visibility;
         }
      }

      private void SetError( string text )
      {
         // BeginInvoke queues the assignment on the UI thread. SaveInternal returns before
         // ErrorText changes, and the call works from any thread.
         Application.Current.Dispatcher.BeginInvoke( new Action( () =>
         {
            ErrorText = text;
         } ) );
      }



      /// <summary>
      /// Загрузить данные
      /// </summary>
      private void LoadData()
      {
         try
         {
            var context = RC.GetContext<YasenOldEntities>();
            if ( context == null )
            {
               // This is caught below and shown in a message box.
               throw new UIException( "Не найден контекст данных." );
            }

            var availabilityResources = context.GetList<global::Data.Galretia.Model.Old.AvailabilityResources>( s => s.Include( "Ter" ) )
                               .Where( x => x.AvailabilityResourcesId == availabilityPeopleModel.AvailabilityPeople.AvailabilityResourcesId ).FirstOrDefault();

            // new Guid() is Guid.Empty. Without a report row, the territory filter matches only
            // types whose TerGuid is empty.
            Guid territoryGuid = new Guid();
            if ( availabilityResources != null )
            {
               // Ter is read through the Include requested above.
               territoryGuid = availabilityResources.Ter.TerId;
            }

            // Only active crew types for the report's territory and year are offered, sorted by
            // TipCode.
            // Without a report row there is no year, so no crew type matches.
            int? reportYear = availabilityResources != null ? availabilityResources.Date.Year : (int?)null;
            PeopleTypeList = context.GetList<PeopleType>( p => p.Where( q => ( q.TerGuid == territoryGuid && q.Year == reportYear && q.IsActive == true ) ) )
                                .OrderBy( q => q.TipCode ).ToList();



            if ( availabilityResources != null )
            {
               // Formations are limited to the report's year and ordered by Code.
               allFireFightingFormations = context.GetList<FireFightingFormation>( p => p.Where( q => ( q.Year == availabilityResources.Date.Year ) ) )
                                               .OrderBy( q => q.Code ).ToList();
            }
            if ( availabilityResources != null )
            {
               // These link rows drive the filtering in the SelectedPeopleType setter.
               fffToPeopleType = context.GetList<FireFightingFormationToPeopleType>( p => p.Where( q => ( q.Year == availabilityResources.Date.Year ) ) ).ToList();
            }

         }
         catch ( UIException ex )
         {
            // After a failure the lists loaded so far keep their values, and the rest stay null.
            Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show( ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error );
         }
         catch ( Exception ex )
         {
            Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show( "Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error );
            // The user sees a generic message, while the details go to the log.
            RC.Get<ILog>().Error( ex, true );
         }
      }

      #endregion
   }
}
