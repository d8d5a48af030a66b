using System.Collections.Generic;

namespace Priravo.Common.Interfaces
{
    /// <summary>
    /// Формирует записи очереди приема-передачи данных абоненту
    /// </summary>
    public interface IQueueMaker
    {
        /// <returns>идентификаторы созданных записей очереди</returns>
        IEnumerable<string> MakeQueueRecords(object obj, string dest);

        /// <returns>идентификаторы созданных записей очереди</returns>
        string[] MakeQueueRecords(string dest, string tableName, string[] recordIds, int sourceAbonent = -1);
    }
}
