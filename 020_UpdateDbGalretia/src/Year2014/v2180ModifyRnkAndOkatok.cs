/*
 * Replaces the code-based primary keys of RNK and Okatok with Guid keys and makes Fires, Leshoz
 * and LeshozPartRNK reference them through new RnkId and OkatokId columns. Apply disables
 * triggers, adds nullable Guid columns and fills them through ConvertGuidforRnkOkatok, swaps the
 * key constraints, copies the new Ids into the referencing tables by matching old codes, adds
 * foreign keys, drops the old code columns and re-enables the triggers. Each Id must be filled
 * before it becomes a key, and old foreign keys must be removed before the keys they reference.
 */
using System;
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2180)]
    public class v2180ModifyRnkAndOkatok: IMigration
    {
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// LeshozPartRNK lives in schema Yasen; the other tables used by Apply are in dbo.
        /// </summary>
        private SchemaQualifiedObjectName rnkTable = new SchemaQualifiedObjectName { Name = "RNK", Schema = "dbo" };
        private SchemaQualifiedObjectName okatokTable = new SchemaQualifiedObjectName { Name = "Okatok", Schema = "dbo" };
        private SchemaQualifiedObjectName firesTable = new SchemaQualifiedObjectName { Name = "Fires", Schema = "dbo" };
        private SchemaQualifiedObjectName leshozTable = new SchemaQualifiedObjectName { Name = "Leshoz", Schema = "dbo" };
        private SchemaQualifiedObjectName leshozPartRnkTable = new SchemaQualifiedObjectName { Name = "LeshozPartRNK", Schema = "Yasen" };

        public string Name
        {
            get { return "Модификация таблиц RNK и Okatok (добавление первичных ключей)"; }
        }

        public void Apply()
        {
            #region 1. Отключение триггеров и добавление данных

            // The two Fires triggers are disabled only if they exist. The Meteo statement has no
            // such check.
            Database.ExecuteNonQuery(@"DISABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");
            Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('Insert_FiresId') and OBJECTPROPERTY(object_id('Insert_FiresId'), 'IsTrigger') = 1)
                                                DISABLE TRIGGER [Fires].[Insert_FiresId] ON [dbo].[Fires]");
            Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
                                                DISABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]");
 
            // Добавляем столбцы Id в таблицы RNK и Okatok
            Database.AddColumn(rnkTable, new Column("RnkId", ColumnType.Guid(), ColumnProperty.Null));
            // The column is nullable because existing rows have no value yet.
            // ConvertGuidforRnkOkatok fills it next.
            Database.AddColumn(okatokTable, new Column("OkatokId", ColumnType.Guid(), ColumnProperty.Null));

            // Изменяем время выполнения запроса, чтобы не возникло таймаута
            Database.CommandTimeOut = 6000;

            // Each call issues one UPDATE per table row, so the command timeout is raised just
            // before.
            ConvertGuidforRnkOkatok("RNK", "rn_kod");
            ConvertGuidforRnkOkatok("Okatok", "code");

            // Переделываем столбцы в первичный ключ

            Database.ChangeColumn(rnkTable, "RnkId", ColumnType.Guid(), true);
            Database.ChangeColumn(okatokTable, "OkatokId", ColumnType.Guid(), true);

            // Убираем все внешние ключи со старыми первичными ключами в таблицах RNK и Okatok

            Database.RemoveConstraint(firesTable, "FK_Fires_code_Okatok");
            // SQL Server refuses to drop a primary key that a foreign key still references, so all
            // four foreign keys on rn_kod and code go before PK_RNK and PK_OKATOK.
            Database.RemoveConstraint(firesTable, "FK_Fires_rn_kod_RNK");
            Database.RemoveConstraint(leshozTable, "FK_Leshoz_Rn_RNK_rn_kod");
            Database.RemoveConstraint(leshozPartRnkTable, "FK_RNK_rn_kod");

            // Убираем первичные ключи rn_kod и code в таблицах RNK и Okatok

            Database.RemoveConstraint(rnkTable, "PK_RNK");
            Database.RemoveConstraint(okatokTable, "PK_OKATOK");

            // Проставляем первичные ключи в таблицах RNK и Okatok
            Database.AddPrimaryKey("PK_RnkId", rnkTable, "RnkId");
            // PK_OkatokId is added only if absent, while PK_RnkId is added unconditionally.
            if (!Database.ConstraintExists(okatokTable, "PK_OkatokId"))
                Database.AddPrimaryKey("PK_OkatokId", okatokTable, "OkatokId");

            // Добавляем столбец RnkId в таблицу Okatok
            Database.AddColumn(okatokTable, new Column("RnkId", ColumnType.Guid(), ColumnProperty.Null));
            // Links each Okatok row to an RNK row whose rn_kod shares the first five characters of
            // its code; for example, code '12345678' matches rn_kod '12345'. With several matches,
            // top(1) takes one. With none, RnkId stays null, which the following foreign key
            // allows.
            Database.ExecuteNonQuery(
                "update dbo.Okatok set RnkId = (select top(1) RnkId from dbo.RNK where LEFT(dbo.Okatok.code,5) = LEFT(dbo.RNK.rn_kod,5))");
            Database.AddForeignKey("FK_Okatok_RnkId_RNK", okatokTable, "RnkId", rnkTable, "RnkId");

            // Добавляем столбцы в таблице пожара

            Database.AddColumn(firesTable, new Column("RnkId", ColumnType.Guid(), ColumnProperty.Null));
            Database.AddColumn(firesTable, new Column("OkatokId", ColumnType.Guid(), ColumnProperty.Null));

            // Добавляем столбцы в таблице лесничества
            Database.AddColumn(leshozTable, new Column("RnkId", ColumnType.Guid(), ColumnProperty.Null));

            // Добавляем столбцы в LeshozPartRnk
            Database.RenameColumn(leshozPartRnkTable, "RnkId", "RnkCode");
            // The old code column is renamed to RnkCode so the Guid column can be named RnkId.
            // RnkCode is used for matching below and dropped in step 3.
            Database.AddColumn(leshozPartRnkTable, new Column("RnkId", ColumnType.Guid(), ColumnProperty.Null));

            #region 1.5 Заполняем данными Id's

            // These lookups match codes exactly. A row whose code is null or has no counterpart
            // gets a null Id.
            Database.ExecuteNonQuery(
                "update dbo.Fires set RnkId = (select top(1) RnkId from dbo.RNK where dbo.Fires.rn_kod is not null and dbo.Fires.rn_kod = dbo.RNK.rn_kod)");
            Database.ExecuteNonQuery(
                   "update dbo.Fires set OkatokId = (select top(1) OkatokId from dbo.Okatok where dbo.Fires.code is not null and dbo.Fires.code = dbo.Okatok.code)");
            Database.ExecuteNonQuery(
                   "update dbo.Leshoz set RnkId = (select top(1) RnkId from dbo.RNK where dbo.Leshoz.Rn = dbo.RNK.rn_kod)");
            Database.ExecuteNonQuery(
                    "update Yasen.LeshozPartRNK set RnkId = (select top(1) RnkId from dbo.RNK where Yasen.LeshozPartRNK.RnkCode = dbo.RNK.rn_kod)");
            #endregion

            #region 2. Добавляем связи со всеми таблицами, с которыми были связи у срых первичных ключей

            // 1. Таблица Fires
            Database.AddForeignKey("FK_Fires_RnkId_RNK", firesTable, "RnkId", rnkTable, "RnkId");
            Database.AddForeignKey("FK_Fires_OkatokId_Okatok", firesTable, "OkatokId", okatokTable, "OkatokId");

            // 2. Таблица Leshoz
            Database.AddForeignKey("FK_Leshoz_RnkId_RNK", leshozTable, "RnkId", rnkTable, "RnkId");
            
            // 3. Таблица Leshoz_Part_RNK
            Database.AddForeignKey("FK_LeshozPartRnk_RnkId_RNK", leshozPartRnkTable, "RnkId", rnkTable, "RnkId");
            Database.ChangeColumn(leshozPartRnkTable, "RnkId", ColumnType.Guid(), true);

            #endregion

            #region 3. Удаляем лишние столбцы (rn_kod, code) в таблицах

            // The code columns are dropped only after step 1.5 has copied their values into Guid
            // columns. RNK.rn_kod and Okatok.code themselves stay.
            Database.RemoveColumn(firesTable, "code");
            Database.RemoveColumn(firesTable, "rn_kod");
            // Таблица Leshoz
            Database.RemoveColumn(leshozTable, "Rn");
            // Таблица LeshozPartRnk
            Database.RemoveColumn(leshozPartRnkTable, "RnkCode");

            #endregion
            #endregion
            #region 4. Включение триггеров

            // Mirrors the disabling at the start, with the same existence checks for the Fires
            // triggers.
            Database.ExecuteNonQuery(@"ENABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");
            Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('Insert_FiresId') and OBJECTPROPERTY(object_id('Insert_FiresId'), 'IsTrigger') = 1)
                                                ENABLE TRIGGER [Fires].[Insert_FiresId] ON [dbo].[Fires]");
            Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
                                                ENABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]");

            #endregion

        }

        /// <summary>
        /// Fills the new Guid column of RNK or Okatok. It reads every old code, gets a Guid from
        /// PriravoDictionaryHelper for the fixed standardId and that code, and writes the Guid into
        /// the rows with that code. Only RNK and Okatok map to a target column.
        /// </summary>
        private void ConvertGuidforRnkOkatok(string tableName, string columnName)
        {
            var idList = new List<dynamic>();
            var newColumnName = "";
            if (tableName == "RNK")
                newColumnName = "RnkId";
            if (tableName == "Okatok")
                newColumnName = "OkatokId";
            // Получаем список id для преобразования
            using (var reader = Database.ExecuteReader(
                        string.Format(
                            "select {0}.{1} from {0}",
                            tableName, columnName)))
            {
                // All codes are collected and the reader is disposed before any UPDATE runs, so no
                // command executes while the reader is open.
                while (reader.Read())
                {
                    // Codes are trimmed. The WHERE clause still matches stored trailing spaces,
                    // since SQL Server ignores them in string equality.
                    idList.Add(new { oldId = reader[columnName].ToString().Trim() });
                }
            }
            // Сопоставляем старые id с новыми и добавляем 
            var standardId = new Guid("953058D4-F4A9-4EC5-B4CA-89993C77BF8F");
            idList.ForEach(x =>
                    {
                        string oldIdString = x.oldId;
                        var newId = PriravoDictionaryHelper.GetGuidForCodeOkatoAndTer(standardId, oldIdString);
                        // Codes yielding Guid.Empty are skipped and keep a null Id. Quotes are
                        // doubled to stay inside the SQL literal.
                        if(newId != Guid.Empty) // Недопустимое значение (блокировка изменения таблицы)
                            Database.ExecuteNonQuery(string.Format(
                                "update {0} set {1} = '{2}' where {3} = '{4}'"
                                , tableName, newColumnName, newId, columnName, oldIdString.Replace("'", "''")));
                    }
            );
        }

        public void Revert()
        {
        }
    }
}
