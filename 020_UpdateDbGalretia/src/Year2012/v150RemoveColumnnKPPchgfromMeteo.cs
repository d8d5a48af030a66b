/*
 * Drops column nKPP_chg from dbo.Meteo and deletes the _Settings row whose cName is ShortMeteo.
 * Revert recreates the column as a nullable VarNumeric(8, 0) and reinserts the setting with value
 * True. The recreated column comes back empty, because the values dropped in Apply are not kept
 * anywhere.
 */
using System;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    using ELNOVIK.Migrator.Framework;
    using Torsalin.Common;

    [Migration(150)]
    public class v150RemoveColumnnKPPchgfromMeteo : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return
                    @"Удаление столбца nKPP_chg из Meteo. Данные при реверте не восстанавливаются!";
            }
        }

        private SchemaQualifiedObjectName meteo = new SchemaQualifiedObjectName { Name = "Meteo", Schema = "dbo" };
        /// <summary>
        /// No schema is set, so the table name is used without one.
        /// </summary>
        private SchemaQualifiedObjectName settings = new SchemaQualifiedObjectName{Name = "_Settings"};
        
        public void Apply()
        {
            Database.RemoveColumn(meteo, "nKPP_chg");
            Database.Delete(settings, "cName ='ShortMeteo'");
        }

        public void Revert()
        {
            Database.AddColumn(meteo, new Column("nKPP_chg", new ColumnType(DbType.VarNumeric, 8, 0), ColumnProperty.Null, null));
            Database.Insert(settings, new [] { "set_id", "cName", "cValue", "cValueType" },
                new[] { "МетеоИнфо", "ShortMeteo", "True", "System.Boolean" }
                );
        }
    }
}
