/*
 * Redefines trigger dbo.Fires_CodForestry, which migration 720 creates, with the same body: after
 * each insert or update of Fires, the rows in inserted get CodForestry '00'. ALTER TRIGGER fails
 * if the trigger is absent, and Revert does nothing.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// Изменение триггера
	/// </summary>
	[Migration(740)]
	public class v740ChangeTriggerFiresCodForestry : IMigration
	{
		#region IMigration Members

		public ITransformationProvider Database { get; set; }

		public string Name
		{
			get
			{
				return "Изменение триггера Fires_CodForestry";
			}
		}

		public void Apply()
		{
			Database.ExecuteNonQuery(@"
ALTER TRIGGER [dbo].[Fires_CodForestry]
	ON  [dbo].[Fires]
	AFTER INSERT, UPDATE
AS
BEGIN	
	if(select count(*) from inserted) > 0
	begin					
	 update Fires set CodForestry = '00' where id in (select id from inserted)    				
	end
END
");
		}

		public void Revert()
		{
		}

		#endregion
	}
}
