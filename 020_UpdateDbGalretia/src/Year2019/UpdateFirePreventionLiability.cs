/*
 * When Yasen.FirePreventionLiability exists, Apply adds three nullable columns: cod_ter (fixed 5
 * ANSI characters), cod_leshoz (fixed 6) and Prinad (VarNumeric 3,0). Each column is added only if
 * it is missing. It then registers three message types in _MessageType, and each insert is guarded
 * by IF NOT EXISTS on cTable, so running Apply again adds no duplicates. Revert drops whichever of
 * the columns exist. It deletes all three message types by cTable, even if a row already existed
 * before Apply.
 */
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2019
{
    /// <summary>
    /// Расширение таблицы "Противопожарных мероприятий" для работы с лесничествами
    /// </summary>
    [Migration(3550)]
    public class UpdateFirePreventionLiability : IMigration
    {
        #region Свойства

        private readonly SchemaQualifiedObjectName firePreventionLiability = new SchemaQualifiedObjectName { Name = "FirePreventionLiability", Schema = "Yasen" };
        private const string columnLeshozCode   = "cod_leshoz";  // Код лесничества к которому приписан наземный объект FireObject
        private const string columnTerCode      = "cod_ter";     // Код территории к которому приписан наземный объект FireObject
        private const string columnPrinad       = "Prinad";     // Ведомственная прислежность

        #endregion

        #region ITransformationProviderHolder Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Расширение таблицы \"Противопожарных мероприятий\" для работы с лесничествами"; }
        }

        public void Apply()
        {
            if (Database.TableExists(firePreventionLiability))
            {

                // создаем поля
                if (!Database.ColumnExists(firePreventionLiability, columnTerCode))
                        Database.AddColumn(firePreventionLiability, new Column(columnTerCode, new ColumnType(DbType.AnsiStringFixedLength, 5), ColumnProperty.Null));

                if (!Database.ColumnExists(firePreventionLiability, columnLeshozCode))
                    Database.AddColumn(firePreventionLiability, new Column(columnLeshozCode, new ColumnType(DbType.AnsiStringFixedLength, 6), ColumnProperty.Null));
                
                if (!Database.ColumnExists(firePreventionLiability, columnPrinad))
                    Database.AddColumn(firePreventionLiability, new Column(columnPrinad, new ColumnType(DbType.VarNumeric,3,0), ColumnProperty.Null));

                /* Работа с контрольными сообщениями */

                // "Противопожарных мероприятий и ответственности"
                Database.ExecuteNonQuery(@"
IF NOT EXISTS (SELECT cTable FROM _MessageType WHERE cTable = 'FirePreventionLiability')
INSERT INTO _MessageType (cName,cTable,lShowInQueue) VALUES ('Противопожарные мероприятия и ответственность','FirePreventionLiability',1)");

                // "Противопожарные мероприятия"
                Database.ExecuteNonQuery(@"
IF NOT EXISTS (SELECT cTable FROM _MessageType WHERE cTable = 'FirePrevention')
INSERT INTO _MessageType (cName,cTable,lShowInQueue) VALUES ('Противопожарные мероприятия','FirePrevention',1)");

                // "Противопожарная ответственность"
                Database.ExecuteNonQuery(@"
IF NOT EXISTS (SELECT cTable FROM _MessageType WHERE cTable = 'FireLiability')
INSERT INTO _MessageType (cName,cTable,lShowInQueue) VALUES ('Противопожарная ответственность','FireLiability',1)");

            }
        }

        public void Revert()
        {
            if (Database.TableExists(firePreventionLiability))
            {

                if (Database.ColumnExists(firePreventionLiability, columnPrinad))
                    Database.RemoveColumn(firePreventionLiability, columnPrinad);


                if (Database.ColumnExists(firePreventionLiability, columnLeshozCode))
                    Database.RemoveColumn(firePreventionLiability, columnLeshozCode);

                if (Database.ColumnExists(firePreventionLiability, columnTerCode))
                    Database.RemoveColumn(firePreventionLiability, columnTerCode);


                //удаляем контрольные сообщения
                Database.ExecuteNonQuery(@"DELETE FROM _MessageType WHERE cTable in ('FirePreventionLiability','FirePrevention','FireLiability')");
            }
        }

        #endregion
    }
}
