/*
 * Links the _MessageType row whose cTable is Nalet to each abonent group named авиабаза or
 * томск.авиабаза. It writes one _MessageTypeAbonent row per group with cSendParent "$all" and then
 * sets lShowInQueue on that type. Apply needs all three tables to exist, and Revert changes
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Text;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// Обновления данных в таблице MessageTypeAbonent для возможности отправки налетов со стороны авиабазы
    /// </summary>
    [Migration(3210)]
    public class v3210UpdateMessageTypeAbonentForSendingNalet : IMigration
    {
        #region Fields & props

        class MessageTypeAbonent
        {
            public string id { get; set; }
            public Int16 nMsgType { get; set; }
            public int nAbonentGroup { get; set; }
            public string cSendParent { get; set; }
            public string cTable { get; set; }
        }
        /// <summary>
        /// The nMsgType and nAbonentGroup given here are replaced in Apply. The type id comes from
        /// _MessageType, and the group comes from each matched _AbonentGroup row.
        /// </summary>
        List<MessageTypeAbonent> mtasList = new List<MessageTypeAbonent>
            {
                new MessageTypeAbonent
                {
                   
                    nMsgType = 318,
                    cTable = "Nalet",
                    nAbonentGroup = 78,
                    cSendParent = "$all"
                }
            };
        private readonly SchemaQualifiedObjectName messageType = new SchemaQualifiedObjectName { Schema = "dbo", Name = "_MessageType" };
        private readonly SchemaQualifiedObjectName messageTypeAbonent = new SchemaQualifiedObjectName { Schema = "dbo", Name = "_MessageTypeAbonent" };
        SchemaQualifiedObjectName abonentGroup = new SchemaQualifiedObjectName { Schema = "dbo", Name = "_AbonentGroup" };
        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Обновления данных в таблице MessageTypeAbonent для возможности отправки налетов"; }
        }

        #endregion

        public void Apply()
        {
            if (Database.TableExists(messageTypeAbonent) && Database.TableExists(messageType) && Database.TableExists(abonentGroup))
            {

                // LIKE with no wildcards matches the two names whole, so only those groups are
                // linked. If neither name matches, nothing is inserted.
                List<AbonentGroup01032012> abngrps = Database.ExecuteObjects(typeof(AbonentGroup01032012), string.Format("select * from  {0}.{1} where cname LIKE 'авиабаза' or cname LIKE 'томск.авиабаза'", abonentGroup.Schema, abonentGroup.Name)).Cast<AbonentGroup01032012>().ToList();
                StringBuilder idorsb = new StringBuilder();
                foreach (MessageTypeAbonent mta in mtasList)
                {
                    foreach (AbonentGroup01032012 abngrp in abngrps)
                    {
                        // The same lookup runs once per group and returns the same id each time.
                        object idObj = Database.ExecuteScalar(string.Format("select id from  {0}.{1} where cTable = '{2}'", messageType.Schema, messageType.Name, mta.cTable));

                        // A fresh guid is needed for each group because one list entry is reused
                        // for every insert. Keeping the previous guid would repeat the id.
                        mta.id = cGuid.Guid();
                        // Convert.ToInt16 throws OverflowException for an id above 32767.
                        mta.nMsgType = Convert.ToInt16(idObj);
                        // abngrp.id goes into nAbonentGroup as a bare number.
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
                                                              abngrp.id, mta.cSendParent,
                                                              mta.id));
                        if (idorsb.Length != 0)
                        {
                            idorsb.Append(" or ");
                        }
                        // With two groups the filter becomes "id = N or id = N" for the same N,
                        // which still updates only that one row.
                        idorsb.Append("id = " + idObj);
                    }
                }
                // With no matching groups, the WHERE clause would be empty, so the update is skipped.
                if (idorsb.Length != 0)
                {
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
