/*
 * Reworks Yasen.VSCostByType so each row is keyed by contract and aircraft mark instead of by a
 * single VS record. Apply drops the old unique index and key on VSId, adds DogovorId and MarkaId,
 * fills them from dbo.VS through VSId, and removes VSId. It then merges rows that now share
 * DogovorId, MarkaId and VremId, and only after that adds new foreign keys and a unique constraint
 * over those three columns. The order matters: VSId is needed for the backfill, and the merge must
 * finish before the unique constraint, which would fail on duplicates.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(830)]
    public class v830 : IMigration
    {

        /// <summary>
        /// The framework calls that change columns use Vsc, while the raw SQL below names the table
        /// directly.
        /// </summary>
        private SchemaQualifiedObjectName Vsc = new SchemaQualifiedObjectName
        {
            Schema = "Yasen",
            Name = "VSCostByType"
        };

        private SchemaQualifiedObjectName Dogovor = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "Dogovor"
        };

        private SchemaQualifiedObjectName Marka = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "Marka"
        };
        /// <summary>
        /// Гетер и сетер объекта работы с БД (необходимо только прописать)
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Модификация стоимости часа налета по видам  работ";
            }
        }

        /// <summary>
        /// Метод выполняет основную работу
        /// </summary>
        public void Apply()
        {
            // Both constraints involve VSId, so they are dropped before that column is removed.
            Database.ExecuteNonQuery("ALTER TABLE Yasen.VSCostByType DROP CONSTRAINT IX_VSCostByType_VSId_VremId");
            Database.ExecuteNonQuery("ALTER TABLE Yasen.VSCostByType DROP CONSTRAINT FK_VS_id");

            // Shared type for both new columns: a fixed-length ANSI string of 10 characters,
            // matching the char(10) used for @marka and @dogovor in the merge script.
            ColumnType cType = new ColumnType(DbType.AnsiStringFixedLength, 10);

            // Added as nullable so existing rows are accepted before the backfill fills them.
            Database.AddColumn(Vsc, new Column("DogovorId", cType, ColumnProperty.Null));
            Database.AddColumn(Vsc, new Column("MarkaId", cType, ColumnProperty.Null));

            // Correlated subqueries copy id_marka and id_Dogovor from the dbo.VS row whose id
            // equals VSId. A row with no matching VS record gets NULL.
            Database.ExecuteNonQuery(string.Format("update Yasen.VSCostByType\r\n" +
                                                   "set\r\n" +
                                                   "MarkaId=(select id_marka from dbo.VS where id = VSId),\r\n"+
                                                   "DogovorId = (select id_Dogovor from dbo.VS where id = VSId)"));

            Database.ChangeColumn(Vsc, "DogovorId", cType, true);
            Database.ChangeColumn(Vsc, "MarkaId", cType, true);

            Database.RemoveColumn(Vsc, "VSId");
            // The cursor walks each (DogovorId, MarkaId, VremId) group that has more than one row.
            // In each group it keeps the row with the highest Price, sets that row's FlightTime to
            // the group's sum and deletes the rest. For example, three rows priced 100, 200 and
            // 150 with FlightTime 2, 3 and 4 leave one row priced 200 with FlightTime 9. When top
            // prices tie, top(1) picks one of them, and which one is not fixed.
            Database.ExecuteNonQuery(string.Format("declare @costId uniqueidentifier, \r\n" +
                                                   "@vremId char(10),\r\n" +
                                                   "@marka char(10),\r\n" +
                                                   "@dogovor char(10)\r\n" +
                                                   "DECLARE DogovorCursor CURSOR FOR \r\n\r\n" +
                                                    " select DogovorId, MarkaId, VremId\r\n" +
                                                    "  from Yasen.VSCostByType\r\n" +
                                                    "  group by DogovorId, MarkaId, VremId\r\n" +
                                                    "  having count(VSCostByTypeId)>1\r\n\r\n" +
                                                   "OPEN DogovorCursor\r\n\r\n" +
                                                   "FETCH NEXT FROM DogovorCursor \r\n" +
                                                   "INTO @dogovor, @marka, @vremId\r\n\r\n" +
                                                   "WHILE @@FETCH_STATUS = 0\r\n" +
                                                   "BEGIN\r\n\r\n" +
                                                   " declare @id uniqueidentifier,\r\n" +
                                                   " @ft int\r\n\r\n" +
                                                   " set @id = (select top(1) VSCostByTypeId from Yasen.VSCostByType \r\n" +
                                                   "       where (DogovorId = @dogovor)\r\n" +
                                                   "      and (MarkaId = @marka)\r\n" +
                                                   "      and (VremId = @vremId) order by Price desc)\r\n\r\n" +
                                                   " select @ft =  SUM(FlightTime)  from Yasen.VSCostByType \r\n" +
                                                   "   where (DogovorId = @dogovor)\r\n" +
                                                   "      and (MarkaId = @marka)\r\n" +
                                                   "      and (VremId = @vremId)\r\n" +
                                                   "      group by DogovorId, MarkaId, VremId  \r\n" +
                                                   "      \r\n" +
                                                   " update Yasen.VSCostByType set FlightTime = @ft where VSCostByTypeId = @id\r\n\r\n" +
                                                   " delete from Yasen.VSCostByType  where  (DogovorId = @dogovor)\r\n" +
                                                   "      and (MarkaId = @marka)\r\n" +
                                                   "      and (VremId = @vremId) and (VSCostByTypeId <> @id) \r\n\r\n" +
                                                   " FETCH NEXT FROM DogovorCursor \r\n" +
                                                   " INTO @dogovor, @marka, @vremId\r\n" +
                                                   "      \r\n" +
                                                   "END \r\n" +
                                                   "CLOSE DogovorCursor;\r\n" +
                                                   "DEALLOCATE DogovorCursor;"));

            // Deleting or updating a contract cascades to its cost rows, while marks use NoAction.
            Database.AddForeignKey("FK_VSCostByType_DogovorId_Dogovor", Vsc, "DogovorId", Dogovor, "id", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_VSCostByType_MarkaId_Marka", Vsc, "MarkaId", Marka, "id_marka",  ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddUniqueConstraint("IX_VSCostByType_DogovorId_MarkaId_VremId", Vsc, new string[] { "DogovorId", "MarkaId", "VremId" });

        }

        /// <summary>
        /// Метод отменяет результат выполнения метода Apply
        /// </summary>
        public void Revert()
        {

        }


    }
}
