/*
 * Describes a queued row by id, table name, key and source abonent. AllKeyValues starts empty;
 * callers can add entries, but only this assembly can replace the dictionary.
 */
using System.Collections.Generic;
using Torsalin.Common.DataBase;

namespace Priravo.Server.Linking.Model
{
    public class QueueRawModel
    {
        public string Id { get; set; }
        public string TableName { get; set; }
        /// <summary>
        /// Абонент от которого приходят данные
        /// </summary>
        public int SourceAbonent { get; set; }
        public string KeyId { get; set; }
        public Dictionary<string, object> AllKeyValues { get; internal set; }
        public QueueRawModel()
        {
            AllKeyValues = new Dictionary<string, object>();
        }

    }
}
