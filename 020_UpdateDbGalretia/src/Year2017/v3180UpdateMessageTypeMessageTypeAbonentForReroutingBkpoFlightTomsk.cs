/*
 * Links three message types, found in _MessageType by their cTable names gpsPoint, BKPOFlight and
 * gpsEvent, to abonent group 29 in _MessageTypeAbonent with cSendParent "$all". It then sets
 * lShowInQueue on every type it found. Apply needs both tables to exist. Each type that is found
 * adds one insert and one term of the final filter, and a type that is not found is left out of
 * both. Revert changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Model;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// Добавление новых записей в таблицу MessageTypeAbonent
    /// Обновление данных в таблице MessageType для возможности тиражирования треков
    /// </summary>
    [Migration(3180)]
    public class v3180UpdateMessageTypeMessageTypeAbonentForReroutingBkpoFlightTomsk : IMigration
    {
        #region Fields & props

        /// <summary>
        /// Row to insert into _MessageTypeAbonent. cTable is used only to look up the message type
        /// and is not inserted.
        /// </summary>
        class MessageTypeAbonent
        {
            public string id { get; set; }
            public Int16 nMsgType { get; set; }
            public int nAbonentGroup { get; set; }
            public string cSendParent { get; set; }
            public string cTable { get; set; }
        }
        /// <summary>
        /// The nMsgType values listed here are overwritten in Apply by the id found in
        /// _MessageType. Each id comes from cGuid.Guid() when the migration object is built.
        /// </summary>
        List<MessageTypeAbonent> mtasList = new List<MessageTypeAbonent>
            {
                new MessageTypeAbonent
                {
                    id = cGuid.Guid(),
                    nMsgType = 318,
                    cTable = "gpsPoint",
                    nAbonentGroup = 29,
                    cSendParent = "$all"
                },
                new MessageTypeAbonent
                {
                    id = cGuid.Guid(),
                    nMsgType = 327,
                    cTable = "BKPOFlight",
                    nAbonentGroup = 29,
                    cSendParent = "$all"
                }
                                               ,
                new MessageTypeAbonent
                {
                    id = cGuid.Guid(),
                    nMsgType = 311,
                    cTable = "gpsEvent",
                    nAbonentGroup = 29,
                    cSendParent = "$all"
                }
            };
        private readonly SchemaQualifiedObjectName messageType = new SchemaQualifiedObjectName { Schema = "dbo", Name = "_MessageType" };
        private readonly SchemaQualifiedObjectName messageTypeAbonent = new SchemaQualifiedObjectName { Schema = "dbo", Name = "_MessageTypeAbonent" };
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Обновления данных в таблице MessageType, MessageTypeAbonent для возможности тиражирования треков"; }
        }

        #endregion

        public void Apply()
        {
            // If either table is missing, nothing is inserted or updated.
            if (Database.TableExists(messageTypeAbonent) && Database.TableExists(messageType))
            {


                StringBuilder idorsb = new StringBuilder();
                foreach (MessageTypeAbonent mta in mtasList)
                {
                    // If no _MessageType row matches cTable, idObj is null and the entry is skipped.
                    object idObj = Database.ExecuteScalar(string.Format("select id from  {0}.{1} where cTable = '{2}'", messageType.Schema, messageType.Name, mta.cTable));
                    // DBNull covers a matching row whose id column is NULL, and that entry is
                    // skipped the same way.
                    if (idObj == null || idObj is DBNull)
                    {
                        continue;
                    }

                    // Convert.ToInt16 throws OverflowException for an id above 32767. That ends
                    // the loop before the flag update, and any earlier inserts stay in place.
                    mta.nMsgType = Convert.ToInt16(idObj);
                    // cSendParent and id are written as quoted strings, while nMsgType and
                    // nAbonentGroup go in as bare numbers.
                    Database.ExecuteNonQuery(string.Format(
                        @"INSERT INTO {0}.{1}
					           ([nMsgType]
					           ,[nAbonentGroup]
					           ,[cSendParent]
					           ,[id])
					     VALUES
					           ({2}
					           ,{3}
					           ,'{4}'
					           ,'{5}')", messageTypeAbonent.Schema, messageTypeAbonent.Name, mta.nMsgType,
                                                             mta.nAbonentGroup, mta.cSendParent,
                                                             mta.id));
                    // This builds a filter such as "id = 5 or id = 7" from every looked-up id, so
                    // lShowInQueue is set on every type found in one statement.
                    if (idorsb.Length != 0)
                    {
                        idorsb.Append(" or ");
                    }
                    idorsb.Append("id = " + idObj);
                }
                // With no ids found the WHERE clause would be empty, so the update is skipped.
                if (idorsb.Length != 0)
                {
                    // The flag is set in one statement after all the inserts, so a failure inside
                    // the loop leaves lShowInQueue untouched.
                    string updateQuery = string.Format(@"UPDATE {0}.{1}
   SET [lShowInQueue] =1
WHERE {2}", messageType.Schema, messageType.Name, idorsb.ToString());
                    Database.ExecuteNonQuery(updateQuery);
                }

            }
        }

        public void Revert()
        {

        }
    }
}
