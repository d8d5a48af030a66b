/*
 * Moves settlement and district references in Fires from the Okatok and RNK tables to a new
 * Yasen.Kladr table, loaded from a zipped SQL script resource. Apply creates and fills Kladr and
 * rewires Fires only when Kladr is absent. It then always matches old records to Kladr rows to
 * copy coordinates and to fill the new Fires columns. Finally it renames the old tables aside,
 * creates views under their old names that read from Kladr, and drops the full-text index used for
 * matching.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.IO;
using System.Data.SqlClient;
using Ionic.Zip;
using Torsalin.Common;
using UpdateDb.Galretia.Properties;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(1750, Ignore = true)]
	public class v1750Kladr: IMigration
	{
		#region IMigration Members

		public ITransformationProvider Database
		{
			get;
			set;
		}

		public string Name
		{
			get
			{
				return "Переход на КЛАДР";
			}
		}

		public void Apply()
		{
			// When Kladr already exists the setup steps are skipped, but ChangeData and the later
			// steps still run.
			if (!Database.TableExists(new SchemaQualifiedObjectName { Name = "Kladr", Schema = "Yasen" }))
			{
				CreateTableKladr();
				FillKladrTable();
				RemoveOldReferences();
				AddNewColumnsToFires();
				CreateNewReferences();
			}

			// ChangeData must come before the views. It reads the old Okatok and RNK tables and
			// then renames them to *_Temp, freeing the names the views take.
			ChangeData();
			
			CreateViewsForCompatibility();

			CleanUp();
		}

		/// <summary>
		/// Removes the full-text index on Kladr once the matching in ChangeData no longer needs it.
		/// Each statement is guarded by IF EXISTS.
		/// </summary>
		private void CleanUp()
		{
			Database.ExecuteNonQuery(@"
				IF  EXISTS (SELECT * FROM sys.fulltext_indexes fti WHERE fti.object_id = OBJECT_ID(N'[Yasen].[Kladr]'))
				ALTER FULLTEXT INDEX ON [Yasen].[Kladr] DISABLE
				GO

				/****** Object:  FullTextIndex     Script Date: 09/05/2013 10:48:22 ******/
				IF  EXISTS (SELECT * FROM sys.fulltext_indexes fti WHERE fti.object_id = OBJECT_ID(N'[Yasen].[Kladr]'))
				DROP FULLTEXT INDEX ON [Yasen].[Kladr]");
		}

		private void CreateViewsForCompatibility()
		{
			// For each Okato, only the active row with the lowest KladrId among the listed
			// prefixes is kept. Example: active rows "A1" and "A2" share one Okato, so only the
			// "A1" row appears.
			Database.ExecuteNonQuery(@"
				CREATE VIEW [dbo].[Okatok]
				AS
				SELECT K.Okato AS code, K.Prefix, K.Name, CAST(K.Lat AS numeric(19, 9)) AS Expr1, CAST(K.Lon AS numeric(19, 9)) AS Expr2, K.DateModify, 
               CAST(K.IsActive AS numeric(2, 0)) AS act
FROM  Yasen.Kladr AS K INNER JOIN
                   (SELECT Okato, MIN(KladrId) AS KladrId
                    FROM   Yasen.Kladr AS K
                    WHERE (IsActive = '1') AND (Okato IS NOT NULL) AND (Prefix IN ('г', 'с', 'п', 'ж/д_ст', 'ст', 'рзд'))
                    GROUP BY Okato) AS GK ON GK.KladrId = K.KladrId
				GO

				EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Населенные пункты' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'VIEW',@level1name=N'Okatok'
				GO

				EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'F' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'VIEW',@level1name=N'Okatok'
				GO

				EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'G' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'VIEW',@level1name=N'Okatok'");

			// TerCode is the first two characters of Okato, except that rows whose KladrId starts
			// with "86" get "71100". Only rows flagged IsShowAsDistrict appear, and ChangeData
			// sets that flag.
			Database.ExecuteNonQuery(@"
				CREATE VIEW [dbo].[RNK]
				AS
				SELECT Okato AS rn_kod, Name AS rn_name, CAST(IsActive AS numeric(1, 0)) AS act, DateModify, CASE LEFT(K.KladrId, 2) WHEN '86' THEN '71100' ELSE LEFT(K.Okato, 2) 
               END AS TerCode
					FROM  Yasen.Kladr AS K
					WHERE (IsShowAsDistrict = 1)");
		}

		private void ChangeData()
		{
			Database.CommandTimeOut = 3000;
			// SQL Server does not allow full-text catalog or index DDL inside a user transaction.
			// The open transaction is therefore committed, the DDL runs, and a new transaction is
			// begun. The Freetext predicates below need this index.
			if (Convert.ToInt32(Database.ExecuteScalar("select count(*) From sys.fulltext_catalogs where name='KladrCatalog'")) == 0)
			{
				Database.Commit();
				Database.ExecuteNonQuery(@"
				if not exists(select * From sys.fulltext_catalogs where name='KladrCatalog')
					CREATE FULLTEXT CATALOG KladrCatalog");
				Database.ExecuteNonQuery(@"
					CREATE FULLTEXT INDEX ON Yasen.Kladr(Name Language 1049) 
					KEY INDEX PK_Kladr
					ON KladrCatalog");
				Database.BeginTransaction();
			}

			// Holds only old settlements that have positive lat and lon. Each matching pass
			// deletes the rows it resolved, so later, looser passes see only the leftovers.
			Database.AddTable("Tmp_Okatok", new Column[]{
				new Column("Okato", ColumnType.NVarchar(11), ColumnProperty.PrimaryKey, null),
				new Column("Name", ColumnType.NVarchar(80), ColumnProperty.NotNull, null),
				new Column("Prefix", ColumnType.NVarchar(10), ColumnProperty.Null, null),
				new Column("Lat", new ColumnType(System.Data.DbType.Single), ColumnProperty.Null, null),
				new Column("Lon", new ColumnType(System.Data.DbType.Single), ColumnProperty.Null, null)
			});

			Database.ExecuteNonQuery(@"insert into Tmp_Okatok (Okato, Name, Prefix, Lat, Lon) select code, name, prefix, lat, lon from Okatok where ISNULL(lat,0) > 0 and ISNULL(lon,0) > 0");

			// Wraps the given T-SQL in a cursor over the remaining Tmp_Okatok rows, with @Name,
			// @lon, @lat and @Code available to that T-SQL.
			Func<string, string> cursorCoordinatesBody = (action) =>
			{
				return string.Format(@"
			declare @Name varchar(80), @lon float, @lat float, @Code varchar(30)
			declare OkatokCursor cursor for select Name, lon, lat, Okato from Tmp_Okatok where ISNULL(lat,0) > 0 and ISNULL(lon,0) > 0
	
			open OkatokCursor 
			Fetch next from OkatokCursor into @Name, @lon, @lat, @Code

			while @@FETCH_STATUS = 0
			begin
	
				{0}
	
				Fetch next from OkatokCursor into @Name, @lon, @lat, @Code
			end

			close OkatokCursor
			deallocate OkatokCursor", action);
			};

			var count = Database.ExecuteScalar("select count(*) from Tmp_Okatok");

			// Pass 1 uses a full-text name match with an identical Okato.
			Database.ExecuteNonQuery(cursorCoordinatesBody(@"
			if exists(select * from Yasen.Kladr where Freetext(Name, @Name) and Okato = @Code)
				begin
					update Yasen.Kladr set Lat = @lat, Lon = @lon where Freetext(Name, @Name) and Okato = @Code
					delete from Tmp_Okatok where Okato = @Code
				end"));

			count = Database.ExecuteScalar("select count(*) from Tmp_Okatok");

			// Pass 2 uses an exact name and the same first five Okato characters. Example: code
			// 12345678901 matches any Kladr Okato starting 12345.
			Database.ExecuteNonQuery(cursorCoordinatesBody(@"
			if exists(select * from Yasen.Kladr where Name = @Name and left(Okato,5) = left(@Code,5))
				begin
					update Yasen.Kladr set Lat = @lat, Lon = @lon where Name = @Name and left(Okato,5) = left(@Code,5)
					delete from Tmp_Okatok where Okato = @Code
				end"));

			count = Database.ExecuteScalar("select count(*) from Tmp_Okatok");

			// Pass 3 uses a LIKE name match within the same two-character prefix, and only when
			// exactly one Kladr row qualifies, so ambiguous names are left as they are.
			Database.ExecuteNonQuery(cursorCoordinatesBody(@"
			if exists(select * from Yasen.Kladr where Name like @Name
							and left(Okato,2) = left(@Code,2)
							and (select count(*) from Yasen.Kladr where Name like @Name	and left(Okato,2) = left(@Code,2)) = 1)
				begin
					update Yasen.Kladr set Lat = @lat, Lon = @lon 
					where 
						Name like @Name
						and left(Okato,2) = left(@Code,2)
						and (select count(*) from Yasen.Kladr where Name like @Name	and left(Okato,2) = left(@Code,2)) = 1
					
					delete from Tmp_Okatok where Okato = @Code
				end"));

			// For each Fires row with a code, sets NearestCityKladrId using the same three tiers,
			// taking min(KladrId) when several rows match. AreaKladrId uses only the first two
			// tiers against RNK. Each update touches every Fires row sharing that code or rn_kod.
			Database.ExecuteNonQuery(@"
			declare @NpName varchar(80), @NpCode varchar(30), @RnkName varchar(80), @RnkCode varchar(30)
			declare OkatokCursor cursor for 
				select O.Name, F.Code as Okato, r.rn_name, F.rn_kod from Fires F
				left join Okatok O on F.code = O.code
				left join Rnk r on F.rn_kod = r.rn_kod
				where F.code is not null

			open OkatokCursor 
			Fetch next from OkatokCursor into @NpName, @NpCode, @RnkName, @RnkCode

			while @@FETCH_STATUS = 0
			begin

				-- Cities
				if exists(select * from Yasen.Kladr where Freetext(Name, @NpName) and Okato = @NpCode)
				begin
					update Fires set NearestCityKladrId = (select min(KladrId) from Yasen.Kladr where Freetext(Name, @NpName) and Okato = @NpCode)
					where code = @NpCode
				end
				else
				begin

					if exists(select * from Yasen.Kladr where Name = @NpName and left(Okato,5) = left(@NpCode,5))
					begin
						update Fires set NearestCityKladrId = (select min(KladrId) from Yasen.Kladr where Name = @NpName and left(Okato,5) = left(@NpCode,5))
						where code = @NpCode
					end
					else
					begin

						if exists(select * from Yasen.Kladr where Name like @NpName
								and left(Okato,2) = left(@NpCode,2)
								and (select count(*) from Yasen.Kladr where Name like @NpName and left(Okato,2) = left(@NpCode,2)) = 1)
						begin
							update Fires set NearestCityKladrId = 
							(select KladrId from Yasen.Kladr where 
								Name like @NpName
								and left(Okato,2) = left(@NpCode,2)
								and (select count(*) from Yasen.Kladr where Name like @NpName and left(Okato,2) = left(@NpCode,2)) = 1)
							where code = @NpCode
						end
					end
				end
	
				-- Areas
	
				if exists(select * from Yasen.Kladr where Freetext(Name, @RnkName) and Okato = @RnkCode)
				begin
					update Fires set AreaKladrId = (select min(KladrId) from Yasen.Kladr where Freetext(Name, @RnkName) and Okato = @RnkCode)
					where rn_kod = @RnkCode
				end
				else
				begin

					if exists(select * from Yasen.Kladr where Name = @RnkName and left(Okato,5) = left(@RnkCode,5))
					begin
						update Fires set AreaKladrId = (select min(KladrId) from Yasen.Kladr where Name = @RnkName and left(Okato,5) = left(@RnkCode,5))
						where rn_kod = @RnkCode
					end
				end

				Fetch next from OkatokCursor into @NpName, @NpCode, @RnkName, @RnkCode
			end

			close OkatokCursor
			deallocate OkatokCursor
");


			// Flags as districts the Kladr rows whose Okato equals an RNK rn_kod and whose KladrId
			// ends in 00000.
			Database.ExecuteNonQuery(@"
			update K set K.IsShowAsDistrict = 1 from Yasen.Kladr K
				right join RNK R on K.Okato = R.rn_kod and right(k.kladrId ,5) = '00000'");

			// The renames free the names Okatok and RNK for the compatibility views created next.
			Database.RenameTable("Okatok", "Okatok_Temp");
			Database.RenameTable("RNK", "RNK_Temp");
			Database.RemoveTable("Tmp_Okatok");
		}

		private void CreateNewReferences()
		{
			// Both Fires columns are nvarchar(26), matching KladrId.
			Database.AddForeignKey("FK_Fires_NearestCityKladrId_Kladr_KladrId", "Fires", "NearestCityKladrId", "Yasen.Kladr", "KladrId");
			Database.AddForeignKey("FK_Fires_AreaKladrId_Kladr_KladrId", "Fires", "AreaKladrId", "Yasen.Kladr", "KladrId");
		}

		private void AddNewColumnsToFires()
		{
			// The columns are nullable, so existing Fires rows stay valid. Rows that ChangeData
			// cannot match keep null.
			Database.AddColumn("Fires", new Column("NearestCityKladrId", ColumnType.NVarchar(26), ColumnProperty.Null));
			Database.AddColumn("Fires", new Column("AreaKladrId", ColumnType.NVarchar(26), ColumnProperty.Null));
		}

		private void RemoveOldReferences()
		{
			// These constraints are removed so that Fires no longer depends on Okatok and RNK,
			// which ChangeData later renames and replaces with views.
			Database.RemoveConstraint("Fires", "FK_Fires_code_Okatok");
			Database.RemoveConstraint("Fires", "FK_Fires_rn_kod_RNK");
		}

		private void FillKladrTable()
		{
			// Only the first zip entry is read. Each line is executed as its own statement, so the
			// script must hold exactly one complete statement per line.
			using (MemoryStream zippedStream = new MemoryStream(Resources.kladr))
			{
				using (MemoryStream extractedFile = new MemoryStream())
				{
					ZipFile zip = ZipFile.Read(zippedStream);
					zip.Entries.First().Extract(extractedFile);

					// Extract leaves the stream positioned at its end; without this rewind the
					// reader would read nothing.
					extractedFile.Seek(0, SeekOrigin.Begin);
					using (var sr = new StreamReader(extractedFile))
					{
						while (!sr.EndOfStream)
						{
							Database.ExecuteNonQuery(sr.ReadLine());
						}
					}
				}
			}

		}

		private void CreateTableKladr()
		{
			// The full-text index in ChangeData names PK_Kladr as its key index, so the primary
			// key here must carry that name. DateModify defaults to getDate().
			Database.AddTable("Yasen.Kladr", new Column[]{
				new Column("KladrId", ColumnType.NVarchar(26), ColumnProperty.PrimaryKey, null),
				new Column("Okato", ColumnType.NVarchar(11), ColumnProperty.Null, null),
				new Column("Name", ColumnType.NVarchar(80), ColumnProperty.NotNull, null),
				new Column("Prefix", ColumnType.NVarchar(10), ColumnProperty.Null, null),
				new Column("Lat", new ColumnType(System.Data.DbType.Single), ColumnProperty.Null, null),
				new Column("Lon",new ColumnType(System.Data.DbType.Single), ColumnProperty.Null, null),
				new Column("IsActive", ColumnType.Boolean(), ColumnProperty.NotNull, null),
				new Column("IsShowAsDistrict", ColumnType.Boolean(), ColumnProperty.NotNull, null),
				new Column("DateModify", ColumnType.DateTime(), ColumnProperty.NotNull, "getDate()"),
				new Column("KladrStatus", ColumnType.NVarchar(2), ColumnProperty.Null, null)
			});
		}

		public void Revert()
		{

		}

		#endregion
	}
}
