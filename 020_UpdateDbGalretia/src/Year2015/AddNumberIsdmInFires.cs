/*
 * Adds a nullable whole-number column NumberIsdm to dbo.Fires, and Revert removes it again. In
 * both directions the change sits between disabling and re-enabling the trigger
 * ISS_DETrigger_Fires, and each of those steps runs only when the trigger exists.
 */
namespace UpdateDb.Galretia.Year2015
{
    using System.Linq;

    using ELNOVIK.Migrator.Framework;

    [Migration(2280)]
    public class AddNumberIsdmInFires : IMigration
    {
        /// <summary>
        /// Gets or sets the database.
        /// </summary>
        /// <value>The database.</value>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Russian description of the added column, returned unchanged.
            get { return "Добавление поля \"Номер пожара ИСДМ\" в таблицу Fires"; }
        }

        /// <summary>
        /// Applies this instance.
        /// </summary>
        public void Apply()
        {
            // The column is added only if sys.columns does not list it, so a repeated Apply leaves
            // the table as it is. numeric(5,0) holds whole numbers up to 99999, and existing rows
            // get NULL.
            this.Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
DISABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]
go

if not exists(select * from sys.columns 
            where Name = N'NumberIsdm' and Object_ID = Object_ID(N'[dbo].[Fires]'))
alter table dbo.Fires add NumberIsdm [numeric] (5,0) null
GO

IF EXISTS(select * from dbo.sysobjects 
where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
ENABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]
go
");
        }

        /// <summary>
        /// Reverts this instance.
        /// </summary>
        public void Revert()
        {
            // Drops the column only if it exists, losing any numbers stored in it, and then
            // re-enables the trigger.
            this.Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
DISABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]
go

if exists(select * from sys.columns 
            where Name = N'NumberIsdm' and Object_ID = Object_ID(N'[dbo].[Fires]'))
alter table dbo.Fires drop column NumberIsdm 
GO

IF EXISTS(select * from dbo.sysobjects 
where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
ENABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]
go
");
        }
    }
}
