/*
 * Moves weather data from the old dbo tables into a new Meteo schema, and recreates the old dbo
 * table definitions when rolled back. Apply creates the schema, its tables, foreign keys and
 * indexes. It then reads dbo.MeteoScale, dbo.MeteoStation, dbo.Meteo and dbo.MeteoKPO into
 * old-shape objects, converts them into new-shape rows with freshly generated Guid keys and writes
 * them with InsertOrUpdate. Last, it drops the old tables, removing the constraints that point at
 * each one first. A dictionary from old char station ids to new Guids ties the station, link and
 * observation passes together, so the station pass must run before the other two.
 */
namespace UpdateDb.Galretia.Year2013
{
    using ELNOVIK.Migrator.Framework;
    using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using UpdateDb.Galretia.Year2013.Model.Meteo;

    /// <summary>
    /// Version 1790 sets where this migration runs in the ELNOVIK sequence. Apply moves the data
    /// forward, and Revert rebuilds the old dbo tables empty.
    /// </summary>
    [Migration(1790)]
    public class v1790AddMeteoInformationTables : IMigration
    {
		/// <summary>
		/// Every schema and data step in Apply and Revert goes through this provider, so it must be
		/// assigned before either method runs.
		/// </summary>
		public ITransformationProvider Database { get; set; }

		/// <summary>
		/// Description string returned to the migrator; neither Apply nor Revert reads it.
		/// </summary>
		public string Name => "Добавление таблиц метеоинформации для возможности ручного ввода";

