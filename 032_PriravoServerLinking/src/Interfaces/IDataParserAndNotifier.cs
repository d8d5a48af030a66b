using Priravo.Server.Linking.Model;

namespace Priravo.Server.Linking.Interfaces
{
    /// <summary>
    /// Handles data that has arrived: parse it and notify, move it out of temporary storage, or
    /// only save it.
    /// </summary>
    public interface IDataParserAndNotifier
    {
        /// <summary>
        /// Разбирает входящие данные, в случае успешного приема и несроки действия уведомляет об этом подписанных.
        /// </summary>        
        /// <param name="data">входные данные</param>
        void ParseRecievedData(object data, TorsalinRawMessage msg);
        /// <summary>
        /// Moves data that was kept in temporary storage into permanent storage.
        /// </summary>
        void TransferFromTempData(object data);
        void SaveDataOnly(object data);
    }
}
