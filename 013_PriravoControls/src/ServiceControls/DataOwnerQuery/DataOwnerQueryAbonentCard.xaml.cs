/*
 * Card part for editing one data-owner query abonent record through its view model. The host calls
 * Initialize with the record key, and the view model loads that record. Save hands off to the view
 * model and raises PrimaryDataSaved only when the save succeeds. GetPrimaryData and
 * GetPrimaryTitle then read the record's key and title from the same model.
 */
using Priravo.Controls.ServiceControls.DataOwnerQuery.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Torsalin.UI.MVVM;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.GenUI.Interfaces;

namespace Priravo.Controls.ServiceControls.DataOwnerQuery
{
	/// <summary>
    /// Карта вида запроса абонента (DataOwnerQueryAbonentCard.xaml)
	/// </summary>
	public partial class DataOwnerQueryAbonentCard : PersistablePart, IPrimaryPart
    {
        public ICommand saveCardCommand;

        private readonly DataOwnerQueryAbonentCardViewModel model;

		public DataOwnerQueryAbonentCard(PartDefinition partDefinition)
			: base(partDefinition)
		{
			this.InitializeComponent();
            model = new DataOwnerQueryAbonentCardViewModel();
            this.DataContext = model;
		}

		public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
		{
			// data is cast with as Guid?, so any value that is not a Guid reaches LoadData as
			// null.
			model.LoadData(data as Guid?, editMode, args);
		}

		public override bool Save()
		{
			var result = model.Save();
			// Subscribers hear about the save only on success; a failed save just returns false.
			if (result && PrimaryDataSaved != null)
			{
				PrimaryDataSaved(this, new EventArgs());
			}
			return result;
		}

		public ICommand SaveCardCommand
		{
			get
			{
				// The command is built on first access and then reused, and it discards Save's
				// result.
				return saveCardCommand ?? (saveCardCommand = new RelayCommand(() => { Save(); }));
			}
		}

        #region IPrimaryPart

        public event EventHandler PrimaryDataSaved;

        public object GetPrimaryData()
        {
            if (model.Doqa != null)
                return model.Doqa.DataOwnerQueryAbonentId;
            return null;
        }

        public string GetPrimaryTitle()
        {
            return model.Title;
        }

        #endregion
    }
}
