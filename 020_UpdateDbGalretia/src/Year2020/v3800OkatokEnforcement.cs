/*
 * Removes duplicate Okatok rows, first by Oktmo and then by Code, and makes each of those columns
 * unique with an index. For every duplicated value one surviving row is chosen, references in
 * Fires and FireHazard are moved to it, and the other rows are deleted. Only after that is the
 * matching unique index created, because creating it over duplicates would fail. The Oktmo pass
 * runs before the Code pass, so the Code pass sees rows already thinned by Oktmo.
 */
using System.Data.SqlClient;
using System.Xml.Serialization;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2020
{
    /// <summary>
    /// Уникальность ОКТМО и ОКАТО
    /// </summary>
    [Migration(3800L)]
    public class v3800OkatokEnforcement : IMigration
    {
        public string Name
        {
            get
            {
                return "Удаление дубликатов по ОКТМО в населенных пунктах";
            }
        }

        /// <summary>
        /// Provider that every statement goes through; it has to be set before Apply or Revert
        /// runs.
        /// </summary>
        public ITransformationProvider Database { get; set;}

        public void Apply()
        {
            // Walks every Oktmo value held by more than one row. The survivor is the row with the
            // highest act, then the highest lat, then the highest lon, with missing coordinates
            // ranked as 0: of two rows with act 1 and act 0, the act 1 row stays. Fires and
            // FireHazard are repointed before the delete so they never reference removed rows. A
            // group of NULL Oktmo values matches no row under =, so no survivor is picked and
            // those rows stay, which the filtered index below allows.
            Database.ExecuteNonQuery(
                @"
                declare @Oktmo char(11)
                declare @cursor cursor
                declare @luckyId uniqueidentifier
                declare @okatokIds table (okatokId uniqueidentifier, act numeric(2,0), lat numeric(19,9), lon numeric(19,9))

                -- Выбираем записи с дубликатами по ОКТМО
                set @cursor = CURSOR scroll for
                SELECT oktmo
                FROM dbo.Okatok 
                GROUP BY oktmo  
                HAVING COUNT (*) > 1

                open @cursor
                fetch next from @cursor into @Oktmo
                while @@FETCH_STATUS = 0
                begin
	                -- Заполняем временную таблицу идентификаторами 
	                -- с дублирующимся кодом 
	                insert into @okatokIds 
	                select OkatokId, act, lat, lon from dbo.Okatok d
	                where d.Oktmo = @Oktmo
	                
	                -- Выбираем id случайной записи, которая останется.
	                -- Ее дубли (по коду) будут удалены
	                set @luckyId = (select top 1 okatokId from @okatokIds order by act desc, ISNULL(lat, 0) desc, ISNULL(lon, 0) desc)
	                
	                delete from @okatokIds where okatokId = @luckyId
	                
	                -- Обновляем зависимые таблицы, чтобы подменить
	                -- ссылки на дубликаты, ссылкой на выбранный id
	                update dbo.Fires set OkatokId = @luckyId
	                where OkatokId in (select okatokId from @okatokIds)
	                
	                update dbo.FireHazard set OkatokId = @luckyId
	                where OkatokId in (select okatokId from @okatokIds)
		                
	                -- Удаляем дубликаты
	                delete from dbo.Okatok where OkatokId in (select okatokId from @okatokIds)
	                
                    -- Чистим временную таблицу
	                delete from @okatokIds

	                fetch next from @cursor into @Oktmo
                end
                close @cursor
            ");

            // Drops an existing IX_OKTMO_UNIQUE so the create below does not fail on an existing
            // name.
            Database.ExecuteNonQuery(
                @"
                IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[Okatok]') AND name = N'IX_OKTMO_UNIQUE')
                DROP INDEX [IX_OKTMO_UNIQUE] ON [dbo].[Okatok] WITH ( ONLINE = OFF )
            ");

            // Filtered on non-null values, so any number of rows may lack an Oktmo while each
            // Oktmo that is present must be unique.
            Database.ExecuteNonQuery(
                @"
                CREATE UNIQUE NONCLUSTERED INDEX [IX_OKTMO_UNIQUE] ON [dbo].[Okatok] 
                (
	                [Oktmo] ASC
                )
                WHERE ([Oktmo] is not null)
                WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
            ");

            // Same cleanup keyed on Code. Here NULL codes are matched explicitly, so all rows
            // without a code collapse to one, which the unfiltered unique index on Code needs
            // because it admits a single NULL. Rows that have an Oktmo sort ahead of those without
            // one, so a row kept by the first pass is preferred; ties fall back to act, lat and
            // lon as before.
            Database.ExecuteNonQuery(
                @"
                declare @Okato char(11)
                declare @okatoCursor cursor
                declare @luckyId uniqueidentifier
                declare @okatokIds table (okatokId uniqueidentifier, act numeric(2,0), lat numeric(19,9), lon numeric(19,9), oktmo char(11))

                -- Выбираем записи с дубликатами по ОКАТО
                set @okatoCursor = CURSOR scroll for
                SELECT code
                FROM dbo.Okatok 
                GROUP BY code  
                HAVING COUNT (*) > 1

                open @okatoCursor
                fetch next from @okatoCursor into @Okato
                while @@FETCH_STATUS = 0
                begin
	                -- Заполняем временную таблицу идентификаторами 
	                -- с дублирующимся кодом 
	                insert into @okatokIds 
	                select OkatokId, act, lat, lon, Oktmo from dbo.Okatok d
	                where d.code = @Okato or (d.code is null and @Okato is null)
	                
	                -- Выбираем id случайной записи, которая останется.
	                -- Ее дубли (по коду) будут удалены
	                set @luckyId = (select top 1 okatokId from @okatokIds order by isnull(oktmo, '') desc, act desc, ISNULL(lat, 0) desc, ISNULL(lon, 0) desc)
	                
	                delete from @okatokIds where okatokId = @luckyId
	                
	                -- Обновляем зависимые таблицы, чтобы подменить
	                -- ссылки на дубликаты, ссылкой на выбранный id
	                update dbo.Fires set OkatokId = @luckyId
	                where OkatokId in (select okatokId from @okatokIds)
	                
	                update dbo.FireHazard set OkatokId = @luckyId
	                where OkatokId in (select okatokId from @okatokIds)
		                
	                -- Удаляем дубликаты
	                delete from dbo.Okatok where OkatokId in (select okatokId from @okatokIds)
	                
                    -- Чистим временную таблицу
	                delete from @okatokIds

	                fetch next from @okatoCursor into @Okato
                end
                close @okatoCursor
            ");

            // Removes the index named IX_Code if it is present; the unique index is then created
            // under a different name.
            Database.ExecuteNonQuery(
                @"
                IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[Okatok]') AND name = N'IX_Code')
                DROP INDEX [IX_Code] ON [dbo].[Okatok] WITH ( ONLINE = OFF )
            ");

            Database.ExecuteNonQuery(
                @"
                CREATE UNIQUE NONCLUSTERED INDEX [IX_Code_UNIQUE] ON [dbo].[Okatok] 
                (
	                [Code] ASC
                )
                WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
            ");
        }

        /// <summary>
        /// Revert is empty: deleted duplicates and the new indexes stay in place.
        /// </summary>
        public void Revert()
        {
        }
    }
}
