using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data.Gis.Model.MapController;

namespace Torsalin.GisLogic
{
    /// <summary>
    /// The storages MapResolver keeps, one per registered controller type, found by that type.
    /// </summary>
    public class MapControllersStorageManager : IEnumerable<MapControllersTypeStorage>, IDisposable
    {
        private readonly List<MapControllersTypeStorage> storages = new List<MapControllersTypeStorage>();

        /// <summary>
        /// The storage of a controller type, or null when that type is not registered.
        /// </summary>
        public MapControllersTypeStorage this[Type controllerType]
        {
            get { return storages.FirstOrDefault(s => s.MapControllerType == controllerType); }
        }

        public void RegisterMapController(Type controllerType, string name)
        {
            storages.Add(new MapControllersTypeStorage(controllerType, name));
        }

        public void Clear()
        {
            storages.Clear();
        }

        public void Dispose()
        {
            Clear();
        }

        public IEnumerator<MapControllersTypeStorage> GetEnumerator() { return storages.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// The controllers of one type: the last one added is the current one.
    /// </summary>
    public class MapControllersTypeStorage : IDisposable
    {
        public MapControllersTypeStorage(Type controllerType, string name)
        {
            MapControllerType = controllerType;
            Name = name;
            AssociatedMapControllers = new List<IMapController>();
            AssociatedMapControllerProvider = new MapControllerProvider(controllerType);
        }

        public Type MapControllerType { get; private set; }
        public string Name { get; private set; }
        public List<IMapController> AssociatedMapControllers { get; private set; }
        public MapControllerProvider AssociatedMapControllerProvider { get; private set; }
        public IMapController CurrentMapController { get; private set; }

        public void AddMapControllerInstance(IMapController controller)
        {
            AssociatedMapControllers.Add(controller);
            CurrentMapController = controller;
        }

        /// <summary>
        /// When the current controller goes, the last one still held becomes current.
        /// </summary>
        public void DeActivateMapController(IMapController controller)
        {
            if (ReferenceEquals(CurrentMapController, controller))
                CurrentMapController = AssociatedMapControllers.LastOrDefault();
        }

        /// <summary>Title given when the controller was created (activation parameter 1).</summary>
        public string GetTitle(IMapController controller)
        {
            return AssociatedMapControllerProvider.GetActivationParam(controller, 0) as string;
        }

        /// <summary>Settings file the controller was created from (activation parameter 2).</summary>
        public string GetSettingPath(IMapController controller)
        {
            return AssociatedMapControllerProvider.GetActivationParam(controller, 1) as string;
        }

        public void Dispose()
        {
            foreach (var controller in AssociatedMapControllers.ToList())
                controller.Dispose();
            AssociatedMapControllers.Clear();
            CurrentMapController = null;
        }
    }

    /// <summary>
    /// Creates controllers of one type from the activation parameters (title, settings path, map
    /// limit, id): through the type's static CreateInstance(id) where it has one (the MapX
    /// controller), else through a constructor taking the parameters.
    /// </summary>
    public class MapControllerProvider
    {
        private readonly Type controllerType;
        private readonly Dictionary<IMapController, object[]> activations = new Dictionary<IMapController, object[]>();

        public MapControllerProvider(Type controllerType)
        {
            this.controllerType = controllerType;
        }

        public IMapController CreateController(object[] activationParams)
        {
            if (controllerType == null)
                throw new InvalidOperationException("Тип контроллера карты не найден");
            var factory = controllerType.GetMethod("CreateInstance", new[] { typeof(string) });
            var controller = (IMapController)(factory != null && factory.IsStatic
                ? factory.Invoke(null, new object[] { Convert.ToString(activationParams[activationParams.Length - 1]) })
                : Activator.CreateInstance(controllerType, activationParams));
            activations[controller] = activationParams;
            return controller;
        }

        public object GetActivationParam(IMapController controller, int index)
        {
            object[] p;
            return controller != null && activations.TryGetValue(controller, out p) && p.Length > index ? p[index] : null;
        }
    }
}
