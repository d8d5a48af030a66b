using System.Collections.Generic;

namespace Data.Gis.Model.MapController{
    //Класс отвечающий за регистрацию и хранение хранилищ
    /// <summary>
    /// Содержит и управляет зарегистрированными в программе хранилищами
    /// </summary>
    public class MapControllersStorageManager : IMapControllersStorageManager {
        #region Properies

        /// <summary>
        /// Возвращает все зарегистрированные в системе хранилища
        /// </summary>
        public IList<IMapControllersStorage> Storages { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Создание экземпляра класса
        /// </summary>
        public MapControllersStorageManager () {
            // Starts empty; storages are added by callers through the list.
            Storages = new List<IMapControllersStorage>();
        }

        #endregion
    }
}
