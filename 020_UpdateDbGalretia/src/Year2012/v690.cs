using System;
using System.Linq;
using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(690)]
    public class v690 : IMigration
    {
        private SchemaQualifiedObjectName vsCostByType = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "VSCostByType" };

        private SchemaQualifiedObjectName dogovor = new SchemaQualifiedObjectName { Name = "Dogovor", Schema = "dbo" };

        private SchemaQualifiedObjectName vs = new SchemaQualifiedObjectName { Name = "VS", Schema = "dbo" };
		
        public ITransformationProvider Database {get;set;}

        public string Name
        {
            get { return " Создание таблицы VSCostByType, удаление столбца nPrice из таблицы VS"; }
        }

        public void Apply()
        {
			// One row is kept per aircraft and flight time type. Deleting or renaming an aircraft
			// or type cascades to these rows.
			Database.AddTable(vsCostByType, new[]
			{
				new Column("VSCostByTypeId", ColumnType.Guid(), ColumnProperty.PrimaryKey, "newid()"),
				new Column("VSId", new ColumnType(DbType.AnsiStringFixedLength, 10), ColumnProperty.NotNull),
				new Column("VremId", new ColumnType(DbType.AnsiStringFixedLength, 10), ColumnProperty.NotNull),
				new Column("FlightTime", new ColumnType(DbType.Int32), ColumnProperty.NotNull),
				new Column("Price", new ColumnType(DbType.Currency), ColumnProperty.NotNull)
			});
			
			Database.AddForeignKey("FK_VS_id", vsCostByType, new[] { "VSId" }, "VS", new[]{ "id" }, ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
			Database.AddForeignKey("FK_Vrem_Id_vrem", vsCostByType, new[] { "VremId" }, "Vrem", new[]{ "Id_vrem" }, ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
			// The unique key forbids a second price for the same VSId and VremId pair.
			Database.AddUniqueConstraint("IX_VSCostByType_VSId_VremId", vsCostByType, new[] { "VSId", "VremId" });

			// Перегоняем данные из VS.nPrice в VSCostByType для двух типов времени и общего времени налета ТС per type
			string queryString = string.Format(
@"DECLARE @vs char(10), @vr char(10), @time int, @price money;

DECLARE contact_cursor CURSOR FOR
select distinct VS.id,   V.Id_vrem, sum(isnull(nTime,0)) as nTime, VS.nPrice
from dbo.VS VS
left outer join dbo.Nalet N on N.Id_VS = VS.id
left outer join dbo.NaletWork NW on NW.id_nalet = N.id
left outer join dbo.Vrem V on V.Id_vrem = NW.Id_vrem
group by VS.id, V.Id_vrem,  VS.nPrice;

OPEN contact_cursor;

FETCH NEXT FROM contact_cursor
INTO @vs, @vr, @time, @price;

WHILE @@FETCH_STATUS = 0
BEGIN
	if(@vr is null)
		begin
			if not exists(select * from Nalet N left join NaletWork NW on NW.id_nalet = N.id where N.Id_VS=@vs and NW.Id_vrem is not null)
				begin
					insert into Yasen.VSCostByType (VSCostByTypeId, VSId, VremId, FlightTime, Price) select NEWID(), @vs, 1, @time, @price;
					insert into Yasen.VSCostByType (VSCostByTypeId, VSId, VremId, FlightTime, Price) select NEWID(), @vs, 2, @time, @price;
				end
		end
		else
		begin
			insert into Yasen.VSCostByType (VSCostByTypeId, VSId, VremId, FlightTime, Price) select NEWID(), @vs, @vr, @time, @price;
		end
   FETCH NEXT FROM contact_cursor
	INTO @vs, @vr, @time, @price;
END

CLOSE contact_cursor;
DEALLOCATE contact_cursor;
GO");
			// The data must be copied before nPrice is dropped, because the cursor reads
			// VS.nPrice.
			Database.ExecuteNonQuery(queryString);

			// Удаляем nPrice из VS
            Database.RemoveColumn("VS", "nPrice");

			// Удаляем FlightTime&FinancingAmount из dogovor
			Database.RemoveColumn(dogovor, "FlightTime");
			Database.RemoveColumn(dogovor, "FinancingAmount");
        }

        /// <summary>
        /// Each aircraft gets back the price of any one of its VSCostByType rows. An aircraft with
        /// no rows ends up with a null nPrice. The Dogovor columns come back empty: Apply kept
        /// none of their values.
        /// </summary>
        public void Revert()
        {
			// Возвращаем nPrice в VS
			Database.AddColumn(vs, new Column("nPrice", new ColumnType(DbType.Currency), ColumnProperty.Null));

			// Заполняем nPrice из VSCostByType
			string queryString = string.Format(
@"update dbo.VS set nPrice = 
(select top(1) Price
from Yasen.VSCostByType VC
where VC.VSId = dbo.VS.id)");
			Database.ExecuteNonQuery(queryString);
			Database.ChangeColumn(vs, "nPrice", new ColumnType(DbType.Currency), true);
			
			// Удаляем таблицу VSCostByType
			Database.RemoveTable(vsCostByType);

			// Возвращаем FlightTime&FinancingAmount в dogovor в том виде, в каком их добавила v670
			Database.AddColumn(dogovor, new Column("FlightTime", new ColumnType(DbType.Int32), ColumnProperty.Null));
			Database.AddColumn(dogovor, new Column("FinancingAmount", new ColumnType(DbType.Currency), ColumnProperty.Null));
        }
    }
}
