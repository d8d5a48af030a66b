using System;
using System.Windows;
using System.Windows.Controls;

using Priravo.Client.ViewModel;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Controls;
using Torsalin.Exceptions;

namespace Priravo.Controls.FireControls
{
    public partial class NaletVSCard : PersistablePageContent
    {
        private NaletVSCardViewModel viewModel;

        /// <summary>
        /// Событие, сообщающее о сохранении данных
        /// </summary>
        public event EventHandler DataSaved;

        /// <summary>
        /// Инициализация
        /// </summary>
        public override void Initialize(object data)
        {
            // Any other payload leaves viewModel null, and a later Save would then throw.
            var insideData = data as Tuple<string, NaletWorkModel, Action<NaletWorkModel>, CardEditMode>;
            if (insideData == null)
            {
                return;
            }

            // The card passes its own accessors so the view model can read and set the selection
            // in ctrNalet.
            viewModel = new NaletVSCardViewModel(insideData.Item1, insideData.Item2, insideData.Item3, insideData.Item4,
                SetNaletSelectedItem, GetNaletSelectedItem);

            // контекст данных устанавливается в коде, поскольку это признак активного обсервера,
            // что весьма выгодно с точки зрения быстродействия работы в часто вызываемых контролах
            DataContext = viewModel;
        }

        #region PersistablePageContent

        public override bool Save()
        {
            // DataSaved fires only after a successful save; a failed save returns false and raises
            // nothing.
            if (viewModel.Save())
            {
                if (DataSaved != null)
                    DataSaved(this, EventArgs.Empty);
                return true;
            }
            return false;
        }

        #endregion

        public NaletVSCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Установка выбранной модели ВС
        /// </summary>
        private void SetNaletSelectedItem(NaletModel model)
        {
            ctrNalet.NaletSelectedItem = model;
        }

        /// <summary>
        /// Получение выбранной модели ВС
        /// </summary>
        private NaletModel GetNaletSelectedItem()
        {
            return ctrNalet.NaletSelectedItem;
        }
    }
}
