/*
 * Defines a page content whose load and unload overrides do nothing and whose title lookup gives
 * null.
 */
using Torsalin.GenUI.Controls;
using Torsalin.UI.Permission.ViewModel;
using System.Windows.Controls;

namespace Torsalin.UI.Permission
{
    public class UserList : UIPageContent
    {
        private UserListViewModel _viewModel;

        public UserList()
        {

        }

        public override void PageContentLoaded()
        {
        }

        public override void PageContentUnloaded()
        {
        }

        public override string GetPageTitle()
        {
            // Null rather than a string, so no title comes from this page.
            return null;
        }
    }
}
