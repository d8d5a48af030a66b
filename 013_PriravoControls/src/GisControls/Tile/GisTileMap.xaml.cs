/*
 * Hosts a tile map page around the shared MapController taken from MapCtr. Construction gives the
 * controller a new instance ID and falls back to the controller's default config when none is
 * passed. It also hooks map selection and registers the controller under "CurrentWebMap". The
 * config is applied and the map reloaded only once the page content has loaded. Activation
 * registers the controller again; unloading removes the registration, raises OnMapControlUnloaded
 * and unloads MapCtr.
 */
namespace Priravo.Controls.GisControls.Tile {
    using System;
    using System.Windows.Controls;
    using Torsalin.GenUI.Controls;
    using Torsalin.Gis.Tile;
    using System.Collections.Generic;

    using Torsalin.ReferenceCollector;
    using Data.Gis.Model.MapController;

    using Torsalin.Gis.Tile.Model;

    /// <summary>
    /// Interaction logic for GisTileMap.xaml
    /// </summary>
    public partial class GisTileMap : UIPageContent {
        private string title;
        private TileMapConfig tileMapConfig;
         
        public MapController MapController { get; set; }
         
        public GisTileMap(string title = null, TileMapConfig tileMapConfig = null) {
            InitializeComponent();
             
            this.tileMapConfig = tileMapConfig;
            this.title = title;

            MapController = MapCtr.MapController;
            MapController.InstanceID = Guid.NewGuid().ToString();

            if (this.tileMapConfig == null) {
                this.tileMapConfig = MapController.GetDefaultConfig();
            }


            MapController.OnSelect += MapController_OnSelect;

            RC.Register<IMapController>(MapController, "CurrentWebMap"); 
        }

        /// <summary>
        /// Selections go to the single GisInfoForm instance. The form is shown and focused only
        /// while it is hidden, and its flag is cleared so later selections just update its
        /// contents.
        /// </summary>
        private void MapController_OnSelect(List<Object> obj) {
            GisInfoForm gif = GisInfoForm.GetInstance();
            gif.Value_OnSelect(obj);
            if (gif.IsHide) {
                gif.Show();
                gif.Focus();
                gif.IsHide = false;
            }
        }

         
        public override void PageContentLoaded() {
            base.PageContentLoaded();
            
            // The config kept by the constructor is applied here, after load, and then the map is
            // reloaded.
            MapController.SetConfig(tileMapConfig);
            MapController.Reload(false, true);
        }

        public TileMapConfig GetTileMapConfig() {     
            return MapController.GetConfig();
        }

        /// <summary>
        /// This leaves MapController null, so it must come after the page has no further use for
        /// the controller.
        /// </summary>
        public void ReleaseAll() {
            MapController.OnSelect -= MapController_OnSelect; 
            this.MapController.Dispose();
            MapController = null;
        }

        public event Action<UIPageContent> OnMapControlUnloaded;
   
        public override void PageContentUnloaded() {
            RC.Unregister<IMapController>("CurrentWebMap");  
             
            if (OnMapControlUnloaded != null)
                OnMapControlUnloaded(this);

            MapCtr.Unload();
 
            base.PageContentUnloaded();
        }

        public override string GetPageTitle() {
            return this.title;
        }
 
        /// <summary>
        /// Registering again on activation points "CurrentWebMap" back at this page's controller
        /// when the user switches pages.
        /// </summary>
        public override void Activated() {
            base.Activated();
            RC.Register<IMapController>(MapController, "CurrentWebMap"); 
        }
    }
}
