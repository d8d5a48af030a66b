/*
 * Registers thirteen forestry codes, 06480 through 06492, in dbo.Leshoz as migration 710, with two
 * rows per code. The cod_lesvo '00' row carries the district name and the cod_lesvo '01' row is
 * named 'Земли поселения'. Apply checks each (cod_leshoz, cod_lesvo) pair with a count query and
 * inserts only when the count is zero, so a repeated run, or a database that already holds some of
 * the rows, gets just the missing ones. Revert deletes both cod_lesvo values for each of the
 * thirteen codes. Both methods work through the Database property, which must be set before either
 * is called.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// Добавление записей в таблицу лесничеств о новых районах
	/// </summary>
	[Migration(710)]
	public class v710AddRowsToLeshozUlanUde : IMigration
	{
		/// <summary>
		/// Target table for the inserts and deletes, qualified with the dbo schema; the count
		/// queries in Apply name the table without a schema.
		/// </summary>
		SchemaQualifiedObjectName Leshoz = new SchemaQualifiedObjectName
			{
				Name = "Leshoz",
				Schema = "dbo"
			};
		#region IMigration Members

		/// <summary>
		/// Provider through which every query, insert and delete in this class runs; it is null
		/// until assigned, so Apply and Revert need it set first.
		/// </summary>
		public ITransformationProvider Database { get; set; }

		/// <summary>
		/// Human-readable title of the migration; it returns a constant and does not touch the
		/// data.
		/// </summary>
		public string Name
		{
			get
			{
				return "Добавление лесничеств для Республики Бурятия";
			}
		}

		/// <summary>
		/// Each of the 26 blocks follows one pattern: format a count query for one key pair,
		/// convert the scalar result with Convert.ToInt32, and call Insert with the same nine
		/// column names when the result is 0. Values line up with columns by position, so cod_avia
		/// and zon_kod get null in every row, while Prinad, ter and act take the same strings '7',
		/// '81' and '1' throughout.
		/// </summary>
		public void Apply()
		{
			// Example of the guard: for key ('06492', '00') the formatted query is select count(*)
			// from Leshoz where cod_leshoz='06492' and cod_lesvo='00'. A result of 0 leads to the
			// insert below, while 1 or more skips it, so this method never adds a second row for
			// an existing key.
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06492", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
				                new[] { "06492", "00", "7", "81251000000", "Тункинский район", null, "81", "1", null });
			// Second row of the 06492 pair: it has the same cod_leshoz and Rn as the row above,
			// with cod_lesvo '01' and the name 'Земли поселения'. The two guards are independent,
			// so either row of a pair can be added without the other.
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06492", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06492", "01", "7", "81251000000", "Земли поселения", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06491", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06491", "00", "7", "81235000000", "Муйский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06491", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06491", "01", "7", "81235000000", "Земли поселения", null, "81", "1", null });
			// Blocks run in descending code order, from 06492 down to 06480. Each check and each
			// insert is a separate call, so a failure part way leaves the earlier rows in place
			// unless the calls are wrapped in a transaction.
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06490", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06490", "00", "7", "81248000000", "Селенгинский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06490", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06490", "01", "7", "81248000000", "Земли поселения", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06489", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06489", "00", "7", "81245000000", "Северо-Байкальский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06489", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06489", "01", "7", "81245000000", "Земли поселения", null, "81", "1", null });
			// Rn is shared inside a pair; for example, both 06488 rows carry 81242000000.
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06488", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06488", "00", "7", "81242000000", "Прибайкальский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06488", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06488", "01", "7", "81242000000", "Земли поселения", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06487", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06487", "00", "7", "81236000000", "Мухоршибирский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06487", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06487", "01", "7", "81236000000", "Земли поселения", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06486", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06486", "00", "7", "81233000000", "Кяхтинский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06486", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06486", "01", "7", "81233000000", "Земли поселения", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06485", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06485", "00", "7", "81224000000", "Кабанский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06485", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06485", "01", "7", "81224000000", "Земли поселения", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06484", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06484", "00", "7", "81221000000", "Закаменский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06484", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06484", "01", "7", "81221000000", "Земли поселения", null, "81", "1", null });
			// Across pairs only cod_leshoz, Rn and the '00' row's name_lesh change; cod_lesvo
			// selects the row inside a pair, and the remaining five columns repeat unchanged.
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06483", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06483", "00", "7", "81218000000", "Заиграевский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06483", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06483", "01", "7", "81218000000", "Земли поселения", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06482", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06482", "00", "7", "81212000000", "Джидинский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06482", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06482", "01", "7", "81212000000", "Земли поселения", null, "81", "1", null });
			// Rn does not follow code order: 06482 has 81212000000 while 06481 has 81215000000, so
			// one value cannot be derived from the other.
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06481", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06481", "00", "7", "81215000000", "Еравнинский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06481", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06481", "01", "7", "81215000000", "Земли поселения", null, "81", "1", null });
			// Last pair, 06480. After its two guarded inserts, Apply has added up to 26 rows, or
			// none if every pair already existed.
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06480", "00"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06480", "00", "7", "81203000000", "Баргузинский район", null, "81", "1", null });
			if (Convert.ToInt32(Database.ExecuteScalar(String.Format("select count(*) from Leshoz where cod_leshoz='{0}' and cod_lesvo='{1}'", "06480", "01"))) == 0)
				Database.Insert(Leshoz, new[] { "cod_leshoz", "cod_lesvo", "Prinad", "Rn", "name_lesh", "cod_avia", "ter", "act", "zon_kod" },
                                new[] { "06480", "01", "7", "81203000000", "Земли поселения", null, "81", "1", null });
		}

		/// <summary>
		/// Removes both rows of each of the thirteen codes by key alone, whether Apply inserted
		/// them or they were present before; a code with no matching rows deletes nothing.
		/// </summary>
		public void Revert()
		{
			// Each where clause matches cod_lesvo '00' or '01' for one cod_leshoz, so one call
			// removes up to two rows. The codes are hard-coded and must stay in step with the
			// inserts in Apply.
			Database.Delete(Leshoz, "cod_leshoz='06492' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06491' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06490' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06489' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06488' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06487' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06486' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06485' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06484' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06483' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06482' and (cod_lesvo='00' or cod_lesvo='01')");
			Database.Delete(Leshoz, "cod_leshoz='06481' and (cod_lesvo='00' or cod_lesvo='01')");
			// Final code, 06480, mirroring the last pair inserted in Apply.
			Database.Delete(Leshoz, "cod_leshoz='06480' and (cod_lesvo='00' or cod_lesvo='01')");
		}

		#endregion
	}
}
