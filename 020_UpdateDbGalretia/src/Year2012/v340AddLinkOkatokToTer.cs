/*
 * Adds a TerId column to Okatok and fills it from code. It then installs a trigger that fills
 * TerId for new rows and links the column to Ter.ter with cascade rules.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace UpdateDb.Galretia.Year2012
{
	[Migration(340)]
	public class v340AddLinkOkatokToTer : IMigration
	{
		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get { return "Добавление связи Okatok и Ter"; }
		}

		public void Apply()
		{
			Database.CommandTimeOut = 600;

			// Drops TrackChange_Okatok if present; neither Apply nor Revert recreates it.
			Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TrackChange_Okatok]'))
DROP TRIGGER [dbo].[TrackChange_Okatok]");
			
			Database.AddColumn("Okatok", new Column("TerId", new ColumnType(DbType.AnsiStringFixedLength, 5), ColumnProperty.Null));

			// RNK_code_check stays disabled through the bulk updates, the trigger creation and the
			// key, and is enabled again as the last step.
			Database.ExecuteNonQuery(@"Disable TRIGGER RNK_code_check on Okatok;");

			// Two passes, as in migration 330: first the first two characters of code, then '711'
			// prefixes overwritten with '71100'.
			Database.ExecuteScalar(@"update Okatok set TerId=left(code,2)");
			Database.ExecuteScalar(@"update Okatok set TerId='71100' where left(code,3) = '711'");

			// After insert or update, rows still missing TerId get the first two characters of
			// code, with a '711' prefix mapped to '71100'; a TerId given explicitly is kept.
			Database.ExecuteNonQuery(@"
Create TRIGGER [dbo].[Okatok_set_terId] 
	ON  [dbo].[Okatok]
	AFTER INSERT, UPDATE
AS 
BEGIN
	if(select count(*) from inserted) > 0
		update Okatok set TerId = case when left(code,3) = '711' then '71100' else left(code,2) end where TerId is null and code in (select code from inserted where TerId is null)
END");

			Database.AddForeignKey("FK_Okatok_Ter_TerId", "Okatok", "TerId", "Ter", "ter", ForeignKeyConstraint.Cascade, ForeignKeyConstraint.Cascade);

			Database.ExecuteNonQuery(@"ENABLE TRIGGER RNK_code_check on Okatok;");
		}

		/// <summary>
		/// The trigger is removed first, then the key, then the column; RNK_code_check is not
		/// touched.
		/// </summary>
		public void Revert()
		{
			Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[Okatok_set_terId]'))
DROP TRIGGER [dbo].[Okatok_set_terId]");
			Database.RemoveConstraint("Okatok", "FK_Okatok_Ter_TerId");
			Database.RemoveColumn("Okatok", "TerId");
		}
	}
}
