/*
 * Migration 2840 renames ALO rows for year 2015 that match one alo_bzo code, setting both the full
 * and the short name.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
	[Migration(2840)]
	public class V2840FixALOForTuva : IMigration
	{

		#region IMigration Members

        public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Корректировка справочника лесничеств для Тывы"; }
		}

		public void Apply()
		{
            // The Year filter leaves rows of other years that share this alo_bzo value unchanged.
            Database.ExecuteNonQuery(@"
UPDATE ALO
SET alo_name = 'Кызылское авиаотделение', alo_sokr = 'Кызылское а/о'
WHERE alo_bzo = '350601' AND Year = 2015
");
		}

		public void Revert()
		{
			
		}

		#endregion
	}
}
