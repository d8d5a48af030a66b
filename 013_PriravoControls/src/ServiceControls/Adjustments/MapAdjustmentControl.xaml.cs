/*
 * Settings page for map options, bound to a GisAdjustmentInfo that is filled from the adjustment
 * saver at construction. Model changes mark the page dirty through a named handler, which
 * PageContentUnloaded removes. Save writes the model back and returns it under the key
 * GisAdjustment. A button resets the web map to its default. It closes an open tile-map page after
 * the user confirms, then deletes the tile-map configuration file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Priravo.Client.Interfaces;
using Priravo.Controls.GisControls.Tile;
using Priravo.Common.Model.Adjustments;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using WindowState = System.Windows.WindowState;

namespace Priravo.Controls.ServiceControls.Adjustments
{
    /// <summary>
    ///     Interaction logic for MapAdjustmentControl.xaml
    /// </summary>
    public partial class MapAdjustmentControl : IAdjustmentControl
    {
        private GisAdjustmentInfo gisAdjustmentModel;

        public MapAdjustmentControl()
        {
            this.InitializeComponent();
            this.gisAdjustmentModel = new GisAdjustmentInfo();
            // заполнение модели текущими данными
            RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>().Fill(this.gisAdjustmentModel);
            // A named handler rather than a lambda, so that PageContentUnloaded can detach it.
            this.gisAdjustmentModel.PropertyChanged += this.NaletAdjustmentModelPropertyChanged;
            this.DataContext = this.gisAdjustmentModel;
        }

        private void NaletAdjustmentModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsDirty = true;
        }

        /// <summary>
        /// Detaching after the base call stops model changes from marking an unloaded page dirty.
        /// </summary>
        public override void PageContentUnloaded()
        {
            base.PageContentUnloaded();
            this.gisAdjustmentModel.PropertyChanged -= this.NaletAdjustmentModelPropertyChanged;
        }

        public override string GetPageTitle()
        {
            return "Карта";
        }

        /// <summary>
        /// Matches on the full type name only; the data argument is ignored.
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

                Dictionary<string, object> res = new Dictionary<string, object>();
                // осуществление сохранения параметров настройки карты
                Torsalin.Interfaces.Environment.IAdjustmentSaver saver = Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>();
                if (saver != null)
                {
                    saver.Save(this.gisAdjustmentModel);
                    res.Add("GisAdjustment", this.gisAdjustmentModel);
                }

                // The flag is cleared even when no saver is registered and nothing was written;
                // the returned dictionary is then empty.
                IsDirty = false;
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

        /// <summary>
        /// The header and the page title share the same text through GetPageTitle.
        /// </summary>
        public string Header
        {
            get { return GetPageTitle(); }
        }

        public ImageSource Source
        {
            get { return RC.Get<Torsalin.GenUI.Interfaces.IUIImageResolver>().Resolve("earth_location.ico", 24); }
            
        }

        public bool IsShowMapBehaviorSettings => true;

        public bool IsScrollable => false;

        private void SetWebMapDefaultCommandClick(object sender, RoutedEventArgs e)
        {
            // Open web-map pages are found by the full type name of GisTileMap.
            var gisLinkages = RC.Get<Torsalin.GenUI.Interfaces.IUIPageManager>().Find(typeof(GisTileMap).FullName);

            if(gisLinkages is not null
                && gisLinkages.Any() is true)
            {
                // Answering No leaves the page open and the configuration file in place.
                if(MessageBox.Show("Открытая вкладка с Web-картой будет автоматически закрыта. Продолжить?",
                    "Уведомление",
                    MessageBoxButton.YesNo) is MessageBoxResult.No)
                {
                    return;
                }

                // Only the first matching page is closed.
                gisLinkages.First().Close(false);
            }

            try
            {
                // The configuration file is deleted only when it exists; any error while checking
                // or deleting is logged and not rethrown, so the click handler does not throw.
                if(File.Exists(Torsalin.GisLogic.MapResolver.TileMapConfig))
                {
                    File.Delete(Torsalin.GisLogic.MapResolver.TileMapConfig);
                }
            }
            catch (Exception exc)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(exc, true);
            }
        }
    }
}
