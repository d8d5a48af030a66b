/*
 * Migration 1670 changes name and number columns of Podr, LS, Dolg and the Yasen PeopleType and
 * TechnicType tables to AnsiString columns with fixed maximum lengths, then trims their trailing
 * spaces. Podr.cName has the unique index Ind_Name_podr. That index is dropped first, duplicate
 * names are renamed, and the index is recreated last.
 */
using System;
using System.Data;
using System.Collections.Generic;

using ELNOVIK.Migrator.Framework;


namespace UpdateDb.Galretia.Year2013
{
    [Migration(1670)]
    public class v1670ConvertCharToVarcharForSomeDictionaries : IMigration
    {
        #region Переменные

        /// <summary>
        /// Shared by both existence checks and by the drop and re-add of the index, so all of them
        /// address dbo.Podr.
        /// </summary>
        readonly SchemaQualifiedObjectName podr = new SchemaQualifiedObjectName() { Schema = "dbo", Name = "Podr" };
        #endregion
        #region Реализация IMigration

        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return @"Изменение типа char на тип varchar для справочников"; }
        }
        public void Apply()
        {
            if (Database.IndexExists("Ind_Name_podr", podr))
            {
                Database.RemoveIndex("Ind_Name_podr", podr);
            }

            Database.ChangeColumn("Podr", "cName", new ColumnType(DbType.AnsiString, 50), false);
            Database.ChangeColumn("LS", "cNomer", new ColumnType(DbType.AnsiString, 10), false);
            Database.ChangeColumn("LS", "cName", new ColumnType(DbType.AnsiString, 80), false);
            Database.ChangeColumn(new SchemaQualifiedObjectName() { Name = "PeopleType", Schema = "Yasen" },"ShortName", new ColumnType(DbType.AnsiString, 32), false); 
            Database.ChangeColumn(new SchemaQualifiedObjectName() { Name = "TechnicType", Schema = "Yasen" }, "ShortName", new ColumnType(DbType.AnsiString, 32), false);
            Database.ChangeColumn("Dolg", "cName", new ColumnType(DbType.AnsiString, 50), false);

            // Trims the six changed columns, so a value such as 'ABC   ' becomes 'ABC'.
            Database.ExecuteNonQuery(@"
update Podr set cName = RTRIM(cName) 
update LS set cNomer = RTRIM(cNomer) 
update LS set cName = RTRIM(cName) 
update Yasen.PeopleType set ShortName = RTRIM(ShortName) 
update Yasen.TechnicType set ShortName = RTRIM(ShortName) 
update Dolg set cName = RTRIM(cName) 
			");

            // Duplicate names are read into memory first, and the reader is closed before any
            // update runs on Podr.
            var tmp = new List<dynamic>();

            using (var reader = Database.ExecuteReader(string.Format(@"
select count(cName) as cnt, cName
from podr
group by cName
having count(cName) > 1")))
            {
                while (reader.Read())
                    tmp.Add(new {cnt = reader["cnt"], name=reader["cName"]});
            }

            // For a name found cnt times, cnt-1 rows are renamed one by one, each update picking a
            // row that still has the old name. With cnt 3 and name A, two rows become 'A(дубль
            // назв. 1)' and 'A(дубль назв. 2)' and one keeps A. Quotes are doubled for the SQL
            // literals.
            tmp.ForEach(x =>
                            {
                                int cnt = x.cnt;
                                string name = x.name;
                                for (int i = 0; i < cnt - 1; i++)
                                {
                                    string newName = name + "(дубль назв. " + (i + 1) + ")";
                                    Database.ExecuteNonQuery(string.Format(@"update Podr set cName = '{0}' where id = (select top(1)id from Podr where cName = '{1}')",newName.Replace("'", "''"),name.Replace("'", "''")));
                                }
                            });


            if (!Database.IndexExists("Ind_Name_podr", podr))
            {
                Database.AddIndex("Ind_Name_podr", true, podr, new[] { "cName" });
            }
        }

        public void Revert()
        {
            //В старой структуре есть потенциальная возможность потеряь данные при конвертации
            //поэтому откат не производим
        }
        #endregion
    }
}