		/// <summary>
		/// Runs in four phases whose order matters: create the Meteo tables, add their foreign keys
		/// and indexes, copy the data, then drop the old dbo tables. The copy must come before the
		/// drop because every read below comes from dbo tables that this method removes at its end.
		/// </summary>
		public void Apply()
		{
			// The Meteo schema must exist before any Meteo.* table below can be added.
			Database.ExecuteNonQuery($@"CREATE SCHEMA [Meteo] AUTHORIZATION [dbo]");

			// Создание таблиц

			// Метеошкалы
			if (!Database.TableExists("Meteo.Meteoscale"))
				Database.AddTable("Meteo.Meteoscale",
					new Column("MeteoscaleId",			ColumnType.Guid(),					ColumnProperty.PrimaryKey, "NewId()"),
					new Column("DateBegin",				ColumnType.DateTime(),				ColumnProperty.NotNull),
					new Column("DateEnd",				ColumnType.DateTime(),				ColumnProperty.NotNull),
					new Column("KPO1",					ColumnType.Int32(),					ColumnProperty.None),
					new Column("KPO2",					ColumnType.Int32(),					ColumnProperty.None),
					new Column("KPO3",					ColumnType.Int32(),					ColumnProperty.None),
					new Column("KPO4",					ColumnType.Int32(),					ColumnProperty.None));

			// Метеостанции
			if (!Database.TableExists("Meteo.Meteostation"))
				Database.AddTable("Meteo.Meteostation",
					new Column("MeteostationId",		ColumnType.Guid(),					ColumnProperty.PrimaryKey, "NewId()"),
					new Column("Code",					ColumnType.Int32(),					ColumnProperty.NotNull),
					new Column("Name",					new ColumnType(DbType.String, 50),	ColumnProperty.NotNull),
					new Column("Latitude",              new ColumnType(DbType.Double),       ColumnProperty.None),
					new Column("Longitude",				new ColumnType(DbType.Double),		ColumnProperty.None),
					new Column("IsActive",				ColumnType.Boolean(),				ColumnProperty.NotNull, true));

			// Ассоциативная таблица Метеоскалы/Метеостации
			if (!Database.TableExists("Meteo.MeteostationMeteoscale"))
				Database.AddTable("Meteo.MeteostationMeteoscale",
					new Column("MeteostationMeteoscaleId",  ColumnType.Guid(),					ColumnProperty.PrimaryKey, "NewId()"),
					new Column("MeteoscaleId",				ColumnType.Guid(),					ColumnProperty.NotNull),
					new Column("MeteostationId",			ColumnType.Guid(),					ColumnProperty.NotNull));

            // Таблица метеонаблюдений
            if (!Database.TableExists("Meteo.Meteo"))
                Database.AddTable("Meteo.Meteo",
                    new Column("MeteoId",					ColumnType.Guid(),					ColumnProperty.PrimaryKey, "NewId()"),
					new Column("MeteostationId",			ColumnType.Guid(),					ColumnProperty.NotNull),
					new Column("Date",						ColumnType.DateTime(),				ColumnProperty.NotNull),
                    new Column("KPPONesterov",             ColumnType.Int32(),                   ColumnProperty.None),
                    new Column("KPONesterov",              ColumnType.Int32(),                   ColumnProperty.None),
                    new Column("KPPOPV1",                  ColumnType.Int32(),                   ColumnProperty.None),
                    new Column("KPOPV1",                   ColumnType.Int32(),                   ColumnProperty.None),
                    new Column("KPPOPV2",                  ColumnType.Int32(),                   ColumnProperty.None),
                    new Column("KPOPV2",                   ColumnType.Int32(),                   ColumnProperty.None),
                    new Column("Precipitation",             new ColumnType(DbType.Double),       ColumnProperty.None),
					new Column("Temperature",               new ColumnType(DbType.Double),       ColumnProperty.None),
					new Column("DewPoint",                  new ColumnType(DbType.Double),       ColumnProperty.None),
                    new Column("WindAvg",                  ColumnType.Int32(),                   ColumnProperty.None),
                    new Column("IsForecast",				ColumnType.Boolean(),				ColumnProperty.NotNull));

			// Почасовые метеонаблюдения
			if (!Database.TableExists("Meteo.MeteoHourly"))
				Database.AddTable("Meteo.MeteoHourly",
					new Column("MeteoHourlyId",				ColumnType.Guid(),					ColumnProperty.PrimaryKey, "NewId()"),
					new Column("MeteostationId",			ColumnType.Guid(),					ColumnProperty.NotNull),
					new Column("DateUTC",					ColumnType.DateTime(),				ColumnProperty.NotNull),
                    new Column("DateLocal",					ColumnType.DateTime(),				ColumnProperty.NotNull),
                    new Column("Temperature",               new ColumnType(DbType.Double),		ColumnProperty.None),
                    new Column("TemperatureMeasured",       ColumnType.Boolean(),				ColumnProperty.None),
					new Column("DewPoint",                  new ColumnType(DbType.Double),		ColumnProperty.None),
					new Column("DewPointMeasured",			ColumnType.Boolean(),				ColumnProperty.None),
					new Column("IsForecast",				ColumnType.Boolean(),				ColumnProperty.None),
					new Column("IsPrecipitation",			ColumnType.Boolean(),				ColumnProperty.None),
					new Column("IsSmoke",					ColumnType.Boolean(),				ColumnProperty.None),
					new Column("Visibility",				new ColumnType(DbType.Double),		ColumnProperty.None),
                    new Column("WindDirection",             ColumnType.Int32(),                   ColumnProperty.None),
                    new Column("WindSpeed",                 ColumnType.Int32(),					ColumnProperty.None),
					new Column("WindGust",                  ColumnType.Int32(),					ColumnProperty.None));

			// Ассоциативная таблица Метеостанции/АЛО
			if (!Database.TableExists("Meteo.MeteostationALO"))
				Database.AddTable("Meteo.MeteostationALO",
					new Column("MeteostationAloId",			ColumnType.Guid(),					ColumnProperty.PrimaryKey, "NewId()"),
					new Column("AloId",						ColumnType.Guid(),					ColumnProperty.NotNull),
					new Column("MeteostationId",			ColumnType.Guid(),					ColumnProperty.NotNull),
					new Column("WeightCoefAlo",				new ColumnType(DbType.Double),      ColumnProperty.None));

			// Ассоциативная таблица Метеостанции/Леса
			if (!Database.TableExists("Meteo.MeteostationLeshoz"))
				Database.AddTable("Meteo.MeteostationLeshoz",
					new Column("MeteostationLeshozId",		ColumnType.Guid(),					ColumnProperty.PrimaryKey, "NewId()"),
					new Column("LeshozId",					ColumnType.Guid(),					ColumnProperty.NotNull),
					new Column("MeteostationId",			ColumnType.Guid(),					ColumnProperty.NotNull),
					new Column("WeightCoefLeshoz",			new ColumnType(DbType.Double),      ColumnProperty.None));

			// Ассоциативная таблица Метеостанции/Терапевтические участки
			if (!Database.TableExists("Meteo.MeteostationTer"))
				Database.AddTable("Meteo.MeteostationTer",
					new Column("MeteostationTerId",			ColumnType.Guid(),					ColumnProperty.PrimaryKey, "NewId()"),
					new Column("TerId",						ColumnType.Guid(),					ColumnProperty.NotNull),
					new Column("MeteostationId",			ColumnType.Guid(),					ColumnProperty.NotNull));

			// Создание FK


			if (!Database.ConstraintExists("Meteo.MeteostationALO", "FK_MeteostationALO_AloId_ALO"))
				Database.AddForeignKey("FK_MeteostationALO_AloId_ALO", "Meteo.MeteostationALO", "AloId", "dbo.ALO", "AloId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
			// Each link table gets two keys: one to its outside parent (dbo.ALO, dbo.Ter or
			// dbo.Leshoz) and one to Meteo.Meteostation. Both referential actions are Cascade, so
			// a change to a parent carries through to its link rows.
			if (!Database.ConstraintExists("Meteo.MeteostationALO", "FK_MeteostationALO_MeteostationId_Meteostation"))
				Database.AddForeignKey("FK_MeteostationALO_MeteostationId_Meteostation", "Meteo.MeteostationALO", "MeteostationId", "Meteo.Meteostation", "MeteostationId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			// The ALO, Ter and Leshoz keys point at dbo tables that this migration neither creates
			// nor drops, so those tables and their id columns must already exist when Apply runs.
			if (!Database.ConstraintExists("Meteo.MeteostationTer", "FK_MeteostationTer_TerId_Ter"))
				Database.AddForeignKey("FK_MeteostationTer_TerId_Ter", "Meteo.MeteostationTer", "TerId", "dbo.Ter", "TerId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
			if (!Database.ConstraintExists("Meteo.MeteostationTer", "FK_MeteostationTer_MeteostationId_Meteostation"))
				Database.AddForeignKey("FK_MeteostationTer_MeteostationId_Meteostation", "Meteo.MeteostationTer", "MeteostationId", "Meteo.Meteostation", "MeteostationId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			if (!Database.ConstraintExists("Meteo.MeteostationLeshoz", "FK_MeteostationLeshoz_LeshozId_Leshoz"))
				Database.AddForeignKey("FK_MeteostationLeshoz_LeshozId_Leshoz", "Meteo.MeteostationLeshoz", "LeshozId", "dbo.Leshoz", "LeshozId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
			if (!Database.ConstraintExists("Meteo.MeteostationLeshoz", "FK_MeteostationLeshoz_MeteostationId_Meteostation"))
				Database.AddForeignKey("FK_MeteostationLeshoz_MeteostationId_Meteostation", "Meteo.MeteostationLeshoz", "MeteostationId", "Meteo.Meteostation", "MeteostationId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			// MeteostationMeteoscale joins scales to stations; Apply creates it and its keys but
			// copies no rows into it, and MeteostationLeshoz is likewise left empty.
			if (!Database.ConstraintExists("Meteo.MeteostationMeteoscale", "FK_MeteostationMeteoscale_MeteostationId_Meteostation"))
				Database.AddForeignKey("FK_MeteostationMeteoscale_MeteostationId_Meteostation", "Meteo.MeteostationMeteoscale", "MeteostationId", "Meteo.Meteostation", "MeteostationId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);
			if (!Database.ConstraintExists("Meteo.MeteostationMeteoscale", "FK_MeteostationMeteoscale_MeteoscaleId_Meteoscale"))
				Database.AddForeignKey("FK_MeteostationMeteoscale_MeteoscaleId_Meteoscale", "Meteo.MeteostationMeteoscale", "MeteoscaleId", "Meteo.Meteoscale", "MeteoscaleId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			// Observations reference Meteostation with both actions set to Cascade, so changes to
			// a station carry through to its observation rows.
			if (!Database.ConstraintExists("Meteo.Meteo", "FK_Meteo_MeteostationId_Meteostation"))
				Database.AddForeignKey("FK_Meteo_MeteostationId_Meteostation", "Meteo.Meteo", "MeteostationId", "Meteo.Meteostation", "MeteostationId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			// MeteoHourly gets its key and index here, but this migration writes no data into it.
			if (!Database.ConstraintExists("Meteo.MeteoHourly", "FK_MeteoHourly_MeteostationId_Meteostation"))
				Database.AddForeignKey("FK_MeteoHourly_MeteostationId_Meteostation", "Meteo.MeteoHourly", "MeteostationId", "Meteo.Meteostation", "MeteostationId", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			// Создание индексов
			if (!Database.IndexExists("IX_Meteostation_Code_Name", "Meteo.Meteostation"))
				Database.AddIndex("IX_Meteostation_Code_Name", true, "Meteo.Meteostation", "Code", "Name");
			// Each index here covers the column pair that a later InsertOrUpdate matches on:
			// Code/Name for stations, DateBegin/DateEnd for scales, and MeteostationId/Date for
			// observations.
			if (!Database.IndexExists("IX_Meteoscale_DateBegin_DateEnd", "Meteo.Meteoscale"))
				Database.AddIndex("IX_Meteoscale_DateBegin_DateEnd", true, "Meteo.Meteoscale", "DateBegin", "DateEnd");
			if (!Database.IndexExists("IX_Meteo_MeteostationId_Date", "Meteo.Meteo"))
				Database.AddIndex("IX_Meteo_MeteostationId_Date", true, "Meteo.Meteo", "MeteostationId", "Date");
			// The hourly index pairs MeteostationId with DateUTC; no write in this method uses
			// that pair.
			if (!Database.IndexExists("IX_MeteoHourly_MeteostationId_DateUTC", "Meteo.MeteoHourly"))
				Database.AddIndex("IX_MeteoHourly_MeteostationId_DateUTC", true, "Meteo.MeteoHourly", "MeteostationId", "DateUTC");

			// Перенос текущих данных из старых таблиц

			// Метеошкалы
			// Для некоторых записей (у которых есть AloId) нет дат начала и окончания действия. Поэтому ставим 1 января 9999
			var meteoScalesFromDb = new List<MeteoscaleDbo>();
			// Reads every old scale row. ParseIntWithNulls turns DBNull into null, because
			// DBNull's text is an empty string, which int.TryParse rejects.
			using (var reader = Database.ExecuteReader($@"SELECT nDenBegin, nMesBegin, nDenEnd, nMesEnd, nKPO1, nKPO2, nKPO3, nKPO4 FROM dbo.MeteoScale"))
			{
				while (reader.Read())
				{
					meteoScalesFromDb.Add(
						new MeteoscaleDbo()
						{
							nDenBegin = ParseIntWithNulls(reader["nDenBegin"]),
							nMesBegin = ParseIntWithNulls(reader["nMesBegin"]),
							nDenEnd = ParseIntWithNulls(reader["nDenEnd"]),
							nMesEnd = ParseIntWithNulls(reader["nMesEnd"]),
							nKPO1 = ParseIntWithNulls(reader["nKPO1"]),
							nKPO2 = ParseIntWithNulls(reader["nKPO2"]),
							nKPO3 = ParseIntWithNulls(reader["nKPO3"]),
							nKPO4 = ParseIntWithNulls(reader["nKPO4"])
						}
					);
				}
				
			}

			// Turns the day/month pairs into dates fixed in year 9999, so only day and month carry
			// meaning. A missing part becomes 1 through GetIntOrDefault: nMesBegin null with
			// nDenBegin 15 gives 15 January 9999, and a row with all four parts null gets 1
			// January 9999 for both dates. A pair that is not a valid date in 9999, which is not a
			// leap year and so rejects 29 February too, makes the DateTime constructor throw.
			var meteoscales = new List<Meteoscale>();
			meteoScalesFromDb.ForEach(x =>
			{
				var meteoscale = new Meteoscale
				{
					MeteoscaleId = Guid.NewGuid(),
					DateBegin = new DateTime(9999, GetIntOrDefault(x.nMesBegin), GetIntOrDefault(x.nDenBegin)),
					DateEnd = new DateTime(9999, GetIntOrDefault(x.nMesEnd), GetIntOrDefault(x.nDenEnd)),
					KPO1 = x.nKPO1,
					KPO2 = x.nKPO2,
					KPO3 = x.nKPO3,
					KPO4 = x.nKPO4
				};

				// A scale whose four KPO values are all null carries no thresholds and is not
				// copied; a single non-null value is enough to keep the row.
				if (meteoscale.KPO1 != null || meteoscale.KPO2 != null || meteoscale.KPO3 != null || meteoscale.KPO4 != null)
					meteoscales.Add(meteoscale);
			});
			// The last argument names the match columns, so two old rows with the same day/month
			// range fall onto the same DateBegin/DateEnd key.
			Database.InsertOrUpdate("Meteo.Meteoscale", meteoscales, new string[] { "DateBegin", "DateEnd" });


			// Метеостанции
			// Удаление из dbo.MeteoStation дублирующихся (по коду и названию) записей

			// Извлекаем
			var meteostationsGroupedDbo = new List<MeteostationDbo>();
			// Finds only the (nCod, cName) pairs that occur more than once; stations that are
			// already unique by that pair are untouched by the dedup pass.
			using (var reader = Database.ExecuteReader($@"SELECT nCod, cName FROM dbo.MeteoStation group by nCod, cName HAVING count(*) > 1"))
			{
				while (reader.Read())
				{
					meteostationsGroupedDbo.Add(
						new MeteostationDbo()
						{
							nCod = Convert.ToInt32(reader["nCod"]),
							cName = reader["cName"].ToString()
						}
					);
				}
			}

			// Gathers the old char ids to delete, across all duplicate groups, in the order the
			// ranking loop rejects them.
			var idsForDeleting = new ArrayList();

			meteostationsGroupedDbo.ForEach(x =>
			{
				// Fetches every row of one duplicate group; single quotes in the name are doubled
				// so that a name containing an apostrophe stays one SQL literal.
				using (var reader = Database.ExecuteReader($@"select * from dbo.MeteoStation where nCod = '{x.nCod}' and cName = '{x.cName.Replace("'", "''")}'"))
				{
					var sortedPriority = new List<dynamic>();
					while (reader.Read())
					{
						// Only id, lAct and AloId matter for ranking; ParseBoolWithNulls maps a
						// DBNull lAct to null.
						var obj = new MeteostationDbo() { id = reader["id"].ToString().Trim(), lAct = ParseBoolWithNulls(reader["lAct"]), AloId = ParseGuidWithNulls(reader["AloId"]) };

						// Определяем и запоминаем степень приоритетности в списке
						// 1. [lAct] IS NOT NULL, [lAct] = 1, [AloId] is not null
						// 2. [lAct] IS NOT NULL, [lAct] = 0, [AloId] is not null
                        // 3. [lAct] = 1, [AloId] IS NULL
						// 4. Иначе
						byte pr = (obj.lAct != null && obj.lAct == true && obj.AloId != null) ? (byte)1 :
							(obj.lAct != null && obj.lAct == false && obj.AloId != null) ? (byte)2 : 
							obj.lAct != null && obj.lAct == true ? (byte)3 : (byte)4;

						// Example: a group with rows (lAct 1, AloId set), (lAct NULL, AloId NULL)
						// and (lAct 0, AloId NULL) gets priorities 1, 4 and 4. The third row ranks
						// 4, not 3, because rule 3 requires lAct = 1.
						sortedPriority.Add(new { Station = obj, Priority = pr });
					}

					// Отбрасываем записи с наибольшим значением приоритета, пока не останется одна
					// Every row of the group except the one with the best priority goes on the
					// delete list.
					while (sortedPriority.Count > 1)
					{
						// The index and running maximum reset on each pass. Starting tmpPriority
						// at 0 guarantees that one row is picked, since every priority lies
						// between 1 and 4.
						byte index = 0;
						byte tmpPriority = 0;
						for (byte i = 0; i < sortedPriority.Count; i++)
						{
							// Strict greater-than picks the first row holding the highest number.
							// With priorities [1, 4, 4], the row at index 1 goes first, then the
							// remaining 4, leaving the priority-1 row. With [1, 1], index 0 is
							// dropped, so the later-read row survives.
							if (sortedPriority[i].Priority > tmpPriority)
							{
								tmpPriority = sortedPriority[i].Priority;
								index = i;
							}
						}

						// Only the id is recorded here; nothing is deleted until every group has
						// been ranked.
						idsForDeleting.Add(sortedPriority[index].Station.id);
						sortedPriority.RemoveAt(index);
					}
				}
			});
			
			// Each losing row is deleted in its own statement, filtered on its trimmed id with
			// quotes doubled.
			foreach (var id in idsForDeleting) 
			{
				var tmpId = id.ToString().Trim();
				Database.Delete("dbo.MeteoStation", $@"id = '{tmpId.Replace("'", "''")}'");
			}


			var meteostationsDbo = new List<MeteostationDbo>();
			// Rereads all stations after the deletes, so each (nCod, cName) pair now yields one
			// row. nCod goes through int.Parse and TerId through Guid.Parse, so a value that does
			// not parse throws rather than becoming null.
			using (var reader = Database.ExecuteReader($@"select id, nCod, cName, fShirota, fDolgota, lAct, WeightCoef, AloId, TerId from dbo.MeteoStation"))
			{
				while (reader.Read())
				{
					meteostationsDbo.Add(
						new MeteostationDbo()
						{
							id = reader["id"].ToString().Trim(),
							nCod = int.Parse(reader["nCod"].ToString()),
							cName = reader["cName"].ToString().Trim(),
							fShirota = ParseDecimalWithNulls(reader["fShirota"]),
							fDolgota = ParseDecimalWithNulls(reader["fDolgota"]),
							lAct = ParseBoolWithNulls(reader["lAct"]),
							WeightCoef = ParseDecimalWithNulls(reader["WeightCoef"]),
							AloId = ParseGuidWithNulls(reader["AloId"]),
							TerId = Guid.Parse(reader["TerId"].ToString())
						}
					);
				}

			}

			// meteostationGuids maps each old trimmed char id to its new Guid. The link and
			// observation passes below look up stations only through it, so it must be filled
			// first.
			var meteostationGuids = new Dictionary<string, Guid>();
			var meteostations = new List<Meteostation>();
			var meteostationsAlo = new List<MeteostationAlo>();
			var meteostationsTer = new List<MeteostationTer>();
			meteostationsDbo.ForEach(x =>
			{
				var meteostation = new Meteostation
				{
					MeteostationId = Guid.NewGuid(),
					Code = x.nCod,
					Name = x.cName,
					Latitude = x.fShirota,
					Longitude = x.fDolgota,
				};
				
				// A NULL lAct becomes inactive, while lAct 0 or 1 carries over as false or true;
				// IsActive is NOT NULL in the new table.
				if (x.lAct == null) 
				{
					meteostation.IsActive = false;
				} 
				else 
				{
					meteostation.IsActive = x.lAct.Value;
				}
				// Dictionary.Add throws if two rows share the same trimmed id.
				meteostationGuids.Add(x.id, meteostation.MeteostationId);

				meteostations.Add(meteostation);
			});

			// Each station row carries the Guid generated above, and the link and observation rows
			// below reuse those same Guids.
			Database.InsertOrUpdate("Meteo.Meteostation", meteostations, new string[] { "Code", "Name" }); // По каком условию проверять (проверка на дубликаты) - последний параметр


			// Вдруг в штатном порядке уже что-то было добавлено (вдруг такую миграцию кто-то уже ранее запускал)
			var existMeteostations = new List<Guid>();
			// Reads back the station ids actually present after the write. Any generated id
			// missing from this list has its link and observation rows left out below, since their
			// foreign keys would have no parent row.
			using (var reader = Database.ExecuteReader($@"select MeteostationId from Meteo.Meteostation"))
			{
				while (reader.Read())
				{
					existMeteostations.Add(Guid.Parse(reader["MeteostationId"].ToString()));
				}
			}

			meteostationsDbo.ForEach(x =>
			{
				// An ALO link is made only for stations with an AloId, and its weight is the old
				// WeightCoef. A Ter link is made for every station, since TerId was parsed as
				// required.
				if (x.AloId != null)
				{
					var meteostationAlo = new MeteostationAlo()
					{
						MeteostationAloId = Guid.NewGuid(),
						MeteostationId = meteostationGuids[x.id],
						WeightCoefAlo = x.WeightCoef,
						AloId = x.AloId.Value
					};
					meteostationsAlo.Add(meteostationAlo);
				}

				var meteostationTer = new MeteostationTer()
				{
					MeteostationTerId = Guid.NewGuid(),
					TerId = x.TerId,
					MeteostationId = meteostationGuids[x.id]
				};
				meteostationsTer.Add(meteostationTer);
			});

			// The rows to drop are gathered in separate lists and removed afterwards, because a
			// List cannot be changed while a foreach is enumerating it.
			var repMeteostationsTer = new List<MeteostationTer>();
			var repMeteostationsAlo = new List<MeteostationAlo>();
			// Keeps only the links whose station id was found in Meteo.Meteostation. List.Contains
			// scans linearly, so this pass makes up to links × stations comparisons.
			foreach (var existMS in meteostationsTer)
			{
				if (!existMeteostations.Contains(existMS.MeteostationId)) repMeteostationsTer.Add(existMS);
			}
			foreach (var existMS in meteostationsAlo)
			{
				if (!existMeteostations.Contains(existMS.MeteostationId)) repMeteostationsAlo.Add(existMS);
			}

			foreach (var existMS in repMeteostationsTer)
			{
				meteostationsTer.Remove(existMS);
			}
			foreach (var existMS in repMeteostationsAlo)
			{
				meteostationsAlo.Remove(existMS);
			}

			// The match column is the freshly generated link id, so no two rows in these lists
			// share a key.
			Database.InsertOrUpdate("Meteo.MeteostationAlo", meteostationsAlo, new string[] { "MeteostationAloId" });
			Database.InsertOrUpdate("Meteo.MeteostationTer", meteostationsTer, new string[] { "MeteostationTerId" });


			// Таблица Meteo
			var meteoDbo = new List<MeteoDbo>();
			// Forecast is cast straight to bool, so every row needs a non-null bit there; the old
			// definition recreated in Revert declares it NOT NULL.
			using (var reader = Database.ExecuteReader($@"select * from dbo.Meteo"))
			{
				while (reader.Read())
				{
					meteoDbo.Add(
						new MeteoDbo()
						{
							id_meteostation = reader["id_meteostation"].ToString().Trim(),
							id_meteoKPO = reader["id_meteoKPO"].ToString().Trim(),
							nKPO = ParseIntWithNulls(reader["nKPO"]),
							nKPP = ParseIntWithNulls(reader["nKPP"]),
							nOsadki = ParseDecimalWithNulls(reader["nOsadki"]),
							nTemperatura = ParseDecimalWithNulls(reader["nTemperatura"]),
							nRosa = ParseDecimalWithNulls(reader["nRosa"]),
							nVeter = ParseIntWithNulls(reader["nVeter"]),
							Forecast = (bool)reader["Forecast"]
						}
					);
				}

			}

			// Настройки
			int meteoMethodValue = 0;
			// MeteoMethod decides which pair of KPP/KPO columns receives the old values; if no
			// setting row matches, the value stays 0.
			using (var reader = Database.ExecuteReader($@"SELECT Value FROM Common.Adjustment WHERE KeyName = 'MeteoMethod' and SubSystem = 'Метеоинформация'"))
			{
				if (reader.Read())
					meteoMethodValue = Convert.ToInt32(reader["Value"]);
			}

			// Maps each trimmed MeteoKPO id to its dDate; 8000 is only the starting capacity. Add
			// throws on a repeated id, and each date is converted through its string form.
			var datesFromMeteoKpo = new Dictionary<string, DateTime>(8000);
			using (var reader = Database.ExecuteReader($@"SELECT id, dDate FROM dbo.MeteoKPO"))
			{
				while (reader.Read())
				{
					datesFromMeteoKpo.Add(reader["id"].ToString().Trim(), Convert.ToDateTime(reader["dDate"].ToString()));
				}
			}

			var meteos = new List<Meteo>();
			// Precondition: every dbo.Meteo row's id_meteostation must be a key of
			// meteostationGuids, or the indexer throws KeyNotFoundException.
			meteoDbo.ForEach(x =>
			{
				var meteo = new Meteo
				{
					MeteoId = Guid.NewGuid(),
					Precipitation = x.nOsadki,
					Temperature = x.nTemperatura,
					DewPoint = x.nRosa,
					WindAvg = x.nVeter,
					IsForecast = x.Forecast,
					MeteostationId = meteostationGuids[x.id_meteostation]
				};

				// A row whose id_meteoKPO has no entry in MeteoKPO gets 1 January 9999 as its
				// date.
				if (datesFromMeteoKpo.ContainsKey(x.id_meteoKPO))
					meteo.Date = datesFromMeteoKpo[x.id_meteoKPO];
				else
					meteo.Date = new DateTime(9999, 1, 1);

				// Example: MeteoMethod 1 puts nKPP into KPPOPV1 and nKPO into KPOPV1, leaving the
				// Nesterov and PV2 columns null. Any value other than 0, 1 or 2 leaves all six
				// null. ParseIntWithNulls boxes the int? and returns the same number, or null for
				// null.
				switch (meteoMethodValue)
				{
					case 0:
						meteo.KPPONesterov = ParseIntWithNulls(x.nKPP);
						meteo.KPONesterov = ParseIntWithNulls(x.nKPO);
						break;
					case 1:
						meteo.KPPOPV1 = ParseIntWithNulls(x.nKPP);
						meteo.KPOPV1 = ParseIntWithNulls(x.nKPO);
						break;
					case 2:
						meteo.KPPOPV2 = ParseIntWithNulls(x.nKPP);
						meteo.KPOPV2 = ParseIntWithNulls(x.nKPO);
						break;
				}

				meteos.Add(meteo);
			});

			// Same filter as for the links: observations whose station id is absent from
			// Meteo.Meteostation are dropped before the write.
			var repMeteo = new List<Meteo>();
			foreach (var existMeteo in meteos)
			{
				if (!existMeteostations.Contains(existMeteo.MeteostationId)) repMeteo.Add(existMeteo);
			}

			foreach (var existMeteo in repMeteo)
			{
				meteos.Remove(existMeteo);
			}

			// The match columns are MeteostationId and Date, the same pair as
			// IX_Meteo_MeteostationId_Date. For one station, every row that fell back to 1 January
			// 9999 shares a single key.
			Database.InsertOrUpdate("Meteo.Meteo", meteos, new string[] { "MeteostationId", "Date" });

			// Удаление старых таблиц

			// FK_METEO_REFERENCE_METEO
            if (Database.ConstraintExists("dbo.MeteoWatch", "FK_METEO_REFERENCE_METEO"))
                Database.RemoveConstraint("dbo.MeteoWatch", "FK_METEO_REFERENCE_METEO");
            // The old tables are removed children first: the keys pointing at each table go before
            // the table itself, so MeteoWatch goes before Meteo, and Meteo before MeteoStation and
            // MeteoKPO.
            if (Database.TableExists("dbo.MeteoWatch"))
                Database.RemoveTable("dbo.MeteoWatch");

            // FK_METEO_REFERENCE_METEOKPO
            if (Database.ConstraintExists("dbo.Meteo", "FK_METEO_REFERENCE_METEOKPO"))
                Database.RemoveConstraint("dbo.Meteo", "FK_METEO_REFERENCE_METEOKPO");
            // FK_METEO_REFERENCE_METEOSTA
            if (Database.ConstraintExists("dbo.Meteo", "FK_METEO_REFERENCE_METEOSTA"))
                Database.RemoveConstraint("dbo.Meteo", "FK_METEO_REFERENCE_METEOSTA");
            // dbo.Meteo is removed only after both of its outgoing keys and the MeteoWatch table
            // that referenced it are gone.
            if (Database.TableExists("dbo.Meteo"))
                Database.RemoveTable("dbo.Meteo");

            // FK_MeteoStation_AloId_ALO_AloId
            if (Database.ConstraintExists("dbo.MeteoStation", "FK_MeteoStation_AloId_ALO_AloId"))
                Database.RemoveConstraint("dbo.MeteoStation", "FK_MeteoStation_AloId_ALO_AloId");
            // FK_MeteoStation_TerId_Ter_TerId
            if (Database.ConstraintExists("dbo.MeteoStation", "FK_MeteoStation_TerId_Ter_TerId "))
                Database.RemoveConstraint("dbo.MeteoStation", "FK_MeteoStation_TerId_Ter_TerId ");
            // MeteoStation can go once dbo.Meteo, its only referencing table here, is gone and its
            // own keys to ALO and Ter are removed.
            if (Database.TableExists("dbo.MeteoStation"))
                Database.RemoveTable("dbo.MeteoStation");

            // FK_MeteoScale_AloId_ALO_AloId
            if (Database.ConstraintExists("dbo.MeteoScale", "FK_MeteoScale_AloId_ALO_AloId"))
                Database.RemoveConstraint("dbo.MeteoScale", "FK_MeteoScale_AloId_ALO_AloId");
            // MeteoScale has no referencing tables here; only its key to ALO is removed first.
            if (Database.TableExists("dbo.MeteoScale"))
                Database.RemoveTable("dbo.MeteoScale");

            // The MeteoKPO trigger is dropped through raw SQL before its table; the IF EXISTS test
            // keeps this step from failing when the trigger is absent.
            Database.ExecuteNonQuery($@"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[MeteoKPO_AutoFireKPO]'))
                DROP TRIGGER [dbo].[MeteoKPO_AutoFireKPO]
                GO");

            // FK_DINRADIO_REFERENCE_METEOKPO
            if (Database.ConstraintExists("dbo.DinRadiogram", "FK_DINRADIO_REFERENCE_METEOKPO"))
                Database.RemoveConstraint("dbo.DinRadiogram", "FK_DINRADIO_REFERENCE_METEOKPO");

            // FK_MeteoKPO_AloId_ALO_AloId
            if (Database.ConstraintExists("dbo.MeteoKPO", "FK_MeteoKPO_AloId_ALO_AloId"))
                Database.RemoveConstraint("dbo.MeteoKPO", "FK_MeteoKPO_AloId_ALO_AloId");
            // FK_MeteoKPO_TerId_Ter_TerId
            if (Database.ConstraintExists("dbo.MeteoKPO", "FK_MeteoKPO_TerId_Ter_TerId "))
                Database.RemoveConstraint("dbo.MeteoKPO", "FK_MeteoKPO_TerId_Ter_TerId ");
            // MeteoKPO is dropped last, because dbo.Meteo and dbo.DinRadiogram referenced it.
            // DinRadiogram itself stays and loses only that key.
            if (Database.TableExists("dbo.MeteoKPO"))
                Database.RemoveTable("dbo.MeteoKPO");
		}

		/// <summary>
		/// Undoes Apply in three steps whose order matters: drop the Meteo tables, drop the now
		/// empty schema, then recreate each old dbo table that does not already exist.
		/// </summary>
		public void Revert()
		{
			// Удаляем таблицы Meteo, если они были созданы до вызова метода отката
			if (Database.TableExists("Meteo.MeteostationALO"))
				Database.RemoveTable("Meteo.MeteostationALO");
			if (Database.TableExists("Meteo.MeteostationLeshoz"))
				Database.RemoveTable("Meteo.MeteostationLeshoz");
			if (Database.TableExists("Meteo.MeteostationTer"))
				Database.RemoveTable("Meteo.MeteostationTer");
			// The link tables are dropped before Meteoscale and Meteostation, because their keys
			// point at those two.
			if (Database.TableExists("Meteo.MeteostationMeteoscale"))
				Database.RemoveTable("Meteo.MeteostationMeteoscale");
			if (Database.TableExists("Meteo.Meteoscale"))
				Database.RemoveTable("Meteo.Meteoscale");
			if (Database.TableExists("Meteo.Meteo"))
				Database.RemoveTable("Meteo.Meteo");
			if (Database.TableExists("Meteo.MeteoHourly"))
				Database.RemoveTable("Meteo.MeteoHourly");
			// Meteostation is removed last of the Meteo tables, because every other Meteo table
			// except Meteoscale references it.
			if (Database.TableExists("Meteo.Meteostation"))
				Database.RemoveTable("Meteo.Meteostation");
			// DROP SCHEMA succeeds only on an empty schema, so it has to follow the removal of all
			// the Meteo tables.
			Database.ExecuteNonQuery($@"if exists (SELECT name FROM [sys].[schemas] where name = 'Meteo') DROP SCHEMA [Meteo]");


			// Создаём старые Meteoscale, MeteoStation, Meteo
			var createMeteo = !Database.TableExists("dbo.Meteo");
			// createMeteo is read before any table is created, so the keys at the end are added
			// only when this call created dbo.Meteo.
			if (createMeteo)
				Database.ExecuteNonQuery($@"SET ANSI_NULLS ON
                    GO

                    SET QUOTED_IDENTIFIER ON
                    GO

                    SET ANSI_PADDING ON
                    GO

                    CREATE TABLE [dbo].[Meteo](
	                    [id] [char](10) NOT NULL,
	                    [id_meteostation] [char](10) NOT NULL,
	                    [id_meteoKPO] [char](10) NOT NULL,
	                    [nKPO] [numeric](1, 0) NULL,
	                    [nKPP] [numeric](8, 0) NULL,
	                    [nOsadki] [numeric](4, 1) NULL,
	                    [nTemperatura] [numeric](3, 1) NULL,
	                    [nRosa] [numeric](3, 1) NULL,
	                    [nVeter] [numeric](2, 0) NULL,
	                    [dEdit] [datetime] NULL,
	                    [Forecast] [bit] NOT NULL,
                     CONSTRAINT [PK_METEO] PRIMARY KEY NONCLUSTERED 
                    (
	                    [id] ASC
                    )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                    ) ON [PRIMARY]

                    GO

                    SET ANSI_PADDING OFF
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Погода' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Meteo'
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'N' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Meteo'
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Meteo'
                    GO

                    ALTER TABLE [dbo].[Meteo] ADD  DEFAULT ((0)) FOR [Forecast]
                    GO");

            // MeteoKPO's keys reference dbo.ALO and dbo.Ter, so both of those tables must exist
            // when this runs.
            if (!Database.TableExists("dbo.MeteoKPO"))
                Database.ExecuteNonQuery($@"SET ANSI_NULLS ON
                    GO

                    SET QUOTED_IDENTIFIER ON
                    GO

                    SET ANSI_PADDING ON
                    GO

                    CREATE TABLE [dbo].[MeteoKPO](
	                    [id] [char](10) NOT NULL,
	                    [dDate] [smalldatetime] NOT NULL,
	                    [nKPO] [numeric](1, 0) NULL,
	                    [nKPP] [numeric](8, 0) NULL,
	                    [lAvtKPO] [bit] NULL,
	                    [lAvtKPP] [bit] NULL,
	                    [dEdit] [datetime] NULL,
	                    [nKrat] [numeric](2, 1) NULL,
	                    [AloId] [uniqueidentifier] NULL,
	                    [TerId] [uniqueidentifier] NULL,
                     CONSTRAINT [PK_METEOKPO] PRIMARY KEY NONCLUSTERED 
                    (
	                    [id] ASC
                    )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                    ) ON [PRIMARY]

                    GO

                    SET ANSI_PADDING OFF
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Метео КПО' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'MeteoKPO'
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'N' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'MeteoKPO'
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'MeteoKPO'
                    GO

                    ALTER TABLE [dbo].[MeteoKPO]  WITH CHECK ADD  CONSTRAINT [FK_MeteoKPO_AloId_ALO_AloId] FOREIGN KEY([AloId])
                    REFERENCES [dbo].[ALO] ([AloId])
                    ON UPDATE CASCADE
                    GO

                    ALTER TABLE [dbo].[MeteoKPO] CHECK CONSTRAINT [FK_MeteoKPO_AloId_ALO_AloId]
                    GO

                    ALTER TABLE [dbo].[MeteoKPO]  WITH CHECK ADD  CONSTRAINT [FK_MeteoKPO_TerId_Ter_TerId] FOREIGN KEY([TerId])
                    REFERENCES [dbo].[Ter] ([TerId])
                    GO

                    ALTER TABLE [dbo].[MeteoKPO] CHECK CONSTRAINT [FK_MeteoKPO_TerId_Ter_TerId]
                    GO");

			// MeteoScale's AloId is NOT NULL and references dbo.ALO with ON UPDATE CASCADE.
			if (!Database.TableExists("dbo.MeteoScale"))
				Database.ExecuteNonQuery($@"SET ANSI_NULLS ON
                    GO

                    SET QUOTED_IDENTIFIER ON
                    GO

                    SET ANSI_PADDING ON
                    GO

                    CREATE TABLE [dbo].[MeteoScale](
	                    [id] [char](10) NOT NULL,
	                    [nDenBegin] [numeric](2, 0) NULL,
	                    [nMesBegin] [numeric](2, 0) NULL,
	                    [nDenEnd] [numeric](2, 0) NULL,
	                    [nMesEnd] [numeric](2, 0) NULL,
	                    [nKPO1] [numeric](5, 0) NULL,
	                    [nKPO2] [numeric](5, 0) NULL,
	                    [nKPO3] [numeric](5, 0) NULL,
	                    [nKPO4] [numeric](5, 0) NULL,
	                    [dEdit] [datetime] NULL,
	                    [AloId] [uniqueidentifier] NOT NULL,
                     CONSTRAINT [PK_METEOSCALE] PRIMARY KEY CLUSTERED 
                    (
	                    [id] ASC
                    )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                    ) ON [PRIMARY]

                    GO

                    SET ANSI_PADDING OFF
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Метеошкалы' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Meteoscale'
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'N' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Meteoscale'
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'Meteoscale'
                    GO

                    ALTER TABLE [dbo].[Meteoscale]  WITH CHECK ADD  CONSTRAINT [FK_Meteoscale_AloId_ALO_AloId] FOREIGN KEY([AloId])
                    REFERENCES [dbo].[ALO] ([AloId])
                    ON UPDATE CASCADE
                    GO

                    ALTER TABLE [dbo].[MeteoScale] CHECK CONSTRAINT [FK_MeteoScale_AloId_ALO_AloId]
                    GO");

			// MeteoWatch references dbo.Meteo, so it is created after Meteo in this sequence; if
			// dbo.Meteo already existed, the key binds to that existing table.
			if (!Database.TableExists("dbo.MeteoWatch"))
				Database.ExecuteNonQuery($@"SET ANSI_NULLS ON
                    GO

                    SET QUOTED_IDENTIFIER ON
                    GO

                    SET ANSI_PADDING ON
                    GO

                    CREATE TABLE [dbo].[MeteoWatch](
	                    [id] [char](10) NOT NULL,
	                    [id_meteo] [char](10) NOT NULL,
	                    [dDate] [smalldatetime] NULL,
	                    [nOsadki] [numeric](4, 1) NULL,
	                    [nTemperatura] [numeric](3, 1) NULL,
	                    [nRosa] [numeric](3, 1) NULL,
	                    [nVeter] [numeric](2, 0) NULL,
	                    [dEdit] [datetime] NULL,
	                    [nKPP_chg] [numeric](8, 0) NULL,
                     CONSTRAINT [PK_METEOWATCH] PRIMARY KEY NONCLUSTERED 
                    (
	                    [id] ASC
                    )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                    ) ON [PRIMARY]

                    GO

                    SET ANSI_PADDING OFF
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Данные локальных метеонаблюдений' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'MeteoWatch'
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'MeteoWatch'
                    GO

                    ALTER TABLE [dbo].[MeteoWatch]  WITH CHECK ADD  CONSTRAINT [FK_METEO_REFERENCE_METEO] FOREIGN KEY([id_meteo])
                    REFERENCES [dbo].[Meteo] ([id])
                    ON DELETE CASCADE
                    GO

                    ALTER TABLE [dbo].[MeteoWatch] CHECK CONSTRAINT [FK_METEO_REFERENCE_METEO]
                    GO");

			// MeteoStation defaults lAct to 1 and WeightCoef to 1; TerId is required and
			// references dbo.Ter.
			if (!Database.TableExists("dbo.MeteoStation"))
				Database.ExecuteNonQuery($@"SET ANSI_NULLS ON
                    GO

                    SET QUOTED_IDENTIFIER ON
                    GO

                    SET ANSI_PADDING ON
                    GO

                    CREATE TABLE [dbo].[MeteoStation](
	                    [id] [char](10) NOT NULL,
	                    [nCod] [numeric](5, 0) NOT NULL,
	                    [cName] [varchar](50) NOT NULL,
	                    [dEdit] [datetime] NULL,
	                    [lAct] [bit] NULL,
	                    [fShirota] [float] NULL,
	                    [fDolgota] [float] NULL,
	                    [WeightCoef] [decimal](5, 2) NULL,
	                    [AloId] [uniqueidentifier] NULL,
	                    [TerId] [uniqueidentifier] NOT NULL,
                     CONSTRAINT [PK_METEOSTATION] PRIMARY KEY CLUSTERED 
                    (
	                    [id] ASC
                    )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                    ) ON [PRIMARY]

                    GO

                    SET ANSI_PADDING OFF
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'Caption', @value=N'Метеостанции' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'MeteoStation'
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'DumpType', @value=N'N' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'MeteoStation'
                    GO

                    EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'D' , @level0type=N'SCHEMA',@level0name=N'dbo', @level1type=N'TABLE',@level1name=N'MeteoStation'
                    GO

                    ALTER TABLE [dbo].[MeteoStation]  WITH CHECK ADD  CONSTRAINT [FK_MeteoStation_AloId_ALO_AloId] FOREIGN KEY([AloId])
                    REFERENCES [dbo].[ALO] ([AloId])
                    ON UPDATE CASCADE
                    GO

                    ALTER TABLE [dbo].[MeteoStation] CHECK CONSTRAINT [FK_MeteoStation_AloId_ALO_AloId]
                    GO

                    ALTER TABLE [dbo].[MeteoStation]  WITH CHECK ADD  CONSTRAINT [FK_MeteoStation_TerId_Ter_TerId] FOREIGN KEY([TerId])
                    REFERENCES [dbo].[Ter] ([TerId])
                    GO

                    ALTER TABLE [dbo].[MeteoStation] CHECK CONSTRAINT [FK_MeteoStation_TerId_Ter_TerId]
                    GO

                    ALTER TABLE [dbo].[MeteoStation] ADD  DEFAULT ((1)) FOR [lAct]
                    GO

                    ALTER TABLE [dbo].[MeteoStation] ADD  CONSTRAINT [DF_MeteoStation_WeightCoef]  DEFAULT ((1)) FOR [WeightCoef]
                    GO");

			// dbo.Meteo references MeteoKPO and MeteoStation, so its foreign keys are added once both exist.
			if (createMeteo)
				Database.ExecuteNonQuery($@"ALTER TABLE [dbo].[Meteo]  WITH CHECK ADD  CONSTRAINT [FK_METEO_REFERENCE_METEOKPO] FOREIGN KEY([id_meteoKPO])
                    REFERENCES [dbo].[MeteoKPO] ([id])
                    ON DELETE CASCADE
                    GO

                    ALTER TABLE [dbo].[Meteo] CHECK CONSTRAINT [FK_METEO_REFERENCE_METEOKPO]
                    GO

                    ALTER TABLE [dbo].[Meteo]  WITH CHECK ADD  CONSTRAINT [FK_METEO_REFERENCE_METEOSTA] FOREIGN KEY([id_meteostation])
                    REFERENCES [dbo].[MeteoStation] ([id])
                    ON DELETE CASCADE
                    GO

                    ALTER TABLE [dbo].[Meteo] CHECK CONSTRAINT [FK_METEO_REFERENCE_METEOSTA]
                    GO");
		}

		#region PRIVATE METHODS

		/// <summary>
		/// Получить целочисленное значение int без NULL. Если NULL, то вернуть значение по умолчанию
		/// </summary>
		/// <param name="num"></param>
		/// <param name="defVal"></param>
		/// <returns></returns>
		private int GetIntOrDefault(int? num, int defVal = 1)
		{
			// Example: null with the default of 1 gives 1, and 7 gives 7; Apply relies on this to
			// fill missing day and month parts.
			return num ?? defVal;
		}

		/// <summary>
		/// Both a null reference and any value whose text is not an integer give null; DBNull has
		/// empty text and so also gives null. A value written with a fraction, such as 5.5, gives
		/// null rather than a rounded number.
		/// </summary>
		private int? ParseIntWithNulls(object obj)
		{
			if (obj == null) 
			{
				return null;
			}

			var tmp = obj.ToString();
			int intVal;
			
			if (!int.TryParse(tmp, out intVal)) 
			{
				return null;
			} 
			
			// Reached only when TryParse succeeded, so this returns the same number as intVal.
			return int.Parse(tmp);
		}

		/// <summary>
		/// Same pattern for decimal: a null reference, DBNull's empty text or unparsable text all
		/// give null. The text is parsed with the current culture's number format.
		/// </summary>
		private decimal? ParseDecimalWithNulls(object obj)
		{
			if (obj == null)
			{
				return null;
			}

			var tmp = obj.ToString();
			decimal decimalVal;

			if (!decimal.TryParse(tmp, out decimalVal))
			{
				return null;
			}

			return decimal.Parse(tmp);
		}

		/// <summary>
		/// bool.TryParse accepts True and False in any letter case, which is the text a bit column
		/// read as bool produces; a value whose text is 1 or 0 gives null.
		/// </summary>
		private bool? ParseBoolWithNulls(object obj)
		{
			if (obj == null)
			{
				return null;
			}

			var tmp = obj.ToString();
			bool boolVal;

			if (!bool.TryParse(tmp, out boolVal))
			{
				return null;
			}

			return bool.Parse(tmp);
		}

		/// <summary>
		/// A null reference or DBNull gives null; a uniqueidentifier value gives its standard text,
		/// which parses back into the same Guid.
		/// </summary>
		private Guid? ParseGuidWithNulls(object obj)
		{
			if (obj == null)
			{
				return null;
			}

			var tmp = obj.ToString();
			Guid guidVal;

			if (!Guid.TryParse(tmp, out guidVal))
			{
				return null;
			}

			return Guid.Parse(tmp);
		}

		#endregion
	}
}
