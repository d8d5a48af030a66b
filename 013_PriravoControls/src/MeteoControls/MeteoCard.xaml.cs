/*
 * Hosts the edit card for one meteo record. Initialize receives the record, a callback and an edit
 * mode, builds a MeteoCardViewModel from them and binds it as the DataContext. The page's IsDirty
 * flag follows the view model: it is copied on each view-model property change and also set
 * directly when grid editing begins. Save runs the view model's save before the base page save.
 * IsSameData lets the host decide whether a requested record is already open in this card. A KPO
 * text box handler limits input to one digit from 1 to 5.
 */
using Priravo.Client.ViewModel;

using Priravo.Controls.MeteoControls.ViewModels;
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;

namespace Priravo.Controls.MeteoControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;    
    using Xceed.Wpf.DataGrid;

    public partial class MeteoCard : PersistablePageContent
    {
        /// <summary>
        /// Callback taken from the Initialize tuple; the same delegate is also handed to the view
        /// model.
        /// </summary>
        private Action<Meteo> updateData;
        /// <summary>
        /// Null until Initialize gets a valid tuple; GetPageTitle and Save dereference it without a
        /// check.
        /// </summary>
        private MeteoCardViewModel viewModel;

        ///<inheritdoc />
        public override void Initialize(object data)
        {
            // Any other payload type leaves the card with no view model and no DataContext.
            var dataAndAction = data as Tuple<Meteo, Action<Meteo>, CardEditMode>;
            if (dataAndAction == null)
            {
                return;
            }

            this.updateData = dataAndAction.Item2;
            this.viewModel = new MeteoCardViewModel(dataAndAction.Item1, dataAndAction.Item2, dataAndAction.Item3);
            this.DataContext = this.viewModel;
            // Keeps the page's dirty flag in step with the view model, which owns the edit state.
            this.viewModel.PropertyChanged += this.viewModel_PropertyChanged;
        }

        private void viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs on every property change, not only IsDirty, so the flag is copied over whatever
            // changed.
            this.IsDirty = viewModel.IsDirty;
        }

        ///<inheritdoc />
        public override bool Save()
        {
            // The && short-circuits, so the base page save runs only if the view model save
            // returns true.
            return ((IPersistable)viewModel).Save() && base.Save();
        }

        /// <summary>
        /// Данные совпадают?
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public override bool IsSameData(string key, object data)
        {
            if (data == null)
            {
                return false;
            }

            var meteoVm = data as MeteoVM;
            if (meteoVm == null)
            {
                return false;
            }

            // Reads the bound DataContext rather than the field, so a card with no view model
            // reports false.
            var oldVm = this.DataContext as MeteoCardViewModel;
            if (oldVm == null || oldVm.Meteo == null)
            {
                return false;
            }

            // Either check is enough: a MeteoVM with a different id but the same Date still counts
            // as the same data.
            if (oldVm.Meteo.MeteoId == meteoVm.MeteoId || oldVm.Meteo.Date == meteoVm.Date)
            {
                return true;
            }

            return false;
        }

        public MeteoCard()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Получить заголовок страницы
        /// </summary>
        public override string GetPageTitle()
        {
            return this.viewModel.Title;
        }

        /// <summary>
        /// Обработка события окончания редактирования ячейки в Xceed-таблице
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CvsMeteo_OnCommittingEdit(object sender, DataGridItemCancelEventArgs e)
        {
            if (this.viewModel == null)
            {
                return;
            }

            // Marks the view model dirty; the commit itself is not cancelled.
            this.viewModel.IsDirty = true;
        }

        /// <summary>
        /// Событие ввода КПО в TextBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxKPO_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            if (textBox != null)
            {
                string origin = textBox.Text;
                string result = string.Empty;

                if (!string.IsNullOrEmpty(origin))
                {
                    // Caret at 1 means the new character went in at the start, so the first
                    // allowed digit is kept; otherwise the last one is. With "3" shown, typing 4
                    // at the end gives "34" with caret 2, which leaves "4"; typing 2 at the start
                    // gives "23" with caret 1, which leaves "2".
                    if (textBox.CaretIndex == 1)
                    {
                        foreach (char c in origin)
                        {
                            // Allowed digits are 1 to 5; typing only a 7 into an empty box leaves
                            // it empty.
                            if (char.IsDigit(c) && c < '6' && c > '0')
                            {
                                result = c.ToString();
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (char c in origin)
                        {
                            if (char.IsDigit(c) && c < '6' && c > '0')
                            {
                                result = c.ToString();
                            }
                        }
                    }
                }

                // Setting Text raises TextChanged again; a lone allowed digit maps to itself in
                // both branches, so the second pass changes nothing.
                textBox.Text = result;

                if (result.Length > 0)
                {
                    // Puts the caret after the single digit.
                    textBox.CaretIndex = 1;
                }
            }
        }

        /// <summary>
        /// Начато редактирование данных в таблице
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridCollectionViewSource_EditBegun(object sender, DataGridItemEventArgs e)
        {
            // Sets the page flag directly, while a committed edit sets the view model's flag.
            this.IsDirty = true;
        }
    }
}
