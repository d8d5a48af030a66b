/*
 * Keeps map controllers of two kinds, web (tile) and MapX, each in a storage that the constructor
 * registers with one MapControllersStorageManager. GetMapController finds the storage for a type
 * and, when it holds no controllers yet, calls the matching parameterless Create method before
 * returning the storage's current controller. Each Create method reads a relative settings path
 * from the reference manager and resolves it against the folder of the executable's configuration
 * file. It throws if that file is missing, and adds a controller only when none in the storage was
 * built from the same path.
 */
using System;
using System.Linq;
using Torsalin.GenUI.Interfaces;
using Data.Gis.Model.MapController;

namespace Torsalin.GisLogic
{
    public class MapResolver : IDisposable, IMapResolver
    {
        public const string CONSTCurrentWebMap = "CurrentWebMap";
        public const string CONSTCurrentMapX = "CurrentMapX";
        public const string CONSTPrimaryMapX = "PrimaryMapX";
        public const string CONSTNavigationMapX = "NavigationMapX";
        public const string CONSTYasenFiresMapX = "YasenFiresMapX";
        public const string CONSTISDMFiresMapX = "ISDMFiresMapX";
        public const string CONSTISDMMeteoMapX = "MeteoMapX";
        /// <summary>
        /// Static, so one value is shared by every MapResolver instance.
        /// </summary>
        private static string _tileMapConfig;
        /// <summary>
        /// Copied into the activation parameters of each new controller, so a changed value reaches
        /// only controllers created by later Create calls.
        /// </summary>
        int maxMapCount;
        // The MapX controller is 022's; the web (tile) controller is 004's, which builds on this part, so it is found by name.
        static readonly Type WebMapControllerType = Type.GetType("Torsalin.Gis.Tile.MapController, Torsalin.Gis.Tile");
        MapControllersStorageManager mapStorMan;

        public static string TileMapConfig
        {
            get
            {
                return _tileMapConfig;
            }
            set
            {
                _tileMapConfig = value;
            }
        }

        public int MaxMapCount
        {
            get { return maxMapCount; }
            set { maxMapCount = value; }
        }

