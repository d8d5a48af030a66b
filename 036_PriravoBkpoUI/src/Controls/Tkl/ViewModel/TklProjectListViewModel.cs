/*
 * Lists TklProject records whose begin date falls between BeginDate and EndDate, and opens object
 * pages to add, edit or delete the current one. It sets IsUpdateRequired when a page returns OK or
 * when the entity monitor reports changes. The CRUD accessor passed to the base constructor and
 * Context supply the data, and RefreshInternal rebuilds FullTklProjectList each time it runs.
 */
using System;
using Torsalin;
using System.Windows;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Data.Galretia.Client;
using Data.Galretia.Model.Old;

using Torsalin.UI;
using Torsalin.UI.MVVM;
using Priravo.Client;
using Priravo.Common;
using Torsalin.Common;
using Torsalin.GenDB.Client;
using Torsalin.GenUI.Interfaces;
using Torsalin.Common.Notification;

namespace Priravo.Bkpo.UI.Controls.Tkl.ViewModel
{
	internal class TklProjectListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<TklProject>
	{
		#region Data
		private DateTime beginDate;
		private DateTime endDate;
		private ObservableCollection<TklProject> fullTklProjectList;
		#endregion

		#region Properties
		public DateTime BeginDate
		{
			get { return beginDate; }
			set { beginDate = value; }
		}

		public DateTime EndDate
		{
			get { return endDate; }
			set { endDate = value; }
		}

		public ObservableCollection<TklProject> FullTklProjectList
		{
			get { return fullTklProjectList; }
			private set { fullTklProjectList = value; }
		}
		#endregion

		#region Constructs
		public TklProjectListViewModel() : base(x=>x.TklProjectCRUD)
		{

		}
		#endregion

		#region Interfaces
		protected override void AddInternal()
		{
			var parameter = Page.Select.Mode(UIPageMode.Add).
				New<TklProject>().
				Build();

			Start(parameter, arg =>
			{
				ManagementClient.UIPageFactory.ShowObjectPage<TklProject>(arg,
					(result, entity) =>
					{
						// Any result other than OK leaves the list as it is.
						if( result == UIPageResult.OK )
							IsUpdateRequired = true;
					});
			});
		}

		protected override void RefreshInternal()
		{
			// Compares date parts only and includes both ends, so a BeginDate at 15:00 still keeps
			// a project that begins at 08:00 on the same day.
			FullTklProjectList = new ObservableCollection<TklProject>(from p in Context.TklProjectCRUD() where BeginDate.Date <= p.TklProjectBegin.Value.Date && p.TklProjectBegin.Value.Date <= EndDate.Date select p);
		}

		protected override void DeleteInternal()
		{
			// Edit and delete need a current item; without one nothing opens.
			if( CurrentItem == null )
				return;

			var parameter = Page.Select.Mode(UIPageMode.ConfirmDelete)
				.ID(CurrentItem.Id)
				.Build();

			Start(parameter, arg =>
			{
				ManagementClient.UIPageFactory.ShowObjectPage<TklProject>(arg,
					(result, entity) =>
					{
						if( result == UIPageResult.OK )
							IsUpdateRequired = true;
					});
			});
		}

		protected override void EditInternal()
		{
			if( CurrentItem == null )
				return;

			var parameter = Page.Select.Mode(UIPageMode.OK)
				.ID(CurrentItem.Id)
				.Build();

			Start(parameter, arg =>
			{
				ManagementClient.UIPageFactory.ShowObjectPage<TklProject>(arg,
					(result, entity) =>
					{
						if( result == UIPageResult.OK )
							IsUpdateRequired = true;
					});
			});
		}

		public void Notify( EntityMonitorEvent monitorEvent, ICollection<TklProject> entities )
		{
			// The ids are copied into a list before the background tasks run, so the checks below
			// use this snapshot.
			List<Guid> prIds = new List<Guid>(entities.Select(x => x.Id));

			switch( monitorEvent )
			{
				case EntityMonitorEvent.Update:

					Task.Run(() =>
					{
						// Only flags a refresh when Is.Active is true; events other than Update,
						// Create and Delete do nothing.
						if( Is.Active == true )
							await(() => IsUpdateRequired = true);
					});
					break;

				case EntityMonitorEvent.Create:
				case EntityMonitorEvent.Delete:

					Task.Run(() =>
					{
						if( Is.Active == true )
						{
							// When a created or deleted record is the current item, the selection
							// is cleared before the refresh is flagged.
							if( CurrentItem != null && prIds.Contains(CurrentItem.Id) == true )
								await(() => CurrentItem = null);

							await(() => IsUpdateRequired = true);
						}
					});
					break;
			}
		}
		#endregion
	}
}
