/*
 * Settings page for emergency notification options, bound to an EmergencyAdjustmentModel that is
 * filled from the adjustment saver at construction. Any property change on the model marks the
 * page dirty, and Save writes the model back through the same saver and clears the flag. Before
 * saving, an enabled regional emergency control requires imported fire-hazard analytic rates;
 * without them a UIException stops the save. The page identifies itself by its full type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Priravo.Common.Model;

using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.GenUI.Helper;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;

namespace Priravo.Controls.ServiceControls.Adjustments
{
    /// <summary>
    ///     Interaction logic for EmergencyAdjustmentControl.xaml
    /// </summary>
    public partial class EmergencyAdjustmentControl : IAdjustmentControl
    {
        /// <summary>
        /// Resolves icons relative to the Images folder of the Priravo.Controls assembly.
        /// </summary>
        private WPFImageResolver imageResolver;

        private EmergencyAdjustmentModel emergencyAdjustmentInfo;

        public override string GetPageTitle()
        {
            return this.Header;
        }

        /// <summary>
        /// The data argument is ignored: a page of this type counts as the same page whenever the
        /// key equals its full type name.
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            if (key == null)
            {
                return false;
            }

            return String.Equals(key, this.GetType().FullName);
        }

        public Dictionary<string, object> Save()
        {
            try
            {
                
                // Проверка инициализации аналитических показателей пожарной опасности

                if (this.emergencyAdjustmentInfo.RegionalEmergencyControl)
                {
                    // When no context is returned, the analytic-rate check is skipped and the save
                    // goes on.
                    var context = RC.GetContext<YasenOldEntities>();
                    if (context != null)
                    {
                        // All rows are loaded only to test that at least one exists; an empty list
                        // blocks the save.
                        var analyticSprs = context.GetList<AnalyticRate>().ToList();
                        if (!analyticSprs.Any())
                        {
                            throw new UIException("Не удалось выполнить сохранение", "Для оповещения о ЧС регионального характера необходимо произвести импорт аналитических показателей пожарной опасности в справочнике \"Аналитические показатели\" в окне \"Справочники\".");
                        } 
                    }
                }


                Dictionary<string, object> res = new Dictionary<string, object>();
                // осуществление сохранения параметров настройки ЧС
                Torsalin.Interfaces.Environment.IAdjustmentSaver saver = Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>();
                // Without a registered saver nothing is saved, IsDirty stays set and an empty
                // dictionary is returned.
                if (saver != null)
                {
                    saver.Save(this.emergencyAdjustmentInfo);
                    IsDirty = false;
                    // The saved model is returned under this key to the caller of Save.
                    res.Add("CONSTEmergencyAdjustmentNotification", this.emergencyAdjustmentInfo);
                }

                return res;
            }
            catch (Torsalin.Exceptions.UIException)
            {
                throw;
            }
            catch (Torsalin.Exceptions.TorsalinException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public string Header
        {
            get { return "ЧС, угрозы и ПОО"; }
        }

        public ImageSource Source
        {
            get { return this.imageResolver.Resolve("warning_orange.ico", 24); }
        }

        public bool IsScrollable => false;

        public EmergencyAdjustmentControl()
        {
            this.InitializeComponent();
            this.imageResolver = new WPFImageResolver("/Priravo.Controls;component/Images/");

            var saver = Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>();
            // The model exists even without a saver, and in that case it keeps its default values.
            this.emergencyAdjustmentInfo = new EmergencyAdjustmentModel();
            if (saver != null)
            {
                saver.Fill(this.emergencyAdjustmentInfo);    
            }
            this.mainGrid.DataContext = this.emergencyAdjustmentInfo;
            // A change to any property marks the page dirty until the next successful save.
            this.emergencyAdjustmentInfo.PropertyChanged += (x, e)=> IsDirty = true;
        }
    }
}
