/*
 * Manages abonent groups and message-distribution rows through an ITransformationProvider, and
 * keeps in-memory copies of the group, message type, abonent and message-type-abonent tables. The
 * constructor loads those copies. CreateGroup, RemoveGroup and GetMessageType reload them after
 * writing. SetGroup, SetSendPolicy and RemovePolicy write without reloading, so the public lists
 * can lag behind the tables after those calls. SetSendPolicy and RemovePolicy resolve a table name
 * through GetMessageType, which registers an unknown table in _MessageType the first time it is
 * seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;
using Torsalin.Common.Data;

namespace UpdateDb.Galretia.Year2012.Helpers
{
    /// <summary>
    /// Помощник по созданию и настройке групп абонентов, редактированию политик рассылок
    /// </summary>
    public class DataSendPolicyHelper
    {
        /// <summary>
        /// Provider used for every query; it is set once in the constructor.
        /// </summary>
        private ITransformationProvider database;
        /// <summary>
        /// Caches refilled by refreshLists. Each reload assigns new list objects, so a list
        /// obtained earlier from a property keeps its old contents.
        /// </summary>
        private List<AbonentGroup01032012> groups;
        private List<MessageType01032012> msgTypes;
        private List<Abonent01032012> abonents;
        private List<MessageTypeAbonent01032012> messageTypeAbonents;

        /// <summary>
        /// Each property hands out the cached list itself, not a copy, so a caller's changes alter
        /// the helper's lookups until the next reload.
        /// </summary>
        public List<AbonentGroup01032012> Groups
        {
            get { return groups; }
        }
        public List<MessageType01032012> MsgTypes
        {
            get { return msgTypes; }
        }
        public List<Abonent01032012> Abonents
        {
            get { return abonents; }
        }
        public List<MessageTypeAbonent01032012> MessageTypeAbonents
        {
            get { return messageTypeAbonents; }
        }

        public DataSendPolicyHelper(ITransformationProvider db)
        {
            database = db;
            // Loading here runs four SELECTs at once, so _AbonentGroup, _MessageType, _Abonent and
            // _MessageTypeAbonent must already exist when the helper is created.
            refreshLists();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. it's becomes
        /// it''s. Null stays null, and string.Format renders it as nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void refreshLists()
        {
            groups = database.ExecuteObjects(typeof(AbonentGroup01032012), "select * from dbo._AbonentGroup").Cast<AbonentGroup01032012>().ToList();
            msgTypes = database.ExecuteObjects(typeof(MessageType01032012), "select * from dbo._MessageType").Cast<MessageType01032012>().ToList();
            abonents = database.ExecuteObjects(typeof(Abonent01032012), "select * from dbo._Abonent").Cast<Abonent01032012>().ToList();
            // abs is the same list object as abonents, so these inserts change Abonents itself.
            var abs = abonents;
            // Each Insert(0) pushes the earlier entries down, so the finished list starts with the
            // id -9 entry, then -8 and so on up to -3, followed by the rows read from _Abonent.
            // These seven entries exist only in memory.
            abs.Insert(0, new Abonent01032012() { nAboType = 255, cVip = "$all", id = "-3" });
            abs.Insert(0, new Abonent01032012() { nAboType = 255, cVip = "$AllBranch", id = "-4" });
            abs.Insert(0, new Abonent01032012() { nAboType = 255, cVip = "$Childs", id = "-5" });
            abs.Insert(0, new Abonent01032012() { nAboType = 255, cVip = "$Parent", id = "-6" });
            abs.Insert(0, new Abonent01032012() { nAboType = 255, cVip = "60001", id = "-7" });
            abs.Insert(0, new Abonent01032012() { nAboType = 255, cVip = "Fire.alo", id = "-8" });
            abs.Insert(0, new Abonent01032012() { nAboType = 255, cVip = "Fire.lvo", id = "-9" });
            // The join in the where clause keeps only rows whose nAbonentGroup matches a group,
            // and it adds that group's cName as nAbonentGroupName.
            messageTypeAbonents = database.ExecuteObjects(typeof(MessageTypeAbonent01032012), "select *, ag.cName as nAbonentGroupName from  dbo._MessageTypeAbonent mta, dbo._AbonentGroup ag where ag.id = mta.nAbonentGroup ").Cast<MessageTypeAbonent01032012>().ToList();
        }

        /// <summary>
        /// Существует ли группа
        /// </summary>
        public bool IsExistsGroup(string name)
        {
            // Uses an exact, case-sensitive comparison against the cached list, so a group added
            // by other code since the last reload isn't seen.
            return groups.Count(x => x.cName == name) > 0;
        }

        /// <summary>
        /// Группа по имени
        /// </summary>
        public AbonentGroup01032012 GetGroup(string name)
        {
            // Returns null when no name matches, and the first match when names repeat.
            return groups.FirstOrDefault(x => x.cName == name);
        }

        /// <summary>
        /// Создать группу
        /// </summary>
        public AbonentGroup01032012 CreateGroup(string name, string parentId, bool moving = false)
        {
            // byte.Parse runs before the insert, so a parentId that isn't a number from 0 to 255
            // throws and nothing is written.
            var grp = new AbonentGroup01032012()
            {
                cName = name,
                ParentId = string.IsNullOrEmpty(parentId) ? (byte?)null : byte.Parse(parentId)
            };
            // bMoving is written as the bool's text, True or False. The new row copies imgImage
            // from the first existing group with the same bMoving value, or gets NULL if there is
            // none. parentId goes in unquoted, or as NULL when it is empty.
            database.ExecuteNonQuery(string.Format("insert into _AbonentGroup (cName, bMoving, ParentId, imgImage) select '{0}', '{1}', {2}, (select top 1 imgImage from _AbonentGroup where bMoving='{1}' ) ", EscapeSql(name), moving, string.IsNullOrEmpty(parentId) ? "NULL" : parentId));
            refreshLists();
            // The reload makes the new row visible. With duplicate names, the group returned is
            // the first match, which need not be the one just inserted.
            return GetGroup(name);
        }

        /// <summary>
        /// Удалить группу
        /// </summary>
        public void RemoveGroup(AbonentGroup01032012 grp)
        {
            // The cached entry is found by id and dropped; the reload after the DELETE then
            // replaces the whole list.
            var forR = groups.FirstOrDefault(x => x.id == grp.id);
            groups.Remove(forR);
            database.ExecuteNonQuery(string.Format("delete from _AbonentGroup where id='{0}'", grp.id));
            refreshLists();
        }

        /// <summary>
        /// Установить групповое значение
        /// </summary>
        public void SetGroup(IEnumerable<string> abNumbers, AbonentGroup01032012 grp)
        {
            // Numbers shorter than five characters are left-padded with zeros, e.g. 42 becomes
            // 00042. Each number is a separate UPDATE, and the cached Abonents list isn't
            // reloaded.
            foreach (var abNumber in abNumbers)
                database.ExecuteNonQuery(string.Format("update _Abonent set nGroupId='{0}' where cVip='{1}'", grp.id, EscapeSql(abNumber.PadLeft(5, '0'))));
        }
        /// <summary>
        /// Установить групповое значение
        /// </summary>
        public void SetGroup(string abonent, AbonentGroup01032012 grp)
        {
            SetGroup(new string[]{abonent}, grp);
        }
        /// <summary>
        /// установить для всех абонентов в диапазоне
        /// </summary>
        public void SetGroup(int beginNumber, int endNumber, AbonentGroup01032012 grp)
        {
            // Both ends are included, e.g. 100 to 102 updates 00100, 00101 and 00102. When
            // beginNumber exceeds endNumber, nothing runs.
            for(int i=beginNumber;i<=endNumber;i++)
                SetGroup(i.ToString("00000"), grp);
        }

        private MessageType01032012 GetMessageType(string tableName)
        {
            // A cached row with the same cTable is reused; otherwise the table is registered
            // below.
            var res = msgTypes.FirstOrDefault(x=>x.cTable==tableName);
            if (res == null)
            {
                // Reads the table's Caption extended property from the system catalog; only
                // Caption is taken from the result.
                var sql = string.Format(@"    SELECT	OBJECT_NAME(i.id) AS [Name],
		CONVERT(numeric(15,0),SUM(i.reserved)) * (SELECT low FROM master.dbo.spt_values (NOLOCK) WHERE number = 1 AND type = 'E') as Size,
		(Select value FROM sys.extended_properties A WHERE A.major_id = i.id and minor_id = 0 and name = 'Caption') as Caption,
		(Select value FROM sys.extended_properties A WHERE A.major_id = i.id and minor_id = 0 and name = 'DumpType') as DumpType,
		(Select value FROM sys.extended_properties A WHERE A.major_id = i.id and minor_id = 0 and name = 'TableType') as TableType
	FROM	sysindexes i (NOLOCK)
			INNER JOIN 
		sysobjects o (NOLOCK) 
			ON 
		i.id = o.id AND 
		((o.type IN ('U', 'S')) OR o.type = 'U') AND 
		((OBJECTPROPERTY(i.id, 'IsMSShipped') = 0))
	WHERE	indid IN (0, 1, 255) and OBJECT_NAME(i.id)='{0}'
	GROUP BY	i.id", EscapeSql(tableName));
                string caption = null;
                using(var reader = database.ExecuteReader(sql))
                {
                    // An unknown table returns no row and leaves caption null. A missing Caption
                    // property gives DBNull, whose ToString is empty. In either case the inserted
                    // cName is empty.
                    if (reader.Read())
                        caption = reader["Caption"].ToString();
                }
                database.ExecuteNonQuery(string.Format("insert into _MessageType (cName,cTable) Values ('{0}','{1}')", EscapeSql(caption), EscapeSql(tableName)));
                // Reloads so that the new row and its id come back from the table.
                refreshLists();
                res = msgTypes.FirstOrDefault(x => x.cTable == tableName);
            }
            return res;
        }

        /// <summary>
        /// Установить для группы политику по рассылке сообщений определенного вида
        /// </summary>
        public void SetSendPolicy(AbonentGroup01032012 grp, string table, IEnumerable<string> recievers, bool cleanOther=false)
        {
            var mt = GetMessageType(table);
            // With cleanOther, every receiver row for this type and group is deleted first,
            // leaving only the receivers passed now.
            if (cleanOther)
                database.ExecuteNonQuery(string.Format("delete from _MessageTypeAbonent where nMsgType={0} and nAbonentGroup={1}", mt.id, grp.id));
            foreach (var r in recievers)
            {
                // A row is inserted only when the same type, group and cSendParent aren't already
                // stored, so a repeated receiver adds a single row. The new row's id comes from
                // cGuid.Guid().
                if (Convert.ToInt32(database.ExecuteScalar(string.Format("select count(*) from _MessageTypeAbonent where nMsgType={0} and nAbonentGroup={1} and cSendParent='{2}'",mt.id.ToString(),grp.id.ToString(),EscapeSql(r)) ) ) == 0)
                    database.Insert("_MessageTypeAbonent", new string[] { "nMsgType", "nAbonentGroup", "cSendParent", "id" }, new string[] { mt.id.ToString(), grp.id.ToString(), r, Torsalin.Common.Data.cGuid.Guid() });
            }
        }

        /// <summary>
        /// удалить политику (информация в каждом логе будет вливаться и в папку указанного адресата группы)
        /// </summary>
        public void RemovePolicy(AbonentGroup01032012 grp, string table, params string[] recievers)
        {
            // Looking up the type can insert a _MessageType row for a table not yet registered,
            // even though this method only deletes.
            var mt = GetMessageType(table);
            // Each receiver deletes its own matching rows; an empty receiver list deletes nothing.
            foreach (var r in recievers)
                database.ExecuteNonQuery(string.Format("delete from _MessageTypeAbonent where nMsgType={0} and nAbonentGroup={1} and cSendParent='{2}'", mt.id, grp.id, EscapeSql(r)));
        }

    }
}
