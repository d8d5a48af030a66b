using System.Collections.Generic;
using Data.Dongle.Model;

namespace Torsalin.Security.Dongle.Interfaces
{
    /// <summary>
    /// Интерфейс для работы с БД ключей
    /// </summary>
    public interface IDongleDataBaseService
    {
        ///<summary>
        /// Запрос данных ключа
        ///</summary>
        ///<param name="DongleId">идентификатор ключа</param>
        ///<return>данные с БД</return>
        DongleData Get(string DongleId);

        ///<summary>
        /// Запрос списка ключей
        ///</summary>
        ///<return></return>
        IList<DongleData> GetList();

        ///<summary>
        ///Сохрание данных ключа
        ///</summary>
        ///<param name="data">данные для сохранения</param>
        void Save(DongleData data);
        ///<summary>
        ///Удалить запись из БД
        ///</summary>
        ///<param name="Id">идентификатор удаляемого ключа</param>
        void Remove(string Id);
    }
}
