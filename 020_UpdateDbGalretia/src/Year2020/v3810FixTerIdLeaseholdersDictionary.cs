/*
 * Links every Yasen.Leaseholder row to a dbo.Ter row through a TerId column. Apply adds the column
 * if it is missing, fills it in two passes, and deletes rows that still have no value. It then
 * replaces the Name/Year index with one led by TerId and adds a foreign key to Ter. The steps run
 * in this order so that the foreign key and the new index are built over rows that all have a
 * TerId.
 */
using System;
using System.Data.SqlClient;
using System.Xml.Serialization;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;

namespace UpdateDb.Galretia.Year2020
{
    /// <summary>
    /// Восстанавливает всязь таблиц Leaseholder и Ter
    /// </summary>
    [Migration(3810L)]
    public class v3810FixTerIdLeaseholdersDictionary : IMigration
    {
        public string Name
        {
            get
            {
                return "Восстанавливает всязь таблиц Leaseholder и Ter";
            }
        }

        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Column name shared by the existence check, AddColumn and ChangeColumn.
        /// </summary>
        private const string terId = "TerId";
        /// <summary>
        /// Target table, Yasen.Leaseholder, addressed through the framework's schema-qualified
        /// name.
        /// </summary>
        readonly SchemaQualifiedObjectName leaseholder = new SchemaQualifiedObjectName {Schema = "Yasen", Name = "Leaseholder"};

        public void Apply()
        {
            // Adds TerId as nullable first, since existing rows have no value to put in it yet.
            if (!Database.ColumnExists(leaseholder, terId))
            {
                Database.AddColumn(leaseholder, new Column(terId, ColumnType.Guid(), ColumnProperty.Null));
            }

            // First pass: a leaseholder linked in LeaseholderLeshoz takes the TerId of the Leshoz
            // of one of its links; TOP 1 without ORDER BY leaves the choice to the server when
            // there are several links. Rows that already hold a TerId are untouched.
            Database.ExecuteNonQuery(@"
                    UPDATE [Yasen].[Leaseholder]
                       SET [TerId] = (
   	                    SELECT TOP 1 TerId 
   	                    FROM [dbo].[Leshoz] AS lz 
   	                    WHERE lz.LeshozId = (
   		                    SELECT TOP 1 LeshozId 
   		                    FROM [Yasen].[LeaseholderLeshoz] AS ll
   		                    WHERE ll.LeaseholderId = [Yasen].[Leaseholder].LeaseholderId
   	                    )
                       )
                     WHERE LeaseholderId IN (SELECT LeaseholderId FROM [Yasen].[LeaseholderLeshoz]) AND TerId IS NULL
                    ");


            // Second pass for rows still empty: finds the ter code that occurs on the most Fires
            // rows (reached through their Leshoz) and takes the Ter row with that code and the
            // leaseholder's own Year. If that year has no such Ter row, TerId stays NULL.
            Database.ExecuteNonQuery(@"
                    UPDATE [Yasen].[Leaseholder]
                       SET [TerId] = (
   	                    SELECT TOP 1 TerId 
   	                    FROM [dbo].[Ter] AS tt 
   	                    WHERE tt.ter = (
   		                    SELECT xx.ter FROM (SELECT TOP 1 tt.ter, COUNT(*) AS Count
		                      FROM [dbo].[Fires] AS ff
		                      LEFT JOIN [dbo].[Leshoz] AS lz ON ff.LeshozId = lz.LeshozId
		                      LEFT JOIN [dbo].Ter AS tt ON tt.TerId = lz.TerId
		                      GROUP BY tt.ter
		                    ORDER BY COUNT DESC) AS xx
   	                    ) AND [Yasen].[Leaseholder].Year = tt.Year
                       )
                     WHERE TerId IS NULL
                    ");

            // Rows that neither pass could place are removed rather than kept without a territory.
            Database.ExecuteNonQuery(@"
                    DELETE FROM [Yasen].[Leaseholder]
                        WHERE TerId IS NULL
                    ");

            //delete index
            Database.ExecuteNonQuery(@"
                    IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[Yasen].[Leaseholder]') AND name = N'IX_Leaseholder_Name_Year')
                        DROP INDEX [IX_Leaseholder_Name_Year] ON [Yasen].[Leaseholder] WITH ( ONLINE = OFF )
                    ");

            // изменение типа колонки
            Database.ChangeColumn(leaseholder, terId, ColumnType.Guid(), true);

            // foreign key on column [TerId]
            Database.ExecuteNonQuery(@"
                    IF NOT EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_TerId_Ter_TerId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))
	                    ALTER TABLE [Yasen].[Leaseholder]  WITH CHECK ADD  CONSTRAINT [FK_Leaseholder_TerId_Ter_TerId] FOREIGN KEY([TerId])
                        REFERENCES [dbo].[Ter] ([TerId])
                        ON UPDATE CASCADE
                    ");

            // создание индекса Leaseholder_TerId_Name_Year
            Database.ExecuteNonQuery(@"
                    IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[Yasen].[Leaseholder]') AND name = N'IX_Leaseholder_TerId_Name_Year')
	                    CREATE NONCLUSTERED INDEX [IX_Leaseholder_TerId_Name_Year] ON [Yasen].[Leaseholder] 
	                    (
		                    [TerId] ASC,
		                    [Name] ASC,
		                    [Year] ASC
	                    )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                    ");
        }

        public void Revert()
        {
        }
    }
}
