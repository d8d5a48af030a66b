/*
 * Adds lOnlyOneSend and Parameter to _RecievedDataCopy when either is missing. Tables created by
 * the v355 script already have both columns, so this acts only on tables built without them.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(357)]
    public class v357ModifyTomskStruct : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Исправление стркутуры БД для Томска"; }
        }

        public void Apply()
        {
            if (!Database.ColumnExists("_RecievedDataCopy", "lOnlyOneSend"))
                Database.AddColumn ("_RecievedDataCopy", new Column("lOnlyOneSend", ColumnType.Boolean(), ColumnProperty.NotNull, "0"));

            if (!Database.ColumnExists("_RecievedDataCopy", "Parameter"))
                Database.AddColumn("_RecievedDataCopy", new Column("Parameter", ColumnType.NVarchar (50), ColumnProperty.Null));
        }

        public void Revert()
        {

        }
    }
}
