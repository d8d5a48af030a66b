/*
 * A card that shows or creates one record through RecievedDataCopyCardViewModel. Initialize makes
 * a fresh view model the DataContext. In Preview mode it loads by a string id, and in Insert mode
 * it calls LoadData with null. Save passes the work to the view model and raises PrimaryDataSaved
 * only on success. GetPrimaryData and GetPrimaryTitle give the host the edited object's id and
 * name.
 */
using Priravo.Controls.ServiceControls.ViewModel;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Part;
using System;
using System.Collections.Generic;

namespace Priravo.Controls.ServiceControls
{
    public partial class RecievedDataCopyCard : PersistablePart, IPrimaryPart
    {
        /// <summary>
        /// ViewModel карточки просмотра/редактирования тиражирования
        /// </summary>
        private RecievedDataCopyCardViewModel viewModel;
        /// <summary>
        /// The GUID suffix makes the name different for each card instance, so cards open at the
        /// same time do not share it.
        /// </summary>
        private readonly string _uniqueTextBlockUniwidthName = $"uniqTextBlockName{Guid.NewGuid()}";
        public string UniqueTextBlockUniwidthName { get { return _uniqueTextBlockUniwidthName; } }

        /// <summary>
        /// Kept so that the title can still tell Insert mode apart once EditedObject exists.
        /// </summary>
        private CardEditMode edit;
        #region Фабрика объектов
        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public RecievedDataCopyCard(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();
        }
        #endregion

        #region Реализация абстрактных методов базового класса
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            edit = editMode;
            var id = data as string;

            this.viewModel = new RecievedDataCopyCardViewModel();
            this.DataContext = viewModel;
            // Other modes, or Preview when data is not a string, leave the view model unloaded.
            if (editMode == CardEditMode.Preview && id != null)
                this.viewModel.LoadData((string)id);
            if (editMode == CardEditMode.Insert)
                this.viewModel.LoadData(null);
        }

        public override bool Save()
        {
            var result = viewModel.Save();
            if (result && this.PrimaryDataSaved != null)
            {
                this.PrimaryDataSaved(this, new EventArgs());
            }
            return result;
        }

        #endregion
        public event EventHandler PrimaryDataSaved;

        public object GetPrimaryData()
        {
            if (viewModel == null)
                return null;
            // Returns null before Initialize has run. After that it reads the id of the loaded
            // object.
            return viewModel.EditedObject.id;
        }

        public string GetPrimaryTitle()
        {
            if (viewModel == null)
                return "Ошибка загрузки";

            // Since edit is never changed after Initialize, an Insert card keeps the generic title
            // even after a successful save.
            if (viewModel.EditedObject == null || edit == CardEditMode.Insert)
                return "Тиражирование";
            return viewModel.EditedObject.cName.Trim();
        }
    }
}
