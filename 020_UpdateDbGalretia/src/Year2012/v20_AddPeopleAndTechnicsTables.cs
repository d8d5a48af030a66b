/*
 * Moves people and equipment records out of the dbo.People and dbo.Tehnika tables into four new
 * tables in a Yasen schema, and leaves dbo.People and dbo.Tehnika behind as views with the old
 * column names. Apply first builds the schema, tables, keys, indexes and check constraint. It then
 * copies the data, rewrites sp_nakop_ndost, GetPeopleList and GetTehnikaList against the new
 * tables, adds a recalculation trigger, drops the old tables and creates the views; each step
 * relies on the ones before it. Revert rebuilds the old tables from the views, restores the old
 * procedure and functions, and removes the Yasen objects.
 */
using System;
using System.Data;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Migration number 20 in the ELNOVIK sequence; Apply and Revert must stay mirror images, so any
    /// object added in Apply needs a matching removal in Revert.
    /// </summary>
    [Migration(20, Ignore = false)]
    public class v20_AddPeopleAndTechnicsTables : IMigration
    {
        #region Таблицы

        // Yasen.PeopleType
        private readonly SchemaQualifiedObjectName peopleType = new SchemaQualifiedObjectName
            {
                Name = "PeopleType",
                Schema = "Yasen"
            };

        // Yasen.PeopleWork
        private readonly SchemaQualifiedObjectName peopleWork = new SchemaQualifiedObjectName
            {
                Name = "PeopleWork",
                Schema = "Yasen"
            };

        // Yasen.TechnicType
        private readonly SchemaQualifiedObjectName technicType = new SchemaQualifiedObjectName
            {
                Name = "TechnicType",
                Schema = "Yasen"
            };

        // Yasen.TechnicWork
        private readonly SchemaQualifiedObjectName technicWork = new SchemaQualifiedObjectName 
            {
                Name = "TechnicWork",
                Schema = "Yasen"
            };

        // dbo.Tehnika
        private readonly SchemaQualifiedObjectName oldTechnic = new SchemaQualifiedObjectName
        {
            Name = "Tehnika",
            Schema = "dbo"
        };
        // dbo.People
        private readonly SchemaQualifiedObjectName oldPeople = new SchemaQualifiedObjectName
        {
            Name = "People",
            Schema = "dbo"
        };
        #endregion

        #region IMigration members

        /// <summary>
        /// Set by the host before Apply or Revert. When it is null, both methods return without
        /// touching the database, and the helpers that do not check it (createTables,
        /// dropOldTables) rely on that early return.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Fixed display title of the migration; it carries no logic.
        /// </summary>
        public string Name
        {
            get { return "Обновление справочников людей и техники"; }
        }

        public void Apply()
        {
            if (Database == null) return;
            // Raised because the copy queries and the DDL below work over whole tables; it applies
            // to every later command sent through this provider.
            Database.CommandTimeOut = 900;

            // Order matters. Keys, indexes and the check constraint exist before executeQueries
            // copies data, so every copied row must satisfy them or its insert fails. The old
            // tables are dropped only after executeQueries has read them. The views come last
            // because they take the dropped tables' names.
            createSchema();
            createTables();
            createForeignKeys();
            createIndexes();
            createConstraints();

            executeQueries();
            dropOldTables();

            createView();
        }

        public void Revert()
        {
            if (Database == null) return;

            // Points both views at the Yasen tables; the old-layout tables created next are filled
            // by reading through these views, so only rows with a non-empty ExternalId come back.
            var psql = string.Format(@"ALTER view [dbo].[Tehnika] as 
select ExternalId as id, DinamikaId as id_dinamika, 
TechnicType.SrCode as sr_kod, Amount as nKol, Required as nTreb,
Yasen.TechnicWork.DateModify as dEdit
from Yasen.TechnicWork 
inner join Yasen.TechnicType on Yasen.TechnicType.TechnicTypeId = Yasen.TechnicWork.TechnicTypeId
where LEN(ExternalId)>0");
            Database.ExecuteNonQuery(psql);

            psql = string.Format(@"ALTER view [dbo].[People] as 
select ExternalId as id, PeopleType.TipCode as tip_kod, DinamikaId as id_dinamika,
Delivered as nDost, Working as nRab, Required as nTreb, Exported as nVyvez, Yasen.PeopleWork.DateModify as dEdit, DeliveredAir as nDostAvia, ByAviabase as lDostAB
from Yasen.PeopleWork 
inner join Yasen.PeopleType on Yasen.PeopleType.PeopleTypeId = Yasen.PeopleWork.PeopleTypeId
where LEN(ExternalId)>0");
            Database.ExecuteNonQuery(psql);

            // Built as People1 because the name dbo.People is still held by the view; it is
            // renamed once the view is dropped. The columns carry the old names and types that the
            // view exposes, and id is the primary key, so repeated ExternalId values among view
            // rows would fail the copy.
            psql = string.Format(@"CREATE TABLE [dbo].[People1](
	[id] [char](10) NOT NULL,
	[tip_kod] [numeric](3, 0) NOT NULL,
	[id_dinamika] [char](10) NULL,
	[nDost] [numeric](4, 0) NULL,
	[nRab] [numeric](4, 0) NULL,
	[nTreb] [numeric](4, 0) NULL,
	[nVyvez] [numeric](4, 0) NULL,
	[dEdit] [datetime] NULL,
	[nDostAvia] [numeric](4, 0) NULL,
	[lDostAB] [bit] NOT NULL,
 CONSTRAINT [PK_PEOPLE] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]");
            Database.ExecuteNonQuery(psql);
            // Restores the Caption, DumpType and TableType extended properties on the rebuilt
            // table; the same three are set on Tehnika1 below.
            psql = string.Format(@"EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Люди' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'People1'");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'C' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'People1'");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'People1'");
            Database.ExecuteNonQuery(psql);
            // Added WITH NOCHECK and then switched on by the CHECK CONSTRAINT statement that
            // follows, so the key is enforced for the rows copied in later.
            psql = string.Format(@"ALTER TABLE [dbo].[People1]  WITH NOCHECK ADD  CONSTRAINT [FK_PEOPLE_REFERENCE_DINAMIKA] FOREIGN KEY([id_dinamika])
REFERENCES [dbo].[Dinamika] ([id])
ON DELETE CASCADE");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"ALTER TABLE [dbo].[People1] CHECK CONSTRAINT [FK_PEOPLE_REFERENCE_DINAMIKA]");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"ALTER TABLE [dbo].[People1]  WITH NOCHECK ADD  CONSTRAINT [FK_PEOPLE_REFERENCE_TIP] FOREIGN KEY([tip_kod])
REFERENCES [dbo].[Tip] ([tip_kod])");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"ALTER TABLE [dbo].[People1] CHECK CONSTRAINT [FK_PEOPLE_REFERENCE_TIP]");
            Database.ExecuteNonQuery(psql);
            // Same rule as CK_PeopleWork in Apply: delivered total may not be below delivered by
            // air. A NULL in either column passes, as with any SQL CHECK.
            psql = string.Format(@"ALTER TABLE [dbo].[People1]  WITH NOCHECK ADD  CONSTRAINT [CK_People] CHECK  (([nDost]>=[nDostAvia]))");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"ALTER TABLE [dbo].[People1] CHECK CONSTRAINT [CK_People]");
            Database.ExecuteNonQuery(psql);
            // Default 1 for lDostAB matches the default that ByAviabase gets in createTables.
            psql = string.Format(@"ALTER TABLE [dbo].[People1] ADD  CONSTRAINT [DF_People_lDostAB]  DEFAULT ((1)) FOR [lDostAB]");
            Database.ExecuteNonQuery(psql);

            // Equipment rows that Apply merged per dinamika and type come back as that single
            // merged row, under the id of the row it kept.
            psql = string.Format(@"CREATE TABLE [dbo].[Tehnika1](
	[id] [char](10) NOT NULL,
	[id_dinamika] [char](10) NULL,
	[sr_kod] [numeric](3, 0) NOT NULL,
	[nKol] [numeric](3, 0) NULL,
	[nTreb] [numeric](3, 0) NULL,
	[dEdit] [datetime] NULL,
 CONSTRAINT [PK_TEHNIKA] PRIMARY KEY CLUSTERED 
(
	[id] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Техника' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Tehnika1'");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'C' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Tehnika1'");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Tehnika1'");
            Database.ExecuteNonQuery(psql);
            // Unlike the People1 keys, these are added WITH CHECK; the table is still empty, so
            // nothing is validated yet.
            psql = string.Format(@"ALTER TABLE [dbo].[Tehnika1]  WITH CHECK ADD  CONSTRAINT [FK_TEHNIKA_REFERENCE_DINAMIKA] FOREIGN KEY([id_dinamika])
REFERENCES [dbo].[Dinamika] ([id])
ON DELETE CASCADE");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"ALTER TABLE [dbo].[Tehnika1] CHECK CONSTRAINT [FK_TEHNIKA_REFERENCE_DINAMIKA]");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"ALTER TABLE [dbo].[Tehnika1]  WITH CHECK ADD  CONSTRAINT [FK_TEHNIKA_REFERENCE_SR] FOREIGN KEY([sr_kod])
REFERENCES [dbo].[Sr] ([sr_kod])");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"ALTER TABLE [dbo].[Tehnika1] CHECK CONSTRAINT [FK_TEHNIKA_REFERENCE_SR]");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"ALTER TABLE [dbo].[Tehnika1] ADD  CONSTRAINT [DF_Tehnika_nKol]  DEFAULT ((0)) FOR [nKol]");
            Database.ExecuteNonQuery(psql);

            // Reads through the views, which still point at the Yasen tables, so this copy has to
            // run before the views are dropped.
            psql = string.Format(@"insert into dbo.People1 (id, tip_kod, id_dinamika, nDost, nRab, nTreb, nVyvez, nDostAvia, lDostAB, dEdit)
select dbo.People.id, dbo.People.tip_kod, dbo.People.id_dinamika, dbo.People.nDost, dbo.People.nRab, dbo.People.nTreb, dbo.People.nVyvez, dbo.People.nDostAvia, dbo.People.lDostAB, dbo.People.dEdit  from dbo.People");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"insert into dbo.Tehnika1 (id, id_dinamika, sr_kod, nKol, nTreb, dEdit)
select dbo.Tehnika.id, dbo.Tehnika.id_dinamika, dbo.Tehnika.sr_kod, dbo.Tehnika.nKol, dbo.Tehnika.nTreb, dbo.Tehnika.dEdit from dbo.Tehnika");
            Database.ExecuteNonQuery(psql);
            // The views go before the renames because a view and a table cannot share a name in
            // the same schema.
            Database.ExecuteNonQuery(@"DROP VIEW [dbo].[People]");
            Database.ExecuteNonQuery(@"DROP VIEW [dbo].[Tehnika]");
            // sp_rename keeps the constraint names, so the primary keys stay PK_PEOPLE and
            // PK_TEHNIKA.
            psql = string.Format(@"sp_rename 'People1', People");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"sp_rename 'Tehnika1', Tehnika");
            Database.ExecuteNonQuery(psql);

            // Puts back the procedure body that works on the old People columns (ndost, nVyvez,
            // nRab) and groups by tip_kod instead of PeopleTypeId.
            psql = string.Format(@"ALTER PROCEDURE [dbo].[sp_nakop_ndost] 
	@@fires_id [char](10)
AS
BEGIN
	-- SET NOCOUNT ON added to prevent extra result sets from
	-- interfering with SELECT statements.
	SET NOCOUNT ON;
	UPDATE People 
	 SET nRab =tbl2.s
		From People inner join 
		(select (sum(tbl1.ndost)-sum(case when tbl1.tdatetime=d.tdatetime then 0 else tbl1.nVyvez end)) as s,f.id as idf,p.tip_kod as tip_kod,d.id as idd,
		d.tdatetime as a from People as p 
		inner join Dinamika as d on p.id_dinamika=d.id inner join fires as f on f.id=d.id_fires
		inner join (select people.id as idp,isnull(people.nDost,0) as nDost,people.tip_kod,isnull(people.nVyvez,0) as nVyvez,dinamika.id as idd,
		dinamika.tdatetime,	fires.id as idf from people inner join dinamika on 
		people.id_dinamika=dinamika.id inner join fires on fires.id=dinamika.id_fires ) as tbl1
		 on tbl1.idf=f.id where tbl1.tdatetime<=d.tdatetime and tbl1.tip_kod=p.tip_kod
		group by f.id,d.id,p.tip_kod ,d.tdatetime) as tbl2 on People.id_dinamika=tbl2.idd and 
		People.tip_kod=tbl2.tip_kod
	WHERE tbl2.idf=@@fires_id
END
GO
");
            Database.ExecuteNonQuery(psql);
            // Removes the description row that createConstraints added. The constraint itself
            // disappears with the PeopleWork table.
            Database.ExecuteNonQuery("DELETE FROM dbo._Constraints where name='CK_PeopleWork'");
            // Restores the function body that reads Tip and the rebuilt People table;
            // GetTehnikaList below does the same with Sr and Tehnika.
            psql = string.Format(@"ALTER FUNCTION [dbo].[GetPeopleList]
(
	@DinamikaID char(10)
)
RETURNS varchar(300)
AS
BEGIN
DECLARE @nRab int, @tip_sokr varchar(50), @ret varchar(300)
Declare TIPS cursor for
	select Tip.tip_sokr, People.nRab from Tip left join People on Tip.tip_kod = People.tip_kod left join Dinamika on Dinamika.id = People.id_dinamika where Dinamika.id = @DinamikaID
set @ret = ''
OPEN TIPS
FETCH NEXT FROM TIPS into @tip_sokr, @nRab;
WHILE @@FETCH_STATUS = 0
BEGIN
set @ret = @ret + '( ' + Replace(@tip_sokr,' ','') + ' - ' + cast(ISNULL(@nRab,0) as varchar(10)) +' )';
FETCH NEXT FROM TIPS into @tip_sokr, @nRab
END
CLOSE TIPS
DEALLOCATE TIPS
Return @ret;
END
GO
");
            Database.ExecuteNonQuery(psql);
            psql = string.Format(@"ALTER FUNCTION [dbo].[GetTehnikaList]
(
	@DinamikaID char(10)
)
RETURNS varchar(300)
AS
BEGIN
DECLARE @nRab int, @tip_sokr varchar(50), @ret varchar(300)
Declare TIPS cursor for
	select Sr.sr_sokr as tip_sokr, Tehnika.nKol as nRab from Sr left join Tehnika on Sr.sr_kod = Tehnika.sr_kod left join Dinamika on Dinamika.id = Tehnika.id_dinamika where Dinamika.id = @DinamikaID
set @ret = ''
OPEN TIPS
FETCH NEXT FROM TIPS into @tip_sokr, @nRab;
WHILE @@FETCH_STATUS = 0
BEGIN
set @ret = @ret + '( ' + Replace(@tip_sokr,' ','') + ' - ' + cast(ISNULL(@nRab,0) as varchar(10)) +' )';
FETCH NEXT FROM TIPS into @tip_sokr, @nRab
END
CLOSE TIPS
DEALLOCATE TIPS
Return @ret;
END


GO");
            Database.ExecuteNonQuery(psql);
            // Work tables go first because they hold foreign keys to the type tables, and
            // TechnicWork also refers to PeopleType. Dropping PeopleWork also drops the nDostP
            // trigger defined on it.
            Database.RemoveTable(technicWork);
            Database.RemoveTable(peopleWork);
            Database.RemoveTable(technicType);
            Database.RemoveTable(peopleType);
            // DROP SCHEMA succeeds only once every object in Yasen is gone, so it has to follow
            // the table removals.
            Database.ExecuteNonQuery("DROP SCHEMA [Yasen]");
        }

        #endregion

        /// <summary>
        /// Runs only after executeQueries has copied these rows; removing the tables frees the
        /// names People and Tehnika for createView.
        /// </summary>
        private void dropOldTables()
        {
            Database.RemoveTable(oldPeople);
            Database.RemoveTable(oldTechnic);
        }

        /// <summary>
        /// Must run before createTables, since every new table is created in Yasen.
        /// </summary>
        private void createSchema()
        {
            if (Database != null)
            {
                Database.ExecuteNonQuery("CREATE SCHEMA [Yasen] AUTHORIZATION [dbo]");
            }
        }

        /// <summary>
        /// numeric3 is Int16 despite its name. numeric_3_0 gives numeric(3,0) for TipCode and
        /// SrCode, the same type that tip_kod and sr_kod have in Revert's tables, which
        /// createForeignKeys links them to.
        /// </summary>
        private void createTables()
        {
            var guidType = new ColumnType(DbType.Guid);
            var stringType = new ColumnType(DbType.String, 500);
            var charType10 = new ColumnType(DbType.AnsiStringFixedLength, 10);
            var charType32 = new ColumnType(DbType.AnsiStringFixedLength, 32);
            var charType5 = new ColumnType(DbType.AnsiStringFixedLength, 5);
            var numeric3 = new ColumnType(DbType.Int16);
            var numeric_3_0 = new ColumnType(DbType.VarNumeric, 3, 0);
            var datetimeType = new ColumnType(DbType.DateTime);
            var booleanType = new ColumnType(DbType.Boolean);

            // The Year default is the calendar year of the machine at the moment the migration
            // runs, fixed into the column. The copy queries do not set Year or TerId, so copied
            // rows get that year and a NULL TerId.
            Database.AddTable(peopleType,
                              new Column("PeopleTypeId", guidType, ColumnProperty.PrimaryKey),
                              new Column("TipCode", numeric_3_0, ColumnProperty.Null),
                              new Column("Name", stringType, ColumnProperty.NotNull),
                              new Column("ShortName", charType32, ColumnProperty.NotNull),
                              new Column("Year", numeric3, ColumnProperty.NotNull, DateTime.Now.Year),
                              new Column("TerId", charType5, ColumnProperty.Null),
                              new Column("IsActive", booleanType, ColumnProperty.NotNull));

            // Columns map one to one onto the old dbo.People columns: id to ExternalId, nDost to
            // Delivered, nRab to Working, nTreb to Required, nVyvez to Exported, nDostAvia to
            // DeliveredAir, lDostAB to ByAviabase and dEdit to DateModify. The copy queries and
            // the dbo.People view use this same mapping; tip_kod becomes a PeopleTypeId lookup.
            Database.AddTable(peopleWork,
                              new Column("PeopleWorkId", guidType, ColumnProperty.PrimaryKey),
                              new Column("ExternalId", charType10, ColumnProperty.Null), // id из Пантеры
                              new Column("DinamikaId", charType10, ColumnProperty.Null),
                              new Column("Delivered", numeric3, ColumnProperty.Null), // Доставлено, всего
                              new Column("Working", numeric3), // Нахождение в районе
                              new Column("Required", numeric3), // Требуется
                              new Column("Exported", numeric3), // Вывезено
                              new Column("DeliveredAir", numeric3), // Доставлено, авиацией
                              new Column("ByAviabase", booleanType, ColumnProperty.NotNull, 1), // Просуммировать с авиабазой
                              new Column("DateModify", datetimeType),
                              new Column("PeopleTypeId", guidType, ColumnProperty.NotNull));

            Database.AddTable(technicType,
                              new Column("TechnicTypeId", guidType, ColumnProperty.PrimaryKey),
                              new Column("SrCode", numeric_3_0, ColumnProperty.Null),
                              new Column("Name", stringType, ColumnProperty.NotNull),
                              new Column("ShortName", charType32, ColumnProperty.NotNull),
                              new Column("Year", numeric3, ColumnProperty.NotNull, DateTime.Now.Year),
                              new Column("TerId", charType5, ColumnProperty.Null),
                              new Column("IsActive", booleanType, ColumnProperty.NotNull));

            // PeopleTypeId is nullable here and is not filled by the copy. Amount defaults to 0,
            // in line with the nKol default of the old table.
            Database.AddTable(technicWork,
                              new Column("TechnicWorkId", guidType, ColumnProperty.PrimaryKey),
                              new Column("ExternalId", charType10, ColumnProperty.Null), // id из Пантеры
                              new Column("DinamikaId", charType10, ColumnProperty.Null),
                              new Column("PeopleTypeId", guidType, ColumnProperty.Null),
                              new Column("TechnicTypeId", guidType, ColumnProperty.NotNull),
                              new Column("Amount", numeric3, ColumnProperty.Null, 0),
                              new Column("Required", numeric3, ColumnProperty.Null),
                              new Column("DateModify", datetimeType, ColumnProperty.Null));
        }

        /// <summary>
        /// Type tables are filled before the work tables because the work inserts look up type ids
        /// by TipCode or SrCode.
        /// </summary>
        private void executeQueries()
        {
            if (Database != null)
            {
                // Active Tip rows are copied, and inactive ones only when dbo.People still uses them;
                // those get IsActive 0.
                var psql = string.Format(@"insert into Yasen.PeopleType (PeopleTypeId, TipCode, Name, ShortName, IsActive) select NEWID(), dbo.Tip.tip_kod, dbo.Tip.tip_name, dbo.Tip.tip_sokr,  (case when dbo.Tip.act =1 then 1 else 0 end) from dbo.Tip where Tip.act=1 or Tip.tip_kod in (select tip_kod from dbo.People)");
                Database.ExecuteNonQuery(psql);
                // Every tip_kod used by dbo.People has a PeopleType, so PeopleTypeId is not NULL.
                // top(1) picks a single type when several share a TipCode.
                psql = string.Format(@"insert into Yasen.PeopleWork (PeopleWorkId, ExternalId, DinamikaId, Delivered, Working, Required, Exported, DeliveredAir, ByAviabase, DateModify, PeopleTypeId)
select NEWID(),dbo.People.id, dbo.People.id_dinamika, dbo.People.nDost, dbo.People.nRab, dbo.People.nTreb, dbo.People.nVyvez, dbo.People.nDostAvia, dbo.People.lDostAB, dbo.People.dEdit, 
(select top(1) Yasen.PeopleType.PeopleTypeId from Yasen.PeopleType where Yasen.PeopleType.TipCode =  dbo.People.tip_kod)  from dbo.People"); 
                // Working is copied as-is from nRab; the trigger that recalculates it is created
                // only further down, so this bulk insert does not run sp_nakop_ndost.
                Database.ExecuteNonQuery(psql);
                // Only active Sr rows are copied.
                psql = string.Format(@"insert into Yasen.TechnicType (TechnicTypeId, SrCode, Name, ShortName, IsActive) select NEWID(), dbo.Sr.sr_kod, dbo.Sr.sr_name, dbo.Sr.sr_sokr, (case when dbo.Sr.act =1 then 1 else 0 end) from dbo.Sr where Sr.act=1");
                Database.ExecuteNonQuery(psql);
                // Folds all dbo.Tehnika rows sharing id_dinamika and sr_kod into one row, summing
                // nKol and nTreb and keeping the id and dEdit of the first id in sort order.
                // Example: rows 'A' (nKol 2) and 'B' (nKol 3) for the same dinamika and code give
                // one row with ExternalId 'A' and Amount 5. Rows with a NULL dinamika or code, or
                // whose code has no TechnicType row, are left out.
                psql = string.Format(@"insert into [Yasen].TechnicWork (TechnicWorkId, ExternalId, DinamikaId, Amount, Required, DateModify, TechnicTypeId)
select NEWID(), T.id, TM.id_dinamika, sum(TM.nKol) as nKol,sum(TM.nTreb)as nTreb, T.dEdit, TechnicTypeId
from dbo.Tehnika TM
inner join
(select id, dedit, id_dinamika, sr_kod
from dbo.Tehnika) as T
on T.id_dinamika=TM.id_dinamika
and T.sr_kod = TM.sr_kod  
and T.id = (select top 1 id from Tehnika TH where TH.id_dinamika = TM.id_dinamika and TH.sr_kod = TM.sr_kod order by TH.id)
inner join Yasen.TechnicType on Yasen.TechnicType.SrCode =  TM.sr_kod
where TM.id_dinamika  is not null and TM.sr_kod is not null
group by TM.id_dinamika, TM.sr_kod, T.dedit, T.id, TechnicTypeId");
                Database.ExecuteNonQuery(psql);
                // For one fire, sets Working on each PeopleWork row to the sum of Delivered over
                // rows of the same fire and type at or before that row's dinamika time, minus
                // Exported of the strictly earlier ones; NULLs count as 0. Example: a t1 row
                // (Delivered 10, Exported 2) and a later t2 row (Delivered 5, Exported 1) give 10
                // and 15 − 2 = 13. Each row is counted once only when a dinamika holds one row per
                // type.
                psql = string.Format(@"ALTER PROCEDURE [dbo].[sp_nakop_ndost] 
	@@fires_id [char](10)
AS
BEGIN
SET NOCOUNT ON;
 UPDATE Yasen.PeopleWork 
	 SET Working =tbl2.s
		From Yasen.PeopleWork 
		inner join 
		(select (sum(tbl1.ndost)-sum(case when tbl1.tdatetime=d.tdatetime then 0 else tbl1.nVyvez end)) as s,
			f.id as idf,p.PeopleTypeId,d.id as idd,
			d.tdatetime as a 
				from Yasen.PeopleWork as p 
				inner join Dinamika as d on p.DinamikaId=d.id 
				inner join fires as f on f.id=d.id_fires
				inner join 
					(select Yasen.PeopleWork.PeopleWorkId as idp, isnull(Yasen.PeopleWork.Delivered,0) as nDost,Yasen.PeopleWork.PeopleTypeId,
					isnull(Yasen.PeopleWork.Exported,0) as nVyvez, dinamika.id as idd,
					dinamika.tdatetime,	fires.id as idf 
						from Yasen.PeopleWork 
							inner join dinamika on Yasen.PeopleWork.DinamikaId=dinamika.id 
							inner join fires on fires.id=dinamika.id_fires) as tbl1 
			on tbl1.idf=f.id 
		where tbl1.tdatetime<=d.tdatetime and tbl1.PeopleTypeId=p.PeopleTypeId
		group by f.id,d.id,p.PeopleTypeId ,d.tdatetime) as tbl2 
		on Yasen.PeopleWork.DinamikaId=tbl2.idd and Yasen.PeopleWork.PeopleTypeId=tbl2.PeopleTypeId
	WHERE tbl2.idf=@@fires_id
	END
GO");
                Database.ExecuteNonQuery(psql);
                // Returns one '( ShortName - Working )' piece per type that has a PeopleWork row
                // for the given dinamika, with spaces stripped and NULL shown as 0. For example,
                // 'Crew A' with Working NULL adds '( CrewA - 0 )'. The WHERE on Dinamika.id keeps
                // only matched rows, and assigning to the varchar(300) @ret cuts anything longer.
                psql = string.Format(@"ALTER FUNCTION [dbo].[GetPeopleList]
(
	@DinamikaID char(10)
)
RETURNS varchar(300)
AS
BEGIN
DECLARE @Working int, @ShortName varchar(50), @ret varchar(300)
Declare TIPS cursor for
	select Yasen.PeopleType.ShortName, Yasen.PeopleWork.Working 
		from Yasen.PeopleType 
			left join Yasen.PeopleWork on Yasen.PeopleType.PeopleTypeId = Yasen.PeopleWork.PeopleTypeId 
			left join Dinamika on Dinamika.id = Yasen.PeopleWork.DinamikaId where Dinamika.id = @DinamikaID
set @ret = ''
OPEN TIPS
FETCH NEXT FROM TIPS into @ShortName, @Working;
WHILE @@FETCH_STATUS = 0
BEGIN
set @ret = @ret + '( ' + Replace(@ShortName,' ','') + ' - ' + cast(ISNULL(@Working,0) as varchar(10)) +' )';
FETCH NEXT FROM TIPS into @ShortName, @Working
END
CLOSE TIPS
DEALLOCATE TIPS
Return @ret;
END
GO");
                Database.ExecuteNonQuery(psql);
                // Same construction as GetPeopleList, over TechnicType and TechnicWork, with
                // Amount as the count.
                psql = string.Format(@"ALTER FUNCTION [dbo].[GetTehnikaList]
(
	@DinamikaID char(10)
)
RETURNS varchar(300)
AS
BEGIN
DECLARE @Amount int, @ShortName varchar(50), @ret varchar(300)
Declare TIPS cursor for
	select Yasen.TechnicType.ShortName, Yasen.TechnicWork.Amount 
		from Yasen.TechnicType 
			left join Yasen.TechnicWork on Yasen.TechnicType.TechnicTypeId = Yasen.TechnicWork.TechnicTypeId 
			left join Dinamika on Dinamika.id = Yasen.TechnicWork.DinamikaId where Dinamika.id = @DinamikaID
set @ret = ''
OPEN TIPS
FETCH NEXT FROM TIPS into @ShortName, @Amount;
WHILE @@FETCH_STATUS = 0
BEGIN
set @ret = @ret + '( ' + Replace(@ShortName,' ','') + ' - ' + cast(ISNULL(@Amount,0) as varchar(10)) +' )';
FETCH NEXT FROM TIPS into @ShortName, @Amount
END
CLOSE TIPS
DEALLOCATE TIPS
Return @ret;
END
GO
");
                Database.ExecuteNonQuery(psql);
                // Drops any earlier nDostP first so the script can create it again. After any
                // insert, update or delete on PeopleWork, it collects the distinct fire ids of the
                // dinamika rows that the old and new rows refer to, then runs sp_nakop_ndost once
                // per fire. The loop counter runs from 1 up to @@cursor_rows; the first row is
                // read with FETCH ABSOLUTE 1 and the rest with FETCH NEXT.
                psql = string.Format(@"IF OBJECT_ID ('Yasen.nDostP', 'TR') IS NOT NULL
	DROP TRIGGER Yasen.nDostP;
GO

CREATE TRIGGER [Yasen].[nDostP] 
	ON  Yasen.PeopleWork
	AFTER INSERT,DELETE,UPDATE
AS 
BEGIN	
	SET NOCOUNT ON;
	if exists(SELECT * FROM deleted union SELECT * FROM inserted )
	begin
		declare curs1 cursor
			local scroll keyset	
			for SELECT distinct dinamika.id_fires FROM deleted inner join dbo.dinamika on 
				deleted.DinamikaId=dbo.dinamika.id union SELECT distinct dinamika.id_fires FROM 
				inserted inner join dbo.dinamika on inserted.DinamikaId=dbo.dinamika.id			
		open curs1
		declare @@Count1 int, @@fires_id [char](10)
		set @@Count1=1
		While @@Count1<=@@cursor_rows
		begin
			if @@Count1=1
				Fetch absolute 1 from curs1 into @@fires_id
			else	
				fetch curs1 into @@fires_id
			Exec sp_nakop_ndost @@fires_id
			set @@Count1=@@count1 + 1
		end
		close curs1
		deallocate curs1								
	end
END");
                Database.ExecuteNonQuery(psql);
            }
        }

        /// <summary>
        /// Recreates dbo.People and dbo.Tehnika as views with the old column names over the Yasen
        /// tables. Only rows whose ExternalId is non-empty appear: LEN ignores trailing spaces, and
        /// LEN of NULL is NULL, so a NULL or all-blank ExternalId hides the row. The names are free
        /// only after dropOldTables.
        /// </summary>
        private void createView()
        {
            if (Database!=null)
            {
                var psql = string.Format(@"create view [dbo].[People] as 
select ExternalId as id, PeopleType.TipCode as tip_kod, DinamikaId as id_dinamika,
Delivered as nDost, Working as nRab, Required as nTreb, Exported as nVyvez, Yasen.PeopleWork.DateModify as dEdit, DeliveredAir as nDostAvia, ByAviabase as lDostAB
from Yasen.PeopleWork 
inner join Yasen.PeopleType on Yasen.PeopleType.PeopleTypeId = Yasen.PeopleWork.PeopleTypeId
where LEN(ExternalId)>0");
                Database.ExecuteNonQuery(psql);
                psql = string.Format(@"create view [dbo].[Tehnika] as 
select ExternalId as id, DinamikaId as id_dinamika, 
TechnicType.SrCode as sr_kod, Amount as nKol, Required as nTreb,
Yasen.TechnicWork.DateModify as dEdit
from Yasen.TechnicWork 
inner join Yasen.TechnicType on Yasen.TechnicType.TechnicTypeId = Yasen.TechnicWork.TechnicTypeId
where LEN(ExternalId)>0");
                Database.ExecuteNonQuery(psql);
            }
        }

        /// <summary>
        /// Added before executeQueries copies rows, so every copied TipCode, SrCode and DinamikaId
        /// must exist in Tip, Sr and Dinamika, or that insert fails. TerId stays NULL in copied
        /// rows, so the Ter keys do not restrict the copy. Only the Dinamika links use Cascade, in
        /// line with the ON DELETE CASCADE on the old tables' Dinamika keys in Revert.
        /// </summary>
        private void createForeignKeys()
        {
            if (Database != null)
            {
                var ter = new SchemaQualifiedObjectName
                          {
                              Name = "Ter",
                              Schema = "dbo"
                          };
                var dinamika = new SchemaQualifiedObjectName
                              {
                                  Name = "Dinamika",
                                  Schema = "dbo"
                              };
                var tip = new SchemaQualifiedObjectName
                              {
                                  Name = "Tip",
                                  Schema = "dbo"
                              };
                var sr = new SchemaQualifiedObjectName
                              {
                                  Name = "Sr",
                                  Schema = "dbo"
                              };

                // Yasen.PeopleType
                Database.AddForeignKey("FK_PeopleType_Ter",
                            peopleType, "TerId", ter, "ter", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
                Database.AddForeignKey("FK_PeopleType_Tip",
                            peopleType, "TipCode", tip, "tip_kod", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
                
                // Yasen.PeopleWork
                Database.AddForeignKey("FK_PeopleWork_Dinamika",
                            peopleWork, "DinamikaId", dinamika, "id", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.NoAction);
                Database.AddForeignKey("FK_PeopleWork_PeopleType",
                            peopleWork, "PeopleTypeId", peopleType, "PeopleTypeId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
                
                // Yasen.TechnicType
                Database.AddForeignKey("FK_TechnicType_Sr",
                            technicType, "SrCode", sr, "sr_kod", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
                Database.AddForeignKey("FK_TechnicType_Ter",
                            technicType, "TerId", ter, "ter", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
                
                // Yasen.TechnicWork
                Database.AddForeignKey("FK_TechnicWork_Dinamika",
                            technicWork, "DinamikaId", dinamika, "id", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.NoAction);
                Database.AddForeignKey("FK_TechnicWork_PeopleType",
                            technicWork, "PeopleTypeId", peopleType, "PeopleTypeId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
                Database.AddForeignKey("FK_TechnicWork_TechnicType",
                            technicWork, "TechnicTypeId", technicType, "TechnicTypeId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            }
        }

        /// <summary>
        /// Built on the still-empty tables before executeQueries fills them. Both work-table
        /// indexes lead with DinamikaId, the column that the views, list functions and
        /// sp_nakop_ndost join on.
        /// </summary>
        private void createIndexes()
        {
            if (Database != null)
            {
                // Yasen.PeopleType
                Database.AddIndex("IX_PeopleType_TipCode_Name_TerId", true, peopleType, new[] { "TipCode", "Name", "TerId" });
                
                // Yasen.PeopleWork
                Database.AddIndex("IX_PeopleWork_DinamikaId_PeopleTypeId", true, peopleWork, new[] { "DinamikaId", "PeopleTypeId" });

                // Yasen.TechnicType
                Database.AddIndex("IX_TechnicType_SrCode_Name_TerId", true, technicType, new[] { "SrCode", "Name", "TerId" });

                // Yasen.TechnicWork
                Database.AddIndex("IX_TechnicWork_DinamikaId_TechnicTypeId_PeopleTypeId", true, technicWork, new[] { "DinamikaId", "TechnicTypeId", "PeopleTypeId" });
            }
        }

        /// <summary>
        /// The check refuses, for example, Delivered 3 with DeliveredAir 5, including rows arriving
        /// in the copy from dbo.People; NULL in either column passes. The row in dbo._Constraints
        /// pairs the constraint name with a readable description, and Revert deletes it again.
        /// </summary>
        private void createConstraints()
        {
            if (Database != null)
            {
                Database.AddCheckConstraint("CK_PeopleWork", peopleWork, "([Delivered]>=[DeliveredAir])");
                Database.ExecuteNonQuery("INSERT INTO dbo._Constraints (name,value) VALUES ('CK_PeopleWork', 'Доставлено всего >= Доставлено авиацией')");
            }
        }
    }
}
