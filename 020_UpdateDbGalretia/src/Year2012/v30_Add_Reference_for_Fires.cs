/*
 * Adds foreign keys from the Fires table to eleven lookup tables, one for each code column, and
 * removes them on revert. Each key joins a Fires column to the column of the same name in the
 * target table. Revert checks every constraint name before removing it, so it still runs when some
 * keys were never created or were already dropped.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(30, Ignore = false)]
	public class v30_Add_Reference_for_Fires : IMigration
	{
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Создание связей таблицы \"Пожары\""; }
		}

		public void Apply()
		{
			Database.AddForeignKey(
				"FK_Fires_pri_kpri_Prinad",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "pri_kpri" },
				new SchemaQualifiedObjectName() { Name = "Prinad" }, new[] { "pri_kpri" }, true);

			// This is a composite key. The columns pair up by position, so each Fires row must
			// match a Leshoz row on both cod_leshoz and cod_lesvo.
			Database.AddForeignKey(
				"FK_Fires_leshoz_Leshoz",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "cod_leshoz", "cod_lesvo" },
				new SchemaQualifiedObjectName() { Name = "Leshoz" }, new[] { "cod_leshoz", "cod_lesvo" }, true);

			Database.AddForeignKey(
				"FK_Fires_zon_kod_Zona",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "zon_kod" },
				new SchemaQualifiedObjectName() { Name = "Zona" }, new[] { "zon_kod" }, true);

			// alo_bzo is also the property name of one of the DataOwnerQuery rows seeded in
			// migration 290.
			Database.AddForeignKey(
				"FK_Fires_alo_bzo_ALO",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "alo_bzo" },
				new SchemaQualifiedObjectName() { Name = "ALO" }, new[] { "alo_bzo" }, true);

			// Unlike the other ten calls, this one passes no trailing true flag.
			Database.AddForeignKey(
				"FK_Fires_pr_kod_Prich",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "pr_kod" },
				new SchemaQualifiedObjectName() { Name = "Prich" }, new[] { "pr_kod" });

			Database.AddForeignKey(
				"FK_Fires_spo_kod_Spob",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "spo_kod" },
				new SchemaQualifiedObjectName() { Name = "Spob" }, new[] { "spo_kod" }, true);

			Database.AddForeignKey(
				"FK_Fires_les_kod_Les",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "les_kod" },
				new SchemaQualifiedObjectName() { Name = "Les" }, new[] { "les_kod" }, true);

			Database.AddForeignKey(
				"FK_Fires_pok_kod_Pokrov",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "pok_kod" },
				new SchemaQualifiedObjectName() { Name = "Pokrov" }, new[] { "pok_kod" }, true);

			Database.AddForeignKey(
				"FK_Fires_zem_kod_Zem",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "zem_kod" },
				new SchemaQualifiedObjectName() { Name = "Zem" }, new[] { "zem_kod" }, true);

			// Okatok is keyed on code; migration 340 later gives Okatok a TerId derived from that
			// same code.
			Database.AddForeignKey(
				"FK_Fires_code_Okatok",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "code" },
				new SchemaQualifiedObjectName() { Name = "Okatok" }, new[] { "code" }, true);

			// rn_kod links each fire to an RNK row; migration 330 later gives RNK a TerId derived
			// from rn_kod.
			Database.AddForeignKey(
				"FK_Fires_rn_kod_RNK",
				new SchemaQualifiedObjectName() { Name = "Fires" }, new[] { "rn_kod" },
				new SchemaQualifiedObjectName() { Name = "RNK" }, new[] { "rn_kod" }, true);
		}

		public void Revert()
		{
			// Every removal is guarded by ConstraintExists, so a missing key is skipped instead of
			// stopping the rest. All of the constraints live on Fires, and none depends on
			// another, so the order of removal does not matter.
			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_pri_kpri_Prinad"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_pri_kpri_Prinad");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_leshoz_Leshoz"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_leshoz_Leshoz");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_cod_lesvo_Leshoz"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_cod_lesvo_Leshoz");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_zon_kod_Zona"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_zon_kod_Zona");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_alo_bzo_ALO"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_alo_bzo_ALO");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_pr_kod_Prich"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_pr_kod_Prich");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_spo_kod_Spob"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_spo_kod_Spob");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_les_kod_Les"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_les_kod_Les");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_pok_kod_Pokrov"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_pok_kod_Pokrov");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_zem_kod_Zem"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_zem_kod_Zem");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_code_Okatok"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_code_Okatok");

			if (Database.ConstraintExists(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_rn_kod_RNK"))
				Database.RemoveConstraint(new SchemaQualifiedObjectName() { Name = "Fires" }, "FK_Fires_rn_kod_RNK");
		}
	}
}
