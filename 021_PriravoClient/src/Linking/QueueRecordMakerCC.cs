/*
 * Creates outgoing rows in the linking queue, one per record id, addressed to a destination
 * abonent. The object overload finds the entity in the conceptual model of the assembly holding
 * Fires, reads its first key member and delegates to the string overload. For each id, that
 * overload builds a Queue row from the table's message type, the login number and the source
 * abonent. For the "_message" table, the direction and abonents come from the stored Message
 * instead. Any earlier outgoing row for the same target is deleted before the new row is saved,
 * and the new ids are returned in input order.
 */
namespace Priravo.Client.Linking
{
    using ReferenceCollector = Torsalin.ReferenceCollector;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Data.Common.Model;
    using Torsalin.Common.Data;
    using Torsalin;
    using Priravo.Common.Interfaces;
    using Torsalin.Common.Querying;
    using Data.Linking.Model.Old;
    using Message = Data.Linking.Model.Old.Message;
	using System.Data.Metadata.Edm;
    using Data.Galretia.Model.Old;

    /// <summary>
    /// Формирует записи очереди приема-передачи для конкретного филиала
    /// </summary>
    public class QueueRecordMakerCC : IQueueMaker
    {

        /// <summary>
        /// Only its first ten characters are stored, so it must be at least ten long or Substring
        /// throws.
        /// </summary>
        private string userId;
        private MetadataWorkspace metaData;

        public QueueRecordMakerCC(string userId)
        {
            this.userId = userId;
            metaData = new MetadataWorkspace(
                              new List<string> { "res://*/" },
                              new List<System.Reflection.Assembly>() { typeof(Data.Galretia.Model.Old.Fires).Assembly });
        
        }

        /// <summary>
        /// Формирует записи в очереди приема-передачи для объекта obj - назначение - dest
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="dest"></param>
        public IEnumerable<string> MakeQueueRecords(object obj, string dest)
        {
            var c = Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>();
            // The conceptual entity is matched by the object's CLR type name, so only types of
            // that model are accepted.
            var et = metaData.GetItemCollection(DataSpace.CSpace).OfType<EntityType>().FirstOrDefault(x => x.Name == obj.GetType().Name);
            if (et == null)
            {
                throw new Torsalin.Exceptions.UIException("Попытка передать объект неизвестного типа");
            }

            // Only the first key member is read, so each object is identified by a single key
            // value.
            var kv = obj.GetType().GetProperty(et.KeyMembers[0].Name).GetValue(obj, null);

            return MakeQueueRecords(dest, obj.GetType().Name, new string[] { kv.ToString() });
        }

        /// <summary>
        /// Формирует запись в очереди приема-передачи
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="tableName"></param>
        /// <param name="recordIds"></param>
        /// <param name="sourceAbonent"></param>
        public string[] MakeQueueRecords(string dest, string tableName, string[] recordIds, int sourceAbonent = -1)
        {
            try
            {
                var cl = ReferenceCollector.RC.GetContext<LinkingEntities>();
                // A message type must be registered for the table; with none, reading mtype.id
                // throws.
                MessageType mtype = cl.GetList<MessageType>(q => q.Where(x => x.cTable == tableName)).FirstOrDefault();
                // message id
                var ids = new List<string>();
                foreach (var recId in recordIds)
                {
                    // dest must parse as an integer and is padded to five digits: "42" becomes
                    // "00042". A sourceAbonent of 7 gives "00007", while the default -1 falls back
                    // to the association's abonent number.
                    var q = new Queue() {   id=cGuid.Guid(),
                                            bIncoming=false,
                                            cAbonent=int.Parse(dest).ToString("00000"),
                                            cKeyID = recId,
                                            cServerLogin = Torsalin.ReferenceCollector.RC.Get<ILinkingClient>().LoginNumber,
                                            nMessageType = mtype.id,
                                            cSourceAbonent = sourceAbonent != -1 ? sourceAbonent.ToString("00000") : 
                                                ReferenceCollector.RC.Get<IPriravoAssociation>().AbonentNumber,
                                            cUserID = userId.Substring(0, 10),
                                            dDateAdd = DateTime.Now
                                    };
                    // For messages, the direction and abonents are copied from the stored Message.
                    // Incoming rows are addressed to the message's source, and outgoing rows use
                    // its destination and source.
                    if (tableName.ToLower() == "_message")
                    {
                        var message = cl.GetList<Message>(y => y.Where(x => x.id == recId)).FirstOrDefault();
                        q.bIncoming = message.bIncoming;
                        if (message.bIncoming)
                            q.cAbonent = message.cVipSource;
                        else 
                        {
                            q.cAbonent = message.cVipDest;
                            q.cSourceAbonent = message.cVipSource;
                        }
                    }
                    // An existing outgoing row with the same abonent, key, login and type and no
                    // KeyId2 is removed. This leaves only the newest pending row per target.
                    var rec = cl.GetList<Queue>(y => y.Where(x => x.cAbonent == q.cAbonent && x.cKeyID == q.cKeyID && x.cServerLogin == q.cServerLogin
                            && x.nMessageType == q.nMessageType && x.KeyId2 == null && !x.bIncoming)).FirstOrDefault();
                    if (rec != null)
                        cl.DeleteObject(rec);
                    cl.SaveObject(q);
                    ids.Add(q.id);
                    // After each save the loop pauses 20 ms, so a batch of n ids takes at least n
                    // times 20 ms.
                    System.Threading.Thread.Sleep(20);
                }
                return ids.ToArray();
            }
            catch (Exception ex)
            {
                // Exceptions pass through unchanged, and rows saved before the failure stay saved.
                throw;
            }
            
        }
       

    }
}
