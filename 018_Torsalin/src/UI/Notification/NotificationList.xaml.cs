/*
 * A page showing the current user's mailings and notifications through NotificationListViewModel.
 * The constructor binds the view model, points ckbShowAll at the session's current panel, and
 * reloads the view model whenever the box is checked or unchecked. The other overrides pass
 * page-host calls on to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Data.Common.Model;
using Torsalin.Common;
using Torsalin.GenUI.Controls;
using Torsalin.UI.Interfaces;
using Torsalin.UI.Notification.ViewModel;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.Notification
{
    /// <summary>
    /// Логика взаимодействия для NotificationList.xaml
    /// </summary>
    public partial class NotificationList : UIPageContent
    {        
        private readonly NotificationListViewModel _viewModel;

        #region Constructors

        public NotificationList()
        {
            _viewModel = new NotificationListViewModel();
            InitializeComponent();
            DataContext = _viewModel;
            // The checkbox binds to the current panel, not the view model, and a change of that
            // context refreshes the access list.
            ckbShowAll.DataContext = Session.CurrentPanel;
            ckbShowAll.DataContextChanged += (x, y) => this.UpdateAccessList();
            ckbShowAll.Checked += (x, y) =>
            {
                // Each toggle calls AutoUpdace on the reload button and then reloads with the new
                // checkbox state.
                ctrRealodBut.AutoUpdace();
                _viewModel.Loaded(true);
            };
            ckbShowAll.Unchecked += (x, y) =>
            {
                ctrRealodBut.AutoUpdace();
                _viewModel.Loaded(false);
            };
            // The first load's flag comes from HasAdminsCompany, not from the checkbox.
            _viewModel.Loaded(Session.CurrentPanel.ActingCode.HasAdminsCompany());
        }

        #endregion

        #region Methods

        public override string GetPageTitle()
        {
            return "Мои рассылки\\Уведомления";
        }

        public override bool IsSameData(string key, object data)
        {
            // Only the key is compared with the view model's UIKey; data is ignored.
            return _viewModel.UIKey == key;
        }

        public override void PageContentUnloaded()
        {
            _viewModel.PageContentUnloaded();
        }

        #endregion Methods
    }
}
