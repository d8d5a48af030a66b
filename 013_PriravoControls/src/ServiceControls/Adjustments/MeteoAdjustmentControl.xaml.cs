/*
 * Edits meteo settings in a MeteoAdjustmentModel that IAdjustmentSaver fills on construction and
 * stores on Save. The constructor binds the model to mainGrid and fills two combo boxes from fixed
 * code-to-text maps whose keys 0 to 2 match the item indexes, so a selected index is stored
 * directly as the model value. Selection handlers write the index back, and choosing any
 * non-automatic mode also disables and clears the meteoscales option. Model changes mark the page
 * dirty until Save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Torsalin.UI.Adjustment;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.Logging;
using Torsalin.Common.Data;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;







namespace Priravo.Controls.ServiceControls.Adjustments
{
	///<summary>
	///Interaction logic for MeteoAdjustmentControl.xaml
	///</summary>
    public partial class MeteoAdjustmentControl : PersistablePageContent, IAdjustmentControl
	{
        IUIImageResolver imageResolver;

        private MeteoAdjustmentModel meteoAdjustmentInfo;

        public override string GetPageTitle()
        {
            return "Метеоинформация";
        }

        /// <summary>
        /// Matches only a key equal to this type's full name, so there is one page per control
        /// type; a null key never matches.
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            if (key == null)
                return false;
            return string.Equals(key, GetType().FullName);
        }
        
        #region ISavable members
        /// <summary>
        /// With no saver the returned dictionary is empty and IsDirty stays as it was; the catch
        /// blocks pass every exception on unchanged.
        /// </summary>
        public Dictionary<string, object> Save()
        {
            try
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                IAdjustmentSaver providerSaver = RC.Get<IAdjustmentSaver>();
                if (providerSaver != null)
                {
                    providerSaver.Save(meteoAdjustmentInfo, null, null);
                    this.IsDirty = false;
                    result.Add("CONSTMeteoAdjustmentNotification", meteoAdjustmentInfo);
                }
                return result;
            }
            catch (UIException exc)
            {
                throw;
            }
            catch (TorsalinException exc)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw;
            }
        }
        #endregion
#region AdjustmentControl Members

        public string Header
        {
            get { return "Метеоинформация";  }
        }

        public ImageSource Source
        {
            get { return imageResolver.Resolve("meteo2.ico", 24); }
        }

        public bool IsScrollable { get { return false; } }

#endregion

        public MeteoAdjustmentControl()
		{
			InitializeComponent();
            imageResolver = RC.GetUnsafe<IUIImageResolver>();
            IAdjustmentSaver adjustmentSaver = RC.Get<IAdjustmentSaver>();
            meteoAdjustmentInfo = new MeteoAdjustmentModel();
           
            Dictionary<int, string> meteoAutoList = new Dictionary<int, string>()
            {
                { 0, "Автоматический (импорт из ИСДМ-Рослесхоз)" },
                { 1, "Ручной ввод значений КПО" },
                { 2, "Ручной ввод метеоинформации" }
            };
            Dictionary<int, string> meteoMethod = new Dictionary<int, string>()
            {
                { 0, "По местным шкалам (методика Нестерова)" },
                { 1, "ПВ-1 (на основе влажности напочвенного покрова)" },
                { 2, "ПВ-2 (на основе влажности лесной подстилки)" }
            };

            if (adjustmentSaver != null)
            {
                adjustmentSaver.Fill(meteoAdjustmentInfo, null, null);
            }
            this.mainGrid.DataContext = meteoAdjustmentInfo;
            cmbMeteoAuto.ItemsSource = meteoAutoList;
            cmbMeteoAuto.SelectedValuePath = "Key";
            cmbMeteoAuto.DisplayMemberPath = "Value";
            // The index assignment relies on the stored value being 0 to 2, which is the position
            // of the same key in the map.
            cmbMeteoAuto.SelectedIndex = meteoAdjustmentInfo.MeteoAuto;
            cmbMeteoMethod.ItemsSource = meteoMethod;
            cmbMeteoMethod.SelectedValuePath = "Key";
            cmbMeteoMethod.DisplayMemberPath = "Value";
            cmbMeteoMethod.SelectedIndex = meteoAdjustmentInfo.MeteoMethod;

            // Subscribed last, so the values loaded above do not mark the page dirty.
            meteoAdjustmentInfo.PropertyChanged += (x, e) =>
            {
                this.IsDirty = true;
            };
        }

        /// <summary>
        /// Index 0 is the automatic mode; any other mode greys out the meteoscales option and sets
        /// its flag false, which also marks the page dirty.
        /// </summary>
        private void cmbMeteoAuto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            meteoAdjustmentInfo.MeteoAuto = cmbMeteoAuto.SelectedIndex;
            if (meteoAdjustmentInfo.MeteoAuto == 0)
            {
                chkUseMeteoscales.IsEnabled = true;
                tblUseMeteoscales.Foreground = Brushes.Black;
            }
            else
            {
                chkUseMeteoscales.IsEnabled = false;
                tblUseMeteoscales.Foreground = Brushes.DarkGray;
                meteoAdjustmentInfo.MeteoUseMeteoscales = false;
            }
        }

        /// <summary>
        /// Stores the index as the method code, since key and index coincide.
        /// </summary>
        private void cmbMeteoMethod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            meteoAdjustmentInfo.MeteoMethod = cmbMeteoMethod.SelectedIndex;
        }
    }
}
