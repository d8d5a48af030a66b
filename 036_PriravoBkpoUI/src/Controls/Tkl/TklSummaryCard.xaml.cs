/*
 * Hosts a WPF page that edits a TKL summary through the view model passed to Initialize.
 * Initialize binds the two toolbars to the view model's participant and stage button collections.
 * Loading marks the page dirty. Save takes the view model's entered data, sets its date from the
 * execute-date control and clears the dirty flag only on success. Unloading drops the bindings and
 * disposes the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Torsalin.Common;
using Torsalin.GenUI;
using Torsalin.GenUI.Controls;
using Torsalin.UI.WPF;
using Data.Common;
using Data.Common.Model.Nsi;
using Data.Common.Client;
using Data.Common.Model.Nsrs;
using Priravo.Client;
using Microsoft.Windows.Controls;
using Data.Galretia.Model.Tkl;
using Data.Galretia.Model;
using Data.Galretia.Client;
using Priravo.Bkpo.UI.Controls.Tkl.ViewModel;
using System.Windows.Shell;
using System.Data.Entity;

namespace Priravo.Bkpo.UI.Controls.Tkl {
    public partial class TklSummaryCard : PersistablePageContent {
        private TklSummaryCardViewModel tklSummaryVM;
        public TklSummaryCard() {
            InitializeComponent();
            Loaded += TklSummaryCardLoaded;
        }

        /// <summary>
        /// Needs Initialize to have set tklSummaryVM before Loaded fires.
        /// </summary>
        private void TklSummaryCardLoaded(object sender, RoutedEventArgs e) {
            SetDirty(true);
        }

        public override void Initialize(object data) {
            base.Initialize(data);
            // Data of any type other than TklSummaryCardViewModel throws InvalidCastException
            // here.
            tklSummaryVM = ((TklSummaryCardViewModel)(this.data));
            this.toolBarParticipant.ItemsSource = tklSummaryVM.PartButtons.Values;
            this.toolBarStage.ItemsSource = tklSummaryVM.StageButtons.Values;
        }

        public override void PageContentUnloaded() {
            // After this, the view model is null, so Save or SetDirty must not run again.
            this.DataContext = null;
            this.toolBarParticipant.ItemsSource = null;
            this.toolBarStage.ItemsSource = null;
	        tklSummaryVM.Dispose();
	        tklSummaryVM = null;
        }

        /// <summary>
        /// The key is ignored; pages match when both Tkl Ids are equal.
        /// </summary>
        public override bool IsSameData(string key, object data) {
            return ((TklSummaryCardViewModel)this.data).Tkl.Id == ((TklSummaryCardViewModel)data).Tkl.Id;
        }

        private void SetDirty(bool dirty) {
            tklSummaryVM.IsDirty = dirty;
            OnDirtyStateChanged();
        }

        public override bool Save() {
            if (!IsDirty) {
                return true;
            }
            var enterdData = tklSummaryVM.SaveData();
            // The date control's value replaces whatever date SaveData produced.
            enterdData.Date = this.ctrExecuteDate.Value;
            // A failed save leaves the page dirty, so saving can be retried.
            if (tklSummaryVM.Save(enterdData)) {
                SetDirty(false);
                return true;
            }
            return false;
        }

        public override string GetPageTitle() {
            return "ТКЛ";
        }
    }

    /// <summary>
    /// Null style keys mean no default style is looked up for the view or its item containers.
    /// </summary>
    public class ImageView : ViewBase {
        protected override object DefaultStyleKey {
            get { return null; }
        }

        protected override object ItemContainerDefaultStyleKey {
            get { return null; }
        }
    }
}
