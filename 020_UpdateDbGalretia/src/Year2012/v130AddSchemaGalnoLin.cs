namespace UpdateDb.Galretia.Year2012
{
    using Torsalin.Common;
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Миграция создана 2012/08/06 23:28:25
    /// </summary>
    /// <remarks>
    /// Изменяет БД YaSender. Создается новая схема  [GalnoLin]. В нее переносится таблица  fdrl.Okrug
    /// </remarks>
    [ELNOVIK.Migrator.Framework.Migration(130)]
    public class v130AddSchemaGalnoLin : IMigration
    {
        /// <summary>
        /// Провайдер БД
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Описание миграции
        /// </summary>
        public string Name
        {
            // CREATE SCHEMA must be the only statement in its batch, so it runs through execute().
            // The schema_id check lets a rerun skip creation. TRANSFER moves the table with its
            // data, indexes and constraints, so the foreign key from Ter follows it.
            get
            {
                return @"Добавление схемы GalnoLin, перемещение в эту схему fdrl.Okrug.";
            }
        }

        /// <summary>
        /// Выполнение миграции
        /// </summary>
        public void Apply()
        {
            //создание схемы GalnoLin и перенос в нее таблицы Okrug
            Database.ExecuteNonQuery(@"
IF (schema_id('GalnoLin') is null) execute('CREATE SCHEMA [GalnoLin] AUTHORIZATION [dbo]')
ALTER SCHEMA GalnoLin TRANSFER fdrl.Okrug");
        }

        /// <summary>
        /// Откат миграции
        /// </summary>
        public void Revert()
        {
            //возврат таблицы Okrug в схему fdrl и удаление схемы GalnoLin
            Database.ExecuteNonQuery(@"
ALTER SCHEMA fdrl TRANSFER GalnoLin.Okrug
IF (schema_id('GalnoLin') is not null) execute('DROP SCHEMA [GalnoLin]')
");
        }
    }
}
