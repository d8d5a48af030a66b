/*
 * Drives a page card that creates or edits one fire hazard record, taking a Tuple<FireHazard,
 * CardEditMode> in Initialize. Initialize builds the view model, sets the title and binds it as
 * DataContext. The view model gets SetDirty as a callback so it can flag unsaved changes.
 * Initialize must run before GetUIControl, which reads ViewModel without a null check. PdoSource
 * should be set before Initialize; GetUIControl copies it to the view model again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Priravo.Common.Helpers;
using Priravo.Common.Iva;
using Priravo.Controls.DictionaryControls.Views.Dictionary;
using Priravo.Controls.BrasarioFireHazardControls.ViewModel;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Enums;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.Controls;

namespace Priravo.Controls.BrasarioFireHazardControls
{
    /// <summary>
    /// Логика взаимодействия для FireHazardCard.xaml
    /// </summary>
    public partial class FireHazardCard
    {
        /// <summary>
        /// Stays empty until Initialize fills it, so GetPageTitle returns an empty string before
        /// then.
        /// </summary>
        public static readonly DependencyProperty PageTitleProperty =
            DependencyProperty.Register("PageTitle",
            typeof(string), typeof(FireHazardCard), new PropertyMetadata(string.Empty));

        public FireHazardCardViewModel ViewModel { get; set; }

        public string PageTitle
        {
            get { return (string)GetValue(PageTitleProperty); }
            set { SetValue(PageTitleProperty, value); }
        }

        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                return cancelCommand ?? (cancelCommand = new RelayCommand(CancelExecuted));
            }
        }

        // определяет вариант показа контрола
        public PdoSource PdoSource { get; set; } = PdoSource.Research;    // контроль

        public FireHazardCard()
        {
            InitializeComponent();
            // ctrWait exists only after InitializeComponent, so this assignment must follow it.
            WaitControl = ctrWait;
        }

        private void CancelExecuted()
        {

        }

        /// <summary>
        /// Passed to the view model as a callback; it only forwards the flag to IsDirty.
        /// </summary>
        private void SetDirty(bool dirty)
        {
            IsDirty = dirty;
        }

        public override string GetPageTitle()
        {
            return PageTitle;
        }

        public override FrameworkElement GetUIControl()     // получение визуального контрола
        {
            ViewModel.PdoSource = PdoSource;                // вариант показа контрола тоже сохраняем, т.к. гуй может быть и закрыт, а пфи не отинтегрируешь, если нет юи (проверено жизнью).
            return base.GetUIControl();
        }

        public override void Initialize(object data)
        {
            // тут два варианта - создание данных новой ПОО и модификация существующей, выясним реальный пдо
            var fireHazardCardData = data as Tuple<FireHazard, CardEditMode>;
            // A null or differently typed argument leaves ViewModel null, and IsSameData then
            // returns false.
            if (fireHazardCardData == null)
                return;

            ViewModel = new FireHazardCardViewModel(fireHazardCardData.Item1, fireHazardCardData.Item2, SetDirty) { PdoSource = PdoSource };            // установка варианта контроля

            // For example, an existing record gets "ПОО: " plus its short name, and a null record
            // gets "Новый ПОО".
            PageTitle = fireHazardCardData.Item1 != null
                            ? "ПОО: " + FireHazardHelper.ToShortName(fireHazardCardData.Item1)
                            : "Новый ПОО";

            DataContext = ViewModel;
        }

        public override bool IsSameData(string key, object data)
        {
            if (data == null || ViewModel == null)
            {
                return false;
            }
            var vm = data as FireHazardViewModel;
            if (vm != null)
            {
                // Ids are compared only when the key is blank and both records have a non-empty
                // Id. Otherwise the key must equal this type's full name and the ExternalId values
                // must match.
                if (string.IsNullOrWhiteSpace(key) && vm.Id != Guid.Empty && ViewModel.FireHazardViewModel.FireHazard.Id != Guid.Empty)
                {
                    return vm.Id == ViewModel.FireHazardViewModel.Id;
                }
                return string.Equals(key, GetType().FullName) &&
                       vm.ExternalId == ViewModel.FireHazardViewModel.ExternalId;
            }
            // A raw FireHazard is matched by the same two rules as its view model.
            var ff = data as FireHazard;
            if (ff != null)
            {
                if (string.IsNullOrWhiteSpace(key) && ff.Id != Guid.Empty && ViewModel.FireHazardViewModel.FireHazard.Id != Guid.Empty)
                {
                    return ff.Id == ViewModel.FireHazardViewModel.Id;
                }
                return string.Equals(key, GetType().FullName) &&
                       ff.ExternalId == ViewModel.FireHazardViewModel.ExternalId;
            }
            return false;
        }

        protected override bool AsyncSave()
        {
            // Runs Save on the calling thread and returns its result.
            return Save();
        }
    }
}
