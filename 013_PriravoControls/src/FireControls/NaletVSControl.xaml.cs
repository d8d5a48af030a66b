using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;

using Torsalin.GenUI.Controls;

using Data.Galretia.Model.Old;
using Priravo.Client.ViewModel;

namespace Priravo.Controls.FireControls
{
    public partial class NaletVSControl : PersistablePageContent
    {
        #region DependencyProperties

        /// <summary>
        /// When a new value arrives, the id is forwarded to the view model found in resources.
        /// </summary>
        public static readonly DependencyProperty CurrentFireIdProperty =
            DependencyProperty.Register("CurrentFireId", typeof(string), typeof(NaletVSControl), new UIPropertyMetadata(null, OnCurrentFiresIdChanged));

        /// <summary>
        ///  Обработчик изменения значения CurrentFireIdProperty
        /// </summary>
        private static void OnCurrentFiresIdChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as NaletVSControl).OnCurrentFiresIdChanged(args);
        }

        /// <summary>
        /// Id выбранного пожара
        /// </summary>
        public string CurrentFireId
        {
            get { return (string)GetValue(CurrentFireIdProperty); }
            set { SetValue(CurrentFireIdProperty, value); }
        }

        /// <summary>
        /// Обработчик изменения значения CurrentFiresIdProperty
        /// </summary>
        private void OnCurrentFiresIdChanged(DependencyPropertyChangedEventArgs args)
        {
            // устанавливаем CurrentFiresId в ViewModel
            if (GetViewModel() && args.NewValue != null)
            {
                viewModel.CurrentFireId = args.NewValue.ToString();
            }
        }


        public static readonly DependencyProperty IsDirtyVSProperty =
            DependencyProperty.Register("IsDirtyVS", typeof(bool), typeof(NaletVSControl), new UIPropertyMetadata(false));

        /// <summary>
        /// Налеты изменены и не сохранены (то же, что IsDirtyVS).
        /// </summary>
        public bool HasChanges
        {
            get { return IsDirtyVS; }
        }

        /// <summary>
        /// Свойство, характеризующее необходимость сохранения изменений
        /// </summary>
        public bool IsDirtyVS
        {
            get { return (bool)GetValue(IsDirtyVSProperty); }
            set { SetValue(IsDirtyVSProperty, value); }
        }

        #endregion

        /// <summary>
        /// Updated from the view model's NaletWorkList notifications, so it stays 0 until the list
        /// first loads.
        /// </summary>
        private int itemsCount;
        /// <summary>
        /// Свойство, проксирующее NaletWorkList.Count для хранения в реестре и последующей передачи в другие контролы
        /// </summary>
        public int ItemsCount
        {
            get
            {
                return itemsCount;
            }
            set
            {
                if (itemsCount != value)
                {
                    itemsCount = value;
                    NotifyPropertyChanged("ItemsCount");
                }
            }
        }

        NaletVSControlViewModel viewModel;

        public NaletVSControl()
        {
            InitializeComponent();
        }

        #region IPersistable

        public override bool Save()
        {
            // With no view model found, Save reports failure instead of success.
            return GetViewModel() && viewModel.Save();
        }

        #endregion

        /// <summary>
        /// Добавление записи с данными о налете ВС (макет)
        /// </summary>
        public void AddNaletVS(Action editCompleted)
        {
            if (GetViewModel())
            {
                viewModel.AddNaletVS(ChangeIsDirty, editCompleted);
            }
            // Marked dirty even when no view model was found and no card opened.
            IsDirtyVS = true;
        }

        /// <summary>
        /// Редактирование записи с данными о налете ВС (макет)
        /// </summary>
        public void EditNaletVS(Action addCompleted)
        {
            if (GetViewModel())
            {
                // выделенные записи
                viewModel.EditNaletVS(ctrGrid.SelectedItems, ChangeIsDirty, addCompleted);
            }

            // Also set when no record was selected and the view model returned without opening a
            // card.
            IsDirtyVS = true;
        }

        /// <summary>
        /// Удаление выделенных записей с данными о налете ВС (макет)
        /// </summary>
        public void DeleteNaletVS()
        {
            if (GetViewModel())
            {
                // выделенные записи
                viewModel.DeleteNaletVS(ctrGrid.SelectedItems);
            }
        }

        /// <summary>
        /// Устанавливаем пожар с данными о налетах ВС (макет)
        /// </summary>
        public void SetTempFire(Fires fires)
        {
            if (GetViewModel())
            {
                viewModel.SetTempFire(fires);
            }
        }

        /// <summary>
        /// Поиск ViewModel
        /// </summary>
        private bool GetViewModel()
        {
            // получаем ссылку на viewModel через ResourceLookup на основании x:Key=viewModelName в разметке
            if (viewModel != null)
            {
                return true;
            }

            // FindResource throws if the key is missing, so the null check only catches a resource
            // of another type.
            viewModel = FindResource("viewModel") as NaletVSControlViewModel;
            if (viewModel == null)
            {
                return false;
            }

            // подписываемся на PropertyChanged
            viewModel.PropertyChanged += viewModel_PropertyChanged;
            return true;
        }

        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "NaletWorkList")
            {
                // Runs on every list notification, including after deletes and edits from the
                // card.
                ItemsCount = viewModel.NaletWorkList.Count();
            }
        }

        /// <summary>
        /// Callback -- смена признака "грязности"
        /// </summary>
        private void ChangeIsDirty(bool value)
        {
            // The card calls this with false after its work finishes, which clears the flag set
            // when it was opened.
            IsDirtyVS = value;
        }
    }
}
