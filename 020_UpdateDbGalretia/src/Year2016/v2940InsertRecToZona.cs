/*
 * Inserts monitoring zone 8 into dbo.Zona, using the same columns as the earlier migration that
 * added codes 6 and 7. The insert is unconditional, so code 8 must not be present already. Revert
 * is empty, so the row stays after a rollback.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2940)]
    public class v2940InsertRecToZona : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление записей в спрвочник Зоны мониторинга";
            }
        }

        public void Apply()
        {
            SchemaQualifiedObjectName zonaTbl = new SchemaQualifiedObjectName { Schema = "dbo", Name = "Zona" };

            Database.Insert(zonaTbl,
                new[] { "zon_kod", "zon_name", "zon_sokr", "act", "nKrupSquare" },
                new[] { "8", "Авиационная (зона контроля)", "А (ЗК)", "1", "200" });
        }

        public void Revert()
        {
        }

        #endregion

       
    }
}
