/*
 * Renames the _ChannelSub row with id 14 to 'Интернет соединение', and Revert sets it back to
 * 'Inet 1'.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
	[Migration(3650)]
	public class v3650ChangeInetChannelName : IMigration
	{
		#region Implementation of IMigration

		public void Apply()
		{
			// ExecuteScalar runs the UPDATE here; no result is read.
			Database.ExecuteScalar("update [dbo].[_ChannelSub] set cName = 'Интернет соединение' where id = 14");
		}

		public void Revert()
		{
			Database.ExecuteScalar("update [dbo].[_ChannelSub] set cName = 'Inet 1' where id = 14");
		}

		#endregion

		#region Properties

		/// <summary>Возваращет или задает Database</summary>
		public ITransformationProvider Database { get; set; }
		public string Name
		{
			get { return "Изменить название интернет канала"; }
		}

		#endregion
	}
}
