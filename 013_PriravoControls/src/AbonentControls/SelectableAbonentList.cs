/*
 * Builds a tree of selectable abonents and reports which ones the user ticked. The constructor
 * loads all abonents with their C_Abonent1 children and wraps those without a parent as roots.
 * FixData then walks down the tree, replacing each child collection with wrappers. Each wrapper
 * made along the way also goes into one flat list, so GetSelected can read the selections without
 * walking the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Data.Linking.Model.Old;
using Priravo.Controls.AbonentControls.ViewModel;

namespace Priravo.Controls.AbonentControls {
	/// <summary>
	/// Логика взаимодействия для SelectableAbonentList.xaml
	/// </summary>
	public partial class SelectableAbonentList : UserControl {
		/// <summary>
		/// Every wrapper in the tree: the roots first, then the descendants in the order FixData
		/// reaches them.
		/// </summary>
		private List<SelectableAbonentViewModel> fullList;
		private List<SelectableAbonentViewModel> rootList;

		public SelectableAbonentList() {
			InitializeComponent();

			var querryData = GetContext().Abonent.Include("C_Abonent1").ToList();
			rootList = querryData.Where(x => x.idParent == null).Select(x => new SelectableAbonentViewModel(x)).ToList();
			fullList = new List<SelectableAbonentViewModel>();
			// Roots go in before FixData runs so that GetSelected reports them too.
			rootList.ForEach(x => fullList.Add(x));
			FixData(rootList);

			abonentTreeView.ItemsSource = rootList;
		}

		private void FixData(IEnumerable<Abonent> list) {
			list.ToList().ForEach(x => {
				var childData = x as SelectableAbonentViewModel;

				if (childData != null) {
					// The children are copied before Clear because the same collection is refilled
					// with their wrappers below.
					var tempData = childData.Value.C_Abonent1.ToList();
					if (tempData.Count > 0) {
						childData.Value.C_Abonent1.Clear();
						tempData.ForEach(y => {
							var newViewModel = new SelectableAbonentViewModel(y);
							fullList.Add(newViewModel);
							childData.Value.C_Abonent1.Add(newViewModel);
						});
						// Recursing on the refilled collection lets the cast above succeed one
						// level down.
						FixData(childData.Value.C_Abonent1);
					}
				}
			});
		}

		private LinkingEntities GetContext() {
			string connectionString = Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Environment.IConnectionStringsManager>().GetConnectionString();
			return new LinkingEntities(GetEntityConnection(connectionString, "LinkingModel", "LinkingEntities"));
		}

		private System.Data.EntityClient.EntityConnection GetEntityConnection(string dbConnectionString, string assemblyName, string contextScheme) {
			var cs = new System.Data.SqlClient.SqlConnectionStringBuilder(dbConnectionString);
			var builder = new System.Data.EntityClient.EntityConnectionStringBuilder() {
				Provider = "System.Data.SqlClient",
				ProviderConnectionString = "" + cs,
				Metadata = string.Format("res://*/{0}.csdl|res://*/{0}.ssdl|res://*/{0}.msl", assemblyName)
			};
			return new System.Data.EntityClient.EntityConnection(builder.ToString());
		}

		public List<Abonent> GetSelected() {
			return fullList.Where(x => x.IsSelected).Select(x => x.Value).ToList();
		}

	}
}
