using Data.GalnoLin.Model.Old;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Интерфейс позволяет нам иметь в архиве данные от других форм сбора.
    /// </summary>
    interface IFguFormsSaver
    {
        /// <summary>
        /// Узнает у ИСДМ название своего рабочего места.
        /// </summary>
        string ProcessingCenterName { get; set; }

        /// <summary>
        /// Формат и состав данных обьясняется в документации для НСУ-Сервер, со стороны клиента (ЦИАСУ).
        /// </summary>
        void Save(IList<avia_21_day> data);
        /// <summary>
        /// Формат и состав данных обьясняется в документации для НСУ-Сервер, со стороны клиента (ЦИАСУ).
        /// </summary>
        void Save(IList<avia_21_Month> data);
        /// <summary>
        /// Формат и состав данных обьясняется в документации для НСУ-Сервер, со стороны клиента (ЦИАСУ).
        /// </summary>
        void Save(IList<Avia_23> data);
        /// <summary>
        /// Формат и состав данных обьясняется в документации для НСУ-Сервер, со стороны клиента (ЦИАСУ).
        /// </summary>
        void Save(IList<avia_22_KrupFire> data);
        /// <summary>
        /// Формат и состав данных обьясняется в документации для НСУ-Сервер, со стороны клиента (ЦИАСУ).
        /// </summary>
        void Save(IList<avia_22_Dinamika> data);
        /// <summary>
        /// Формат и состав данных обьясняется в документации для НСУ-Сервер, со стороны клиента (ЦИАСУ).
        /// </summary>
        void Save(IList<ALO> data);
        /// <summary>
        /// Reference-table overloads take one list of rows per table, matched to the element type
        /// at compile time.
        /// </summary>
        void Save(IList<Ter> data);
        void Save(IList<Okrug> data);
        void Save(IList<Prinad> data);
        void Save(IList<Les> data);
        void Save(IList<Lesnichestva> data);
        void Save(IList<Pokrov> data);
        void Save(IList<Poroda> data);
        void Save(IList<Prich> data);
        void Save(IList<Spob> data);
        void Save(IList<Sr> data);
        void Save(IList<Tip> data);
        void Save(IList<Zem> data);
        void Save(IList<Zona> data);
        void Save(IList<Org> data);
        /// <summary>
        /// Generic fallback for any reference class type without its own overload; a call with a
        /// type that has a specific overload binds to that overload instead.
        /// </summary>
        void Save<T>(IList<T> data) where T : class;
    }
}
