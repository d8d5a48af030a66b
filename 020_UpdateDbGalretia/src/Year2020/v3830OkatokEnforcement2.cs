/*
 * Removes duplicate Okatok rows and then adds unique indexes to keep new duplicates out. Apply
 * runs in a fixed order: merge rows that share an Oktmo, rebuild the filtered unique index on
 * Oktmo, merge rows that share a code, then create a unique index on Code. For each duplicated key
 * one row is kept, references in Fires and FireHazard are repointed to it, and the other rows are
 * deleted. Each merge must finish before its index is created, because a unique index cannot be
 * built over duplicate keys.
 */
using System.Linq;

using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2020
{
    ///<summary>
    /// @version  2.9.4.0_Yasen.20_10 - 14.09.2020
    /// Костыль. Так как данные ОКТМО приходят через интеграцию и мы ничего с этим не можем поделать заранее для этих проектов.
    /// </summary>
    [Migration(3830)]
    public class v3830OkatokEnforcement2
    {
        #region Implementation of IMigration
        public string Name
        {
            get { return "Удаление дубликатов по ОКТМО в населенных пунктах (повторно)"; }
        }

        /// <summary>
        /// Provider that runs every batch in Apply; it must be assigned before Apply is called.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            // Walks each Oktmo value that occurs more than once. Within a group the kept row has
            // the highest act, then the highest lat, then the highest lon, with NULL counted as 0.
            // For example, of (act 1, lat NULL) and (act 1, lat 55.2) the second row is kept. NULL
            // Oktmo values form one group in GROUP BY, but the equality filter matches none of
            // those rows, so that pass changes nothing. The table variable is emptied after each
            // group so its ids do not carry into the next one.
            Database.ExecuteNonQuery(@"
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

            // Drops the existing index first so the CREATE that follows does not fail on a name
            // that is already taken.
            Database.ExecuteNonQuery(@"
                IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[Okatok]') AND name = N'IX_OKTMO_UNIQUE')
                DROP INDEX [IX_OKTMO_UNIQUE] ON [dbo].[Okatok] WITH ( ONLINE = OFF )
            ");

            // The filter on non-null Oktmo lets any number of rows lack an Oktmo, while every
            // non-null value must be unique.
            Database.ExecuteNonQuery(@"
                CREATE UNIQUE NONCLUSTERED INDEX [IX_OKTMO_UNIQUE] ON [dbo].[Okatok] 
                (
	                [Oktmo] ASC
                )
                WHERE ([Oktmo] is not null)
                WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
            ");

            // Same merge, keyed by code. Sorting isnull(oktmo, '') descending puts rows that have
            // a non-empty Oktmo ahead of rows without one; only after that do act, lat and lon
            // decide. For example, a row with an Oktmo and act 0 beats a row without an Oktmo and
            // act 1.
            Database.ExecuteNonQuery(@"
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
	                where d.code = @Okato
	                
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

            // Removes an index named IX_Code, if one exists, before IX_Code_UNIQUE is created on
            // the same column.
            Database.ExecuteNonQuery(@"
                IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[Okatok]') AND name = N'IX_Code')
                DROP INDEX [IX_Code] ON [dbo].[Okatok] WITH ( ONLINE = OFF )
            ");

            // Unlike the Oktmo index, this one has no filter, so it covers every row, including
            // rows whose Code is NULL.
            Database.ExecuteNonQuery(@"
                CREATE UNIQUE NONCLUSTERED INDEX [IX_Code_UNIQUE] ON [dbo].[Okatok] 
                (
	                [Code] ASC
                )
                WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
            ");
        }
        /// <summary>
        /// The body is empty, so rolling back leaves the deleted rows deleted and the indexes in
        /// place.
        /// </summary>
        public void Revert()
        {
            
        }
        #endregion
    }
}
