/*
 * Keeps one shared, lazily created storage that maps string IDs to map controllers, creating a
 * controller the first time its ID is requested and announcing it through an event. Each stored
 * controller is subscribed to its own disposal event, so a controller that disposes itself is
 * unsubscribed and dropped from the dictionary. Construction registers a quick map saver in the
 * reference collector unless one is already registered. Disposal disposes every stored controller,
 * clears the shared instance and unregisters the saver.
 */
using System;
using System.Collections.Generic;
using Data.Gis.Model.MapController;
using Data.Gis.Services.Interfaces;
using Torsalin.ReferenceCollector;

namespace Torsalin.Gis.MapX
{
    /// <summary>
    /// Класс хранилище для контроллеров карт
    /// </summary>
    public class MapControllersStorage : IMapControllersStorage
    {
        private static MapControllersStorage _Instance = null;
        public event Action<IMapController> OnNewMapControllerCreated;
        private bool _disposed = false;

        /// <summary>
        /// Возвращает ИнстанцИю класса-хранилища
        /// </summary>
        /// <returns></returns>
        public static MapControllersStorage GetInstance()
        {
            // Built on first call; once Dispose has cleared the shared field, the next call builds
            // a fresh storage.
            if (_Instance == null)
            {
                _Instance = new MapControllersStorage();
            }
            return _Instance;
        }

        /// <summary>
        /// Хранилище карт
        /// </summary>
        public Dictionary<string, IMapController> MapControllers
        {
            get;
            set;
        }
        
        /// <summary>
        /// получить контроллер карты для определенного ID
        /// если такого нет, то он создается
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IMapController GetMapController(string ID)
        {
            if (!this.MapControllers.ContainsKey(ID))
            {
                this.MapControllers[ID] = MapController.CreateInstance(ID);
                // Subscribers get the controller after it is stored but before the storage
                // subscribes to its disposal.
                if (OnNewMapControllerCreated != null) OnNewMapControllerCreated(this.MapControllers[ID]);
                this.MapControllers[ID].OnMapControllerDisposed+=new EventHandler(MapControllersStorage_OnMapControllerDisposed);
            }
            return this.MapControllers[ID];
        }

        void MapControllersStorage_OnMapControllerDisposed(object sender, EventArgs e)
        {
            IMapController map = sender as IMapController;
            // Removal uses the default disposeController of false, so a controller that is already
            // disposing is not disposed a second time.
            map.OnMapControllerDisposed -= MapControllersStorage_OnMapControllerDisposed;
            this.RemoveMapController(map.GetInstanceID());
        }

        /// <summary>
        /// Удалить контроллер из хранилища
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="disposeController">True, вызвать метод Dispose();</param>
        public void RemoveMapController(string ID, bool disposeController = false)
        {
            if (this.MapControllers.ContainsKey(ID))
            {
                if (disposeController)
                    this.MapControllers[ID].Dispose();
                this.MapControllers.Remove(ID);
            }
        }

        private MapControllersStorage() 
        {
            MapControllers = new Dictionary<string, IMapController>();
            if (!RC.IsRegistered<IQuickMapSaver>())
                RC.Register<IQuickMapSaver>(new Data.Gis.Services.Controllers.QuickMapSaver());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.   
                    foreach (var kv in this.MapControllers)
                    {
                        // Unsubscribing first keeps the disposal handler from removing entries
                        // from the dictionary while it is being enumerated.
                        kv.Value.OnMapControllerDisposed -= MapControllersStorage_OnMapControllerDisposed;
                        kv.Value.Dispose();
                    }
                    this.MapControllers.Clear();
                    // The dictionary is null after disposal, so this object is not reused.
                    this.MapControllers = null;
                    // Only clears the shared field if it still points at this object.
                    if (_Instance == this)
                        _Instance = null;
                    if (RC.IsRegistered<IQuickMapSaver>())
                        RC.Unregister<IQuickMapSaver>();
                }
                // Set even when called with false, so later calls do nothing.
                _disposed = true;
            }
        }
    }
}
