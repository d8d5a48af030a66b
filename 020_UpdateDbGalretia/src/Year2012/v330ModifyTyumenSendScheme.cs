/*
 * Adds a TerId column to RNK, fills it from rn_kod, and links it to Ter.ter.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.y2012.Helpers;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(330)]
	public class v330ModifyTyumenSendScheme : IMigration
	{
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Добавление связи RNK и Ter"; }
		}

		public void Apply()
		{
			// The TrackChange_RNK trigger is dropped, if present, before RNK is changed; Revert
			// does not recreate it.
			Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_RNK]'))
DROP TRIGGER [dbo].[TrackChange_RNK]");

			Database.AddColumn("RNK", new Column("TerId", new ColumnType(DbType.AnsiStringFixedLength, 5), ColumnProperty.Null));

			// Order matters because later updates overwrite earlier ones: '71168000000' gets '71',
			// then '71100', then '71140'.
			Database.ExecuteScalar(@"update RNK set TerId=left(rn_kod,2)");
			Database.ExecuteScalar(@"update RNK set TerId='71100' where left(rn_kod,3) = '711'");
			Database.ExecuteScalar(@"update RNK set TerId='71140' where rn_kod in ('71168000000','71166000000','71163000000','71160000000','71158000000','71153000000')");

			Database.ChangeColumn("RNK", "TerId", new ColumnType(DbType.AnsiStringFixedLength, 5), true);
			

			Database.AddForeignKey("FK_Ter_Ter_TerId", "RNK", "TerId", "Ter", "ter");
		}

		public void Revert()
		{
			// The key is removed before the column it uses.
			Database.RemoveConstraint("RNK", "FK_Ter_Ter_TerId");
			Database.RemoveColumn("RNK", "TerId");
		}
	}
}
