using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torsalin.Common.Collections;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.MapController;
using Data.Gis.Model.Style;

namespace Data.Gis.Model.Layer{
    /// <summary>
    /// Базовый класс реализующий интерфейс "ILayer"
    /// </summary>
    //Класс реализующий слой
    public class Layer : ILayer, IDraw, IDisposable {
        /// <summary>
        /// Объект для синхронизации
        /// </summary>
        private readonly object _geomLock = new object();

        /// <summary>
        /// Геометрический объект
        /// </summary>
        private GeometryDictionary _geometries;

        #region Properies
        /// <summary>
        /// Возвращает идентификатор объекта
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Любое значение идентификатора
        /// </summary>
        public object ID2 { get; set; }

        /// <summary>
        /// Именнованные свойства
        /// </summary>
        public List<KeyValuePair<string, object>> NamedProperties { get; set; }

        /// <summary>
        /// Получить или задать имя
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Получить или задать линейную протяженность  
        /// </summary>
        public GeoObject.Geometries.BoundingBox Extent{
            get
            {
                // Expands from an empty box. A layer with no geometries returns BoundingBox.Empty.
                var result = GeoObject.Geometries.BoundingBox.Empty;
                foreach (GeoObject.Geometries.Geometry geom in Geometries) {
                    result.ExpandToInclude(geom.GetBoundingBox());
                }
                return result;
            }
        }

        /// <summary>
        /// Порядок отрисовки при инициализации
        /// </summary>
        public int Order { get; set; }

        
        /// <summary>
        /// Возвращает тип слоя
        /// </summary>
        public LayerType LayerType { get; private set; }


        /// <summary>
        /// Возвращает перечень геометрических объектов
        /// </summary>
        public GeometryDictionary Geometries{
            get
            {
                // The lock guards only swapping the reference. Iterating or changing the returned
                // collection is not synchronized.
                lock (_geomLock) {
                    return _geometries;
                }
            }
            private set
            {
                lock (_geomLock) {
                    _geometries = value;
                }
            }
        }

        /// <summary>
        /// Доступен ли слой для выделения
        /// </summary>
        public bool Selectable { get; set; }
        

        /// <summary>
        /// Видимость подписи
        /// </summary>
        public bool LabelVisible { get; set; }
        

        /// <summary>
        /// Видимость подсказки
        /// </summary>
        public bool HintVisible { get; set; }
       

        /// <summary>
        /// Видимость
        ///</summary>
        public bool Visible { get; set; }
        
        /// <summary>
        /// Приоритет отрисовки
        /// </summary>
        public int DrawPriority { get;  set; }
        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name">Имя слоя</param>
        /// <param name="type">Тип слоя</param>
        public Layer(string name, LayerType type) {
            ID = Guid.NewGuid().ToString();
            Name = name;
            LayerType = type;
            Geometries = new GeometryDictionary();
            // New layers start visible, selectable, with labels and hints shown.
            HintVisible = LabelVisible = Selectable = Visible = true;
            NamedProperties = new List<KeyValuePair<string, object>>();
            
        }

        /// <summary>
        /// Получить подсказку объекта
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// Получить подпись объекта
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Отображаемое имя
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Очистить полностью при очистке карты. 
        /// Удаляет слой из списка слоёв.
        /// </summary>
        public bool DeleteWhenClear { get; set; }
        bool _disposed;
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing) {
            if(!_disposed) {
                if (disposing) {
                    //Удаление свойств
                    if (NamedProperties != null) {
                        // Disposes every disposable value in NamedProperties, so the layer takes
                        // ownership of them. Geometries are not disposed.
                        foreach (var kp in NamedProperties) {
                            var d = kp.Value as IDisposable;
                            if(d!=null)
                                d.Dispose();
                        }
                        NamedProperties.Clear();
                    }
                }
                _disposed = true;
            }
        }
    }
}