        /// <summary>
        /// The storage manager is built here, so the other members can use mapStorMan right after
        /// construction; with no argument the count is 5.
        /// </summary>
        public MapResolver(int maxMapCount = 5)
        {
            this.maxMapCount = maxMapCount;
            InitializeMapControllersStorageManager();
        }
        /// <summary>
        /// Resolves GIS/WEBMapPath against the folder holding the executable's .config file: with a
        /// config at C:\App\App.exe.config and a setting of Maps\web.xml the result is
        /// C:\App\Maps\web.xml, while a rooted setting comes back unchanged from Path.Combine.
        /// </summary>
        private string WebMapFilePath
        {
            get
            {
                var factory = UIFactory.GetFactoryFor<IRefManagerUIFactory>();
                var config = factory.CreateRefManager();
                var relPath = config["GIS/WEBMapPath"];
                var settMan = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                
                var baseDir = settMan.FilePath;
                var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(baseDir), relPath);
                return path;
            }
        }
        /// <summary>
        /// Same resolution as WebMapFilePath, for the GIS/MapXMapPath setting; the Create methods
        /// repeat this computation inline rather than reading either property.
        /// </summary>
        private string MapXFilePath
        {
            get
            {
                var factory = UIFactory.GetFactoryFor<IRefManagerUIFactory>();
                var config = factory.CreateRefManager();
                var relPath = config["GIS/MapXMapPath"];
                var settMan = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

                var baseDir = settMan.FilePath;
                var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(baseDir), relPath);
                return path;
            }
        }
        /// <summary>
        /// True only when the MapX storage holds at least two controllers; a single controller
        /// gives false.
        /// </summary>
        public bool IsMapXContains
        {
            get
            {
                var storage = mapStorMan[typeof(Torsalin.Gis.MapX.MapController)];
                return storage != null && storage.AssociatedMapControllers.Count > 1;
            }
        }
        /// <summary>
        /// Same two-controller test, applied to the web storage.
        /// </summary>
        public bool IsWebMapContains
        {
            get
            {
                var storage = mapStorMan[WebMapControllerType];
                return storage != null && storage.AssociatedMapControllers.Count > 1;
            }
        }
        private void InitializeMapControllersStorageManager()
        {
            mapStorMan = new MapControllersStorageManager();
            // Type.GetType returns null when the tile assembly cannot be loaded, so the type
            // registered for "web" is then null.
            mapStorMan.RegisterMapController(WebMapControllerType, "web");
            mapStorMan.RegisterMapController(typeof(Torsalin.Gis.MapX.MapController), "mapx");
        }
        /// <summary>
        /// Returns null for a null or unregistered type. An empty storage is filled first through
        /// CreateWebMap() or CreateMapX(), so this call can throw InvalidOperationException when
        /// the settings file is missing; a storage that already has controllers gets nothing new.
        /// </summary>
        public Data.Gis.Model.MapController.IMapController GetMapController(Type controllerType)
        {
            if (controllerType == null)
                return null;
            // Matches the registered type exactly; a subclass of the requested type finds no
            // storage.
            var storage = mapStorMan.Where(x => x.MapControllerType == controllerType).FirstOrDefault();
            if (storage == null)
                return null;
            if (storage.AssociatedMapControllers.Count == 0)
            {
                if (controllerType == WebMapControllerType)
                    CreateWebMap();
                if (controllerType == typeof(Torsalin.Gis.MapX.MapController))
                    CreateMapX();
            }
            return storage.CurrentMapController;
        }
        /// <summary>
        /// Counts the controllers in the storage for the type, giving 0 when the manager is null or
        /// the type is not registered. Unlike GetMapController, it never creates a controller.
        /// </summary>
        public int GetCountMap(Type controllerType)
        {
            if (mapStorMan == null)
                return 0;
            var storage = mapStorMan.Where(x => x.MapControllerType == controllerType).FirstOrDefault();
            if (storage == null)
                return 0;
            return storage.AssociatedMapControllers.Count;
        }

        /// <summary>
        /// Matches by reference, not by equality. Only the first storage holding the controller is
        /// changed and the loop stops there; a controller found nowhere leaves every storage as it
        /// was. The controller is disposed only when disposeController is true, otherwise it stays
        /// alive for the caller.
        /// </summary>
        public void RemoveMapController(Data.Gis.Model.MapController.IMapController mapController, bool disposeController = false)
        {
            foreach (var stor in mapStorMan)
            {
                var contr = stor.
                    AssociatedMapControllers.
                    Where(mc => object.ReferenceEquals(mc, mapController)).
                    FirstOrDefault();
                if (contr == null)
                    continue;
                stor.AssociatedMapControllers.Remove(contr);
                stor.DeActivateMapController(contr);
                if (disposeController)
                    contr.Dispose();
                break;
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            // Follows the standard dispose pattern; this class declares no finalizer of its own.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// With disposing true, each storage is disposed, then the manager is cleared and disposed;
        /// IsDisposed is set in either case.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var mapController in mapStorMan)
                    mapController.Dispose();
                mapStorMan.Clear();
                mapStorMan.Dispose();

            }
            IsDisposed = true;
        }
        public bool IsDisposed { get; private set; }
        #endregion

        /// <summary>
        /// Throws InvalidOperationException when the configured settings file does not exist. A new
        /// controller is added only if no existing one was created from the same settings path,
        /// so repeated calls for one file add nothing, whatever the title.
        /// </summary>
        public virtual void CreateMapX(string title)
        {
            var factory = UIFactory.GetFactoryFor<IRefManagerUIFactory>();
            var config = factory.CreateRefManager();
            var relPath = config["GIS/MapXMapPath"];
            var settMan = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

            var baseDir = settMan.FilePath;
            var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(baseDir), relPath);
            // The existence check comes before any lookup, so a missing file throws even when a
            // controller for that path already exists.
            if (!System.IO.File.Exists(path))
                throw new InvalidOperationException("Не найден путь к файлу настроек");

            // The provider receives, in this order, the title, the settings path, MaxMapCount and
            // a fresh Guid, so every created controller gets a new identifier.
            object[] activationParams = { title, path, this.MaxMapCount, Guid.NewGuid() };

            var mapContrStor = mapStorMan[typeof(Torsalin.Gis.MapX.MapController)];
            var mapController = (IMapController)
            mapContrStor.
            AssociatedMapControllers.
            Where(x =>
            {
                // The settings path is the one the controller was created from; one created
                // otherwise has none, so it cannot stop a new controller from being added.
                return mapContrStor.GetSettingPath(x) == path;
            }).
            FirstOrDefault();
            if (mapController == null)
                mapContrStor.AddMapControllerInstance(mapContrStor.AssociatedMapControllerProvider.CreateController(activationParams));
        }

        /// <summary>
        /// Same as CreateMapX(title), but for the WebMap storage and the GIS/WEBMapPath setting.
        /// Duplicates are detected through the settings path a controller was created from.
        /// </summary>
        public virtual void CreateWebMap(string title)
        {
            var factory = UIFactory.GetFactoryFor<IRefManagerUIFactory>();
            var config = factory.CreateRefManager();
            var relPath = config["GIS/WEBMapPath"];
            var settMan = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

            var baseDir = settMan.FilePath;
            var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(baseDir), relPath);
            if (!System.IO.File.Exists(path))
                throw new InvalidOperationException("Не найден путь к файлу настроек");

            object[] activationParams = { title, path, this.MaxMapCount, Guid.NewGuid() };

            var mapContrStor = mapStorMan[WebMapControllerType];
            var mapController = (IMapController)
            mapContrStor.
            AssociatedMapControllers.
            Where(x =>
            {
                return mapContrStor.GetSettingPath(x) == path;
            }).
            FirstOrDefault();
            if (mapController == null)
                mapContrStor.AddMapControllerInstance(mapContrStor.AssociatedMapControllerProvider.CreateController(activationParams));
        }

        /// <summary>
        /// Untitled variant that GetMapController calls for an empty web storage; the new
        /// controller gets an empty title.
        /// </summary>
        public virtual void CreateWebMap()
        {
            var factory = UIFactory.GetFactoryFor<IRefManagerUIFactory>();
            var config = factory.CreateRefManager();
            var relPath = config["GIS/WEBMapPath"];
            var settMan = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

            var baseDir = settMan.FilePath;
            var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(baseDir), relPath);
            if (!System.IO.File.Exists(path))
                throw new InvalidOperationException("Не найден путь к файлу настроек");

            object[] activationParams = { "", path, this.MaxMapCount, Guid.NewGuid() };

            var mapContrStor = mapStorMan[WebMapControllerType];
            var mapController = (IMapController)
            mapContrStor.
            AssociatedMapControllers.
            Where(x =>
            {
                return mapContrStor.GetSettingPath(x) == path;
            }).
            FirstOrDefault();
            if (mapController == null)
                mapContrStor.AddMapControllerInstance(mapContrStor.AssociatedMapControllerProvider.CreateController(activationParams));
        }

        /// <summary>
        /// Untitled MapX variant used by GetMapController. Apart from the empty title it matches
        /// CreateMapX(title), including the same-path check, so a titled controller built from the
        /// same file prevents a new one.
        /// </summary>
        public virtual void CreateMapX()
        {
            var factory = UIFactory.GetFactoryFor<IRefManagerUIFactory>();
            var config = factory.CreateRefManager();
            var relPath = config["GIS/MapXMapPath"];
            var settMan = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

            var baseDir = settMan.FilePath;
            var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(baseDir), relPath);
            if (!System.IO.File.Exists(path))
                throw new InvalidOperationException("Не найден путь к файлу настроек");
           
            object[] activationParams = { "", path, this.MaxMapCount, Guid.NewGuid() };

            var mapContrStor = mapStorMan[typeof(Torsalin.Gis.MapX.MapController)];
            var mapController = (IMapController)
            mapContrStor.
            AssociatedMapControllers.
            Where(x =>
            {
                return mapContrStor.GetSettingPath(x) == path;
            }).
            FirstOrDefault();
            if (mapController == null)
                mapContrStor.AddMapControllerInstance(mapContrStor.AssociatedMapControllerProvider.CreateController(activationParams));
        }

        /// <summary>
        /// Finds the first storage holding any controller whose title equals the argument and
        /// returns that storage's CurrentMapController, which need not be the controller that
        /// matched; returns null when no title matches.
        /// </summary>
        public virtual IMapController GetMapControllerByTitle(string title)
        {
            var mapController = mapStorMan.Where(x=>x.AssociatedMapControllers.Where(y => x.GetTitle(y) == title)
                                .FirstOrDefault() != null).FirstOrDefault();
            if (mapController == null)
                return null;
            return mapController.CurrentMapController;
        }
    }
}
