using System;
using Data.Galretia.Model.Old;
using Priravo.Client.ViewModel;
using Priravo.Controls.NaletControls.ViewModel.Card;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Controls;

namespace Priravo.Controls.NaletControls.Card
{
    /// <summary>
    /// Card of one air patrol flight, opened from the flights list (and by type name from messages).
    /// </summary>
    public partial class NaletCard : PersistablePageContent
    {
        private NaletCardViewModel viewModel;

        public NaletCard()
        {
            InitializeComponent();
        }

        /// <summary>A new flight.</summary>
        public void Initialize()
        {
            Initialize(new NaletModel(new Nalet { id = Guid.NewGuid().ToString() }), EntityMonitorEvent.Added);
        }

        public override void Initialize(object data)
        {
            var model = data as NaletModel;
            if (model == null)
                Initialize();
            else
                Initialize(model, EntityMonitorEvent.Updated);
        }

        private void Initialize(NaletModel model, EntityMonitorEvent state)
        {
            viewModel = new NaletCardViewModel(state);
            viewModel.SetDirtyMethod = dirty => { IsDirty = dirty; NotifyPropertyChanged("IsDirty"); };
            viewModel.UpdateDataContextMethod = dc => DataContext = dc;
            viewModel.LoadData(model);
            DataContext = viewModel;
        }

        public override bool IsSameData(string key, object data)
        {
            var model = data as NaletModel;
            return model != null && viewModel != null && viewModel.NaletVm != null && viewModel.NaletVm.Nalet.id == model.Nalet.id;
        }

        public override string GetPageTitle()
        {
            return "Налет";
        }

        public override bool Save()
        {
            return viewModel != null && viewModel.SaveExternal();
        }

        public override void PageContentUnloaded()
        {
            if (viewModel != null)
                viewModel.Dispose();
        }
    }
}