namespace Data.Gis.Model.Layer {
    /// <summary>
    /// Предоставляет управлениe слоями приложения
    /// </summary>
    public class LayerCollection : IDisposable, INotifyPropertyChanged {
        /// <summary>
        /// Получить все слои в приложении
        /// </summary>
        public NotifyPropertyChangedObservableCollection<Layer> Layers { get; private set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public LayerCollection() {
            this.Layers = new NotifyPropertyChangedObservableCollection<Layer>();
        }

        /// <summary>
        /// Добавление слоя
        /// </summary>
        /// <param name="name">Имя слоя</param>
        /// <param name="order">Порядок отрисовки</param>
        /// <param name="type">тип слоя</param>
        public void AddLayer(string name, int order, Data.Gis.Model.MapController.LayerType type) {
            Layer l = new Layer(name, type) { Order = order };
            this.AddLayer(l);
        }

        /// <summary>
        /// Добавление слоя
        /// </summary>
        /// <param name="layer">Слой</param>
        public void AddLayer(Layer layer) {
            lock(this) {
                // Count() forces the lazy Select to run. Layers at or after the new order shift up
                // by one, e.g. inserting at 2 into orders 0..3 makes 2,3 become 3,4.
                this.Layers.Where(l => l.Order >= layer.Order).Select(l => l.Order++).Count();
                 this.Layers.Add(layer);
            }

        }


        /// <summary>
        /// Удаление слоя
        /// </summary>
        /// <param name="name">Имя слоя</param>
        public void RemoveLayer(string name) {
            Layer lay = this.GetLayer(name);
            if(lay != null) {
                lock (this) {
                     // Closes the gap: every later layer drops by one. The layer being removed is
                     // also matched and decremented before it is taken out of the list.
                     this.Layers.Where(l => l.Order >= lay.Order).Select(l => l.Order--).Count();
                }
                // Removed outside the lock and without disposing; the caller still owns the
                // removed layer.
                this.Layers.Remove(lay);
            }
        }

        /// <summary>
        /// Удаление слоев, содержащих подстроку в строке
        /// </summary>
        /// <param name="partName">Подстрока имени</param>
        public void RemoveLayers(string partName) {
            // GetLayers returns a copy of the list, so removing while iterating is allowed.
            // Removal goes by name, so with duplicate names the first matching layer is removed.
            foreach (Layer layer in this.GetLayers(partName))
                RemoveLayer(layer.Name);
        }

        /// <summary>
        /// Получить слой
        /// </summary>
        /// <param name="name">Имя слоя</param>
        /// <returns>Слой</returns>
        public Layer GetLayer(string name) {
            lock(this) {
                var ies = from lay in this.Layers where lay.Name == name select lay;
                // Returns the first match or null. Names are not unique in this collection.
                return (ies.Count() != 0 ? ies.First() : null);
            }
        }

        /// <summary>
        /// Получить слои, чьи имена содержат подстроку
        /// </summary>
        /// <param name="partName">Подстрока для поиска</param>
        /// <returns>Список слоёв, содержащих подстроку в имени</returns>
        public IList<Layer> GetLayers(string partName) {
            lock(this) {
                // Throws if any layer's Name is null.
                return (from lay in this.Layers where lay.Name.Contains(partName) select lay).ToList<Layer>();
            }
        }

        /// <summary>
        /// Получить слой по его id
        /// </summary>
        /// <param name="id">ID слоя</param>
        /// <returns>Слой</returns>
        public Layer GetLayerByID(string id) {
            lock (this) {
                var ies = from lay in this.Layers where lay.ID == id select lay;
                return (ies.Count() != 0 ? ies.First() : null);
            }
        }

        /// <summary>
        /// Получить слой
        /// </summary>
        /// <param name="order">Порядок отрисовки слоя</param>
        /// <returns>Слой</returns>
        public Layer GetLayer(int order) {
            lock (this) {
                var ies = from lay in this.Layers where lay.Order == order select lay;
                return (ies.Count() != 0 ? ies.First() : null);
            }
        }

        /// <summary>
        /// Проверка содержания слоя
        /// </summary>
        /// <param name="name">Имя слоя</param>
        /// <returns>Содержит ли необходимый слой</returns>
        public bool Contains(string name) {
            return (this.GetLayer(name) != null);
        }

        /// <summary>
        /// Изменить порядок отрисовки слоя
        /// </summary>
        /// <param name="layer">Слой</param>
        /// <param name="newOrder">Новый порядок отрисовки</param>
        public void ChangeOrder(Layer layer, int newOrder) {
            lock(this) {
                // Moving up: layers between old+1 and newOrder drop by one. Moving down: layers
                // between newOrder and old-1 rise by one.
                this.Layers.Where(l => l.Order > layer.Order && l.Order <= newOrder).Select(l => l.Order--).Count();
                this.Layers.Where(l => l.Order < layer.Order && l.Order >= newOrder).Select(l => l.Order++).Count();
            }
            layer.Order = newOrder;
        }

        private bool _disposed;
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing) {
            if (!_disposed) {
                if(disposing) {
                    //Удаление геом. слоёв
                    if (Layers != null) {
                        foreach (Layer layer in Layers) {
                            layer.Dispose();
                        }
                        Layers.Clear();
                    }
                }
                // Layers becomes null after disposal, so any later call on this collection throws.
                Layers = null;
                _disposed = true;
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void fireChanged(string propertyName) {
            var handler = PropertyChanged;
            if(handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion   
    }
}
