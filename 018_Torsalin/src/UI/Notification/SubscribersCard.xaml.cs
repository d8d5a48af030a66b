/*
 * A card part that shows subscribers. Initialize takes the view model passed as data and binds it
 * through a dictionary keyed by its type. It then either loads subscribers for a group given in
 * args or tracks tree selection. Every view-model change refreshes the card's unsaved-data flag,
 * and Save succeeds only if the view model saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.GenUI.Controls;
using Torsalin.UI.Notification.ViewModel;
using Torsalin.GenUI.Enums;

namespace Torsalin.UI.Notification
{
    public partial class SubscribersCard : PersistablePart
    {
        #region Private Fields

        private SubscribersCardViewModel _viewModel;

        #endregion

        public SubscribersCard(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            SetEditMode(editMode);
            _viewModel = data as SubscribersCardViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            DataContext = new Dictionary<Type, object> { { typeof(SubscribersCardViewModel), _viewModel } };
            // The NotificationGroupId entry must hold a boxed Guid, since it is unboxed directly;
            // an absent key or Guid.Empty falls through to the tree-selection branch.
            if (args.ContainsKey("NotificationGroupId") && (Guid)args["NotificationGroupId"] != Guid.Empty)
            {
               _viewModel.GetSubscribersForNotificationGroupFromArgs(args); 
            }
            else
            {
                ctrTreeView.SelectedItemChanged += ((sender, args1) =>
                {
                    _viewModel.IsNotificationGroupSelected = (ctrTreeView.SelectedItem != null);
                });     
            }
        }

        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any view-model property change copies HasUnsavedData again: to HasUnsavedData in
            // Edit mode, and to HasNewUnsavedData in any other mode.
            if (EditMode == CardEditMode.Edit)
                HasUnsavedData = _viewModel.HasUnsavedData;
            else
                HasNewUnsavedData = _viewModel.HasUnsavedData;
        }

        public override bool Save()
        {
            if (!_viewModel.Save())
                return false;

            // This runs only after a successful view-model save; a failed save returns false
            // without it.
            OnDataSaved();
            return true;
        }

        public event EventHandler PrimaryDataSaved;
    }
}
