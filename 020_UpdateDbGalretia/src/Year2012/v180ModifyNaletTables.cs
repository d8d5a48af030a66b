/*
 * Cleans duplicate data out of dbo.Nalet and dbo.NaletWork, then reshapes both tables. For Nalet,
 * it finds flights that share Id_VS and dPolet, moves every row of that Id_VS on that day to a
 * spread of times, alters several columns, and replaces Index_1 with an index on dPolet and Id_VS.
 * For NaletWork, it merges rows sharing Id_vrem, id_nalet and id_fires into the most recently
 * edited one, then adds PrinadId with a key to dbo.Prinad and a four-column index. Revert restores
 * only the schema; rewritten times and deleted rows stay as they are.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(180)]
    public class v180ModifyNaletTables : IMigration
    {
        private static SchemaQualifiedObjectName nalet = new SchemaQualifiedObjectName { Name = "Nalet", Schema = "dbo" };
        private static SchemaQualifiedObjectName naletWork = new SchemaQualifiedObjectName { Name = "NaletWork", Schema = "dbo" };
        /// <summary>
        /// The DbType is AnsiStringFixedLength, a fixed-length non-Unicode string of length 10,
        /// used for cZayavka in both Apply and Revert. The next field is the same type with length
        /// 6, for alo_bzo.
        /// </summary>
        private ColumnType nvarchar10Type = new ColumnType(DbType.AnsiStringFixedLength, 10);
        private ColumnType nvarchar6Type = new ColumnType(DbType.AnsiStringFixedLength, 6);

        public string Name
        {
            get
            {
                return @"Модернизация таблиц Nalet и NaletWork";
            }
        }

        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            //целостность данных - Есть ли  в Nalet два и более самолета, летевших в одно и то же время. (обновление поля dPolet)
            List<DoubleNaletPairs> Validate = new List<DoubleNaletPairs>();
            // Holds one entry per Nalet id found, each carrying the dPolet and Id_VS of the group
            // it came from. The time rewrite below walks this list in order.
            List<DoubleNaletPairs> ValidatedId = new List<DoubleNaletPairs>();

            // Returns one row per (dPolet, Id_VS) pair held by more than one Nalet row. The query
            // has no ORDER BY, so list order follows whatever order the server returns.
            var inDouble = Database.ExecuteReader(@"select count(id) as dubls, Id_VS, dPolet from dbo.Nalet group by dPolet, Id_VS having count(id)>1");


            while (inDouble.Read())
            {
                // Column 2 is dPolet and column 1 is Id_VS. Column 0, the count, is not used.
                var date = (Convert.ToDateTime(inDouble.GetValue(2)));
                var indexPair = new DoubleNaletPairs(date, inDouble.GetValue(1).ToString());
                Validate.Add(indexPair);
            }
            inDouble.Close();


            foreach (var item in Validate)
            {
                // The lookup matches on calendar day, not on the exact dPolet, so every row of
                // that Id_VS on that day is collected, including rows at other times. If two
                // duplicate groups of one Id_VS fall on the same day, their rows are collected
                // twice.
                string act = string.Format(
                    @"select id from dbo.Nalet where Id_VS = '{0}' and  year(dPolet) ={1} and month(dPolet)={2} and day(dpolet)={3}",
                    EscapeSql(item.GetCode()), item.GetDate().Year, item.GetDate().Month, item.GetDate().Day);
                var inId_VsDay = Database.ExecuteReader(act);

                while (inId_VsDay.Read())
                {
                    DoubleNaletPairs pr = new DoubleNaletPairs(item.GetDate(), item.GetCode());
                    // The entry copies the group's date, not the row's own dPolet, so all rows of
                    // a group compare equal by date in the loop below.
                    pr.SetId(inId_VsDay.GetValue(0).ToString());
                    ValidatedId.Add(pr);
                }
                inId_VsDay.Close();
            }

            // Rows of one calendar date get hours 11, 15, 19, 23 in list order, no matter which
            // Id_VS they belong to, and the hour resets to 11 on a new date. A fifth or later row
            // on one date stays at hour 23 and is spread by minutes.
            DateTime dtt = new DateTime(1111, 1, 1);
            int hour = 11;
            // With an empty list the loop does not run, so the 1111-01-01 start value is never
            // used.
            if (ValidatedId.Count > 0) dtt = ValidatedId[0].GetDate();
            for (int i = 0; i < ValidatedId.Count; i++)
            {
                if (dtt.Date == ValidatedId[i].GetDate().Date)
                {
                    // Only adjacent entries are compared. A date that comes back after a different
                    // date starts again at hour 11.
                    if (i != 0) hour = hour + 4;
                }
                else
                {
                    hour = 11;
                } 
                dtt = ValidatedId[i].GetDate();
                // Worked example for one date: the entries get hours 11, 15, 19 and 23. The fifth
                // has hour 27, which gives min(27, 23) = 23 hours plus 27 - 23 = 4 minutes, so
                // 23:04; the sixth gets 23:08.
                DateTime pa = dtt.Date.AddHours(Math.Min(hour, 23)).AddMinutes(Math.Max(hour - 23, 0));
                // SQL Server reads a yyyyMMdd date followed by a time the same way under any
                // language setting.
                string time = pa.ToString("yyyyMMdd HH:mm:ss");
                Database.ExecuteNonQuery(String.Format(@"update dbo.Nalet set dPolet = '{0}' where id = '{1}'", time, EscapeSql(ValidatedId[i].GetId())));
            }

            //Модификация 
            //1.Изменение поля dpolet  (добавление кк и пр модификаторов к выборке)
            var dateTimeType = new ColumnType(DbType.DateTime);
            // CK_Nalet uses dPolet. Index_1, as Revert recreates it, covers cZayavka, alo_bzo,
            // dPolet and Id_VS. SQL Server refuses to alter a column that a constraint or index
            // depends on, so both are dropped before the ChangeColumn calls, and the check is
            // recreated right after.
            Database.RemoveConstraint(nalet, "CK_Nalet");
            Database.RemoveIndex("Index_1", nalet);
            Database.ChangeColumn(nalet, "dPolet", dateTimeType, false);
            Database.AddCheckConstraint("CK_Nalet", nalet, "([dZayavka]<=[dPolet])");
            
            //2. Добавление dateEnd - dateTime
            var dateEnd = new Column("DateEnd", dateTimeType, ColumnProperty.Null);
            Database.AddColumn(nalet, dateEnd);
            
            //3. Приведение к единому типу...
            Database.ChangeColumn(nalet, "cZayavka", nvarchar10Type, false);
            // After this change, the index on dPolet and Id_VS is added. It covers the same pair
            // the duplicate search grouped by, and the times were spread above before it is built.
            Database.ChangeColumn(nalet, "alo_bzo", nvarchar6Type, false);

            //4. Добавление правильного индекса для проверки коллизии по времени 
            Database.AddIndex("IX_dPolet_Id_VS", true, nalet, "dPolet", "Id_VS");

            //целостность данных - Есть ли  в NaletWork два и более идентичных работ. Обновяем nTime, инчае их больше быть не может

            var decimalType = new ColumnType(DbType.VarNumeric, 3, 0);
            // Holds one entry per duplicate group, with the group's sums. The sums are converted
            // with the invariant culture, so a decimal value keeps a point under any thread
            // culture.
            List<DoubleNaletWorkPairs> IdnProd = new List<DoubleNaletWorkPairs>();
            var inDoubleW = Database.ExecuteReader(@"select count(id) as total, Id_vrem, id_nalet, id_fires, sum(nTime) as nTime, sum(nSliv) as nSliv, sum(nVozd) as nVozd from dbo.NaletWork group by Id_vrem, id_nalet, id_fires having count(id)>1");
            while (inDoubleW.Read())
            {
                var naletWorkPair = new DoubleNaletWorkPairs(inDoubleW.GetValue(1).ToString(),
                                                              inDoubleW.GetValue(2).ToString(),
                                                              inDoubleW.GetValue(3).ToString(),
                                                              Convert.ToString(inDoubleW.GetValue(4), CultureInfo.InvariantCulture),
                                                              Convert.ToString(inDoubleW.GetValue(5), CultureInfo.InvariantCulture),
                                                              Convert.ToString(inDoubleW.GetValue(6), CultureInfo.InvariantCulture));
                IdnProd.Add(naletWorkPair);
            }
            inDoubleW.Close();
            
            // Holds the surviving id for each group at the same position as that group's entry in
            // IdnProd. The update loop pairs the two lists by index.
            List<string> IdWorkL = new List<string>();

            foreach (var idn in IdnProd)
            {
                // TOP 1 ordered by dEdit descending picks the most recently edited row of the
                // group as the one to keep. A NULL id_nalet or id_fires comes back from the group
                // query as DBNull, whose ToString is an empty string, and isnull(...,'') = ''
                // matches it.
                var idRow = Database.ExecuteReader(String.Format(@"select top 1 id from NaletWork where Id_vrem='{0}' and isnull(id_nalet,'') ='{1}' and isnull(id_fires,'') ='{2}' order by dEdit desc", EscapeSql(idn.GetVrem()), EscapeSql(idn.GetNalet()), EscapeSql(idn.GetFire())));
                while (idRow.Read())
                {
                    IdWorkL.Add(idRow.GetValue(0).ToString());
                }
                idRow.Close();
            }
            
            for (int p = 0; p < IdnProd.Count; p++)
            {
                // Worked example: a group of two rows with nTime 2 and 3 ends as one row, the
                // survivor, with nTime 5. The delete then removes every other row of the group.
                Database.ExecuteNonQuery(String.Format(@"update dbo.NaletWork set nTime = {0}, nSliv={1}, nVozd = {2} where id = '{3}'", IdnProd[p].GetTime(), IdnProd[p].GetSliv(), IdnProd[p].GetVozd(), EscapeSql(IdWorkL[p])));
               
                Database.ExecuteNonQuery(
                            String.Format(
                                @"delete from dbo.NaletWork where  Id_vrem='{0}' and isnull(id_nalet,'') ='{1}' and isnull(id_fires,'') ='{2}'  and id <> '{3}'",
                                EscapeSql(IdnProd[p].GetVrem()), EscapeSql(IdnProd[p].GetNalet()), EscapeSql(IdnProd[p].GetFire()), EscapeSql(IdWorkL[p])));
            }
            //1.Добавление внешнего ключа на prinad
            var prk = new Column("PrinadId", decimalType, ColumnProperty.Null);
            // PrinadId is nullable, so existing rows get NULL, and the key to dbo.Prinad.pri_kpri
            // accepts those NULLs.
            Database.AddColumn(naletWork, prk);

            var dictionaryNaletWork = new SchemaQualifiedObjectName { Name = "Prinad", Schema = "dbo" };
            Database.AddForeignKey("FK_NaletWork_Prinad", naletWork, "PrinadId", dictionaryNaletWork, "pri_kpri");

            //2.Изменение Index
            Database.RemoveIndex("Index_1", naletWork);
            // Every existing row has a NULL PrinadId, so for those rows the new index groups them
            // like the old three-column Index_1. The merge above leaves one row per group it
            // found.
            Database.AddIndex("IX_Id_vrem_id_nalet_id_fires_PrinadId", true, naletWork, "Id_vrem", "id_nalet", "id_fires", "PrinadId");
            
        }

        public void Revert()
        {
            //1.1
            Database.RemoveConstraint(nalet, "CK_Nalet");
            // Only the schema is restored. The rewritten dPolet values and the NaletWork rows
            // merged away in Apply stay as they are.
            Database.RemoveIndex("IX_dPolet_Id_VS", nalet);
            var dateTimeType = new ColumnType(DbType.DateTime);
            Database.ChangeColumn(nalet, "dPolet", dateTimeType, false);
            Database.AddCheckConstraint("CK_Nalet", nalet, "([dZayavka]<=[dPolet])");

            //1.2
            Database.RemoveColumn(nalet, "DateEnd");

            //1.3
            Database.ChangeColumn(nalet, "cZayavka", nvarchar10Type, true);
            Database.ChangeColumn(nalet, "alo_bzo", nvarchar6Type, true);

            //1.4
            Database.AddIndex("Index_1", true, nalet, "cZayavka", "alo_bzo", "dPolet", "Id_VS");

            //На нарушение констрейна никак не влияем 

            //2.1
            Database.RemoveIndex("IX_Id_vrem_id_nalet_id_fires_PrinadId", naletWork);
            // The index and the foreign key both use PrinadId, so they are removed before the
            // column is dropped.
            Database.RemoveConstraint(naletWork, "FK_NaletWork_Prinad");
            Database.RemoveColumn(naletWork, "PrinadId"); 
            
            //2.2
            Database.AddIndex("Index_1", true, naletWork, "Id_vrem", "id_nalet", "id_fires");
        }

        /// <summary>
        /// Doubles each single quote so a value stays one literal inside the quoted strings built
        /// with String.Format; for example, a'b becomes a''b. A null value stays null, and
        /// String.Format writes null as nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }

    /// <summary>
    /// Carries a duplicate flight's date and Id_VS, plus its Nalet id once SetId is called. The
    /// constructor leaves id null.
    /// </summary>
    class DoubleNaletPairs
    {
        private DateTime dt;
        private string cd;
        private string id;
        public DoubleNaletPairs(DateTime date, string code)
        {
            this.dt = date;
            this.cd = code;
        }
        public DateTime GetDate()
        {
            return dt;
        }
        public string GetCode()
        {
            return cd;
        }
        public void SetId(string id)
        {
            this.id = id;
        }
        public string GetId()
        {
            return id;
        }
    }
}
