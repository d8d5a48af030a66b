/*
 * Keeps one shared registry of map controllers keyed by string ID, reached through GetInstance.
 * Callers look up or remove controllers by ID, optionally disposing them. Disposing the registry
 * disposes every held controller and resets the shared instance.
 */
using Data.Gis.Model;
using Data.Gis.Model.MapController;
using System;
using System.Collections.Generic;

namespace Torsalin.Gis.Tile
{
    public class MapControllersStorage : IMapControllersStorage, IDisposable
    {
        private static MapControllersStorage _instance;

        private bool disposed = false;

        /// <summary>
        /// The instance is created on the first call; after Dispose clears _instance, the next call
        /// builds a fresh, empty registry.
        /// </summary>
        public static MapControllersStorage GetInstance()
        {
            if (_instance == null)
            {
                _instance = new MapControllersStorage();
            }
            return _instance;
        }

        public event Action<IMapController> OnNewMapControllerCreated; 
        public Dictionary<string, IMapController> MapControllers { get; set; }
        /// <summary>
        /// This uses the dictionary indexer, so an unknown ID throws KeyNotFoundException rather
        /// than returning null.
        /// </summary>
        public IMapController GetMapController(string id)
        {
            return MapControllers[id];
        }

        /// <summary>
        /// The handler detaches itself, then drops the sender's entry without disposing it again,
        /// since disposeController defaults to false.
        /// </summary>
        private void MapControllersStorage_OnMapControllerDisposed(object sender, EventArgs e)
        {
            IMapController mapController = sender as IMapController;
            if (mapController != null)
            {
                mapController.OnMapControllerDisposed -= MapControllersStorage_OnMapControllerDisposed;
                RemoveMapController(mapController.GetInstanceID());
            }
        }

        /// <summary>
        /// Unknown IDs are ignored; when disposeController is true, the controller is disposed
        /// before its entry is removed.
        /// </summary>
        public void RemoveMapController(string id, bool disposeController = false)
        {
            if (MapControllers.ContainsKey(id))
            {
                if (disposeController)
                {
                    MapControllers[id].Dispose();
                }
                MapControllers.Remove(id);
            }
        }

        private MapControllersStorage()
        {
            MapControllers = new Dictionary<string, IMapController>();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Each handler is detached before Dispose so that the disposal event cannot
                    // call RemoveMapController and change the dictionary mid-enumeration.
                    foreach (var item in MapControllers)
                    {
                        item.Value.OnMapControllerDisposed -= MapControllersStorage_OnMapControllerDisposed;
                        item.Value.Dispose();
                    }
                    MapControllers.Clear();
                    MapControllers = null;
                    if (_instance == this)
                        _instance = null;
                }

                // The flag is set even when disposing is false, so later calls do nothing.
                disposed = true;
            }
        }
    }
}
