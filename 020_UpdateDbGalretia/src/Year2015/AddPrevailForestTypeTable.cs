/*
 * Creates the lookup table Yasen.PrevailForestType, adds a nullable PrevailForestTypeId column
 * with a foreign key to dbo.Fires, and fills the table with eleven rows coded 1 to 11. Apply runs
 * one SQL script for all schema changes and only then inserts the rows one by one, so the table
 * exists before the first insert. Revert removes the foreign key, then the Fires column, then the
 * table.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
	[Migration(2250)]
	public class AddPrevailForestTypeTable : IMigration
	{
		#region Implementation of IMigration

		/// <summary>
		/// Provider that runs every statement. Apply and Revert use it without a null check, so it
		/// must be assigned before either is called.
		/// </summary>
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			// Fixed Russian title of the migration. It takes no part in the schema changes.
			get { return "Добавление справочника \"Преобладающие типы леса\" (ПОЛП)"; }
		}

		public void Apply()
		{
			// The script gives the table a clustered primary key on the GUID, a Caption extended
			// property, a default of 1 for IsActive and a unique index on Code, so a second row
			// with the same code is rejected. Code is numeric(2), which holds at most 99 and
			// covers the codes 1 to 11 inserted below. The new Fires column is nullable. When the
			// foreign key is added WITH CHECK, every existing Fires row still holds NULL and so
			// passes the check.
			Database.ExecuteNonQuery(@"CREATE TABLE [Yasen].[PrevailForestType](
	[PrevailForestTypeId] [uniqueidentifier] NOT NULL,
	[Code] [numeric](2) NOT NULL,
	[Name] [varchar](max) NOT NULL,
	[ShortName] [varchar](200) NOT NULL,
	[IsActive] [bit] NOT NULL,
 CONSTRAINT [PK_PrevailForestType] PRIMARY KEY CLUSTERED 
(
	[PrevailForestTypeId] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
) ON [PRIMARY]
GO

EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Преобладающие типы леса (ПОЛП)' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'PrevailForestType'
GO

ALTER TABLE [Yasen].[PrevailForestType] ADD  CONSTRAINT [DF_PrevailForestType_IsActive]  DEFAULT ((1)) FOR [IsActive]
GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_PrevailForestType_Code_Year] ON [Yasen].[PrevailForestType] 
(
	[Code] ASC
)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
GO

alter table dbo.Fires add [PrevailForestTypeId] [uniqueidentifier] NULL
go 

ALTER TABLE [dbo].[Fires]  WITH CHECK ADD  CONSTRAINT [FK_Fires_PrevailForestTypeId] FOREIGN KEY([PrevailForestTypeId])
REFERENCES [Yasen].[PrevailForestType] ([PrevailForestTypeId])
GO
");
			// Values are passed as strings, in the same order as the column list: id, Code, Name,
			// ShortName, IsActive. Each GUID is a fixed literal, so every database that runs this
			// migration gets the same key for a given code. IsActive is written as "True"
			// explicitly even though the column also defaults to 1.
			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{"2A2AB67A-168E-4C19-988A-059030EDE5AC", "1", "Хвойные молодняки", "ХМ", "True"});

			// Code 2. The long Name fits because Name is varchar(max), while the short form stays
			// far below the 200-character limit of ShortName.
			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{
			                		"D59CDC79-5203-4A37-8060-13F10974F887", "2",
			                		"Места сплошных рубок: лишайниковые, вересковые, вейниковые и другие типы вырубок по суходолам (особенно захламленные)",
			                		"МСРЛВВ", "True"
			                	});

			// Code 3. Fields are matched by position only, and Name and ShortName are both
			// varchar, so swapping them in this array would store each text in the other column
			// without an error.
			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{"87A7AE1D-E81A-4623-B66C-94B95296285A", "3", "Сосняки лишайниковые и вересковые", "СЛВ", "True"});

			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{
			                		"FB5E78FA-BC16-4F54-ADAB-BB679743AE98", "4",
			                		"Лиственничники кедрово-стланиковые", "ЛКС", "True"
			                	});

			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{
			                		"A736D036-24D6-43B2-9CD5-8B2D99C6EC5C", "5",
			                		"Места сплошных рубок таволговых и долгомошниковых типов (особенно захламленные)",
			                		"МСРТД", "True"
			                	});

			// Code 6. The same five-column list is repeated for every row, so a column added to
			// the table later would need to be added to each list.
			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{
			                		"74A487EC-859F-40C1-8C9B-A6BF9DA6CB00", "6",
			                		"Сосняки, лиственничники и лесные насаждения лиственных древесных пород в условиях травяных типов леса",
			                		"СЛНН", "True"
			                	});

			// Code 7. Its Name runs well past 200 characters, which only the varchar(max) Name
			// column can hold.
			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{
			                		"5962AA86-682B-43A5-83A3-0AD240A88C3E", "7",
			                		"Сосняки и ельники сложные; липняковые; лещиновые; дубняковые; ельники-черничники; сосняки сфагновые и долгомошники; кедровники приручейные и сфагновые; березняки брусничники, кисличники, черничники и сфагновые, осинники кисличники и черничники, мари",
			                		"СЕС", "True"
			                	});

			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{
			                		"DDDD5157-8C1D-4C2E-A0F7-16B663E45439", "8",
			                		"Ельники, березняки и осинники долгомошники, ельники сфагновые и приручейные",
			                		"ЕБОЕСП", "True"
			                	});

			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{"839B6DCE-58D0-4F23-9898-BB6EB9EA16DB", "9", "Ольшаники всех типов", "ОВТ", "True"});

			// Code 10 is the first two-digit code and still lies inside the numeric(2) range of
			// Code.
			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{
			                		"15086F86-5C33-4DBE-9B5A-73074DAA3CF9", "10",
			                		"Расстроенные, отмирающие и сильно поврежденные древостои (сухостой, участки бурелома и ветровала, недорубы), места сплошных рубок с оставлением отдельных деревьев выборочных рубок высокой и очень высокой интенсивности, захламленные гари",
			                		"СПД", "True"
			                	});

			// Code 11 is the last row. After it the table holds codes 1 through 11 with no gaps,
			// and every row is active.
			Database.Insert(new SchemaQualifiedObjectName
			                	{
			                		Name = "PrevailForestType",
			                		Schema = "Yasen"
			                	},
			                new[] {"PrevailForestTypeId", "Code", "Name", "ShortName", "IsActive"},
			                new[]
			                	{
			                		"004F87AE-C7CE-4C77-9E38-9EB811E7C840", "11",
			                		"Сосняки - кисличники и черничники, лиственничники - брусничники, кедровники всех типов, кроме приручейных и сфагновых, ельники - брусничники и кисличники",
			                		"СЛКЕ", "True"
			                	});
		}

		/// <summary>
		/// Undoes Apply. Dropping the table also discards the eleven inserted rows.
		/// </summary>
		public void Revert()
		{
			// The foreign key goes first, because SQL Server will not drop a column that a
			// constraint still references. The table is dropped last, after the only key pointing
			// at it is gone. The key and table steps are guarded by lookups in sys.foreign_keys
			// and in sys.objects with type U, meaning a user table.
			Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_Fires_PrevailForestTypeId]') AND parent_object_id = OBJECT_ID(N'[dbo].[Fires]'))
ALTER TABLE [dbo].[Fires] DROP CONSTRAINT [FK_Fires_PrevailForestTypeId]
GO

alter table dbo.Fires drop column PrevailForestTypeId
go

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[Yasen].[PrevailForestType]') AND type in (N'U'))
DROP TABLE [Yasen].[PrevailForestType]
GO");
		}
		#endregion
	}
}
