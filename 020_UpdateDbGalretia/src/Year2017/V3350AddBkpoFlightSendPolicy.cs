/*
 * Adds one send rule linking the _MessageType row whose cTable is 'BKPOFlight' to abonent group 29
 * with cSendParent '$all'. Revert deletes that rule again by its fixed id.
 */
using UpdateDb.Galretia.Year2012;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2017
{
    [Migration(3350)]
    public class V3350AddBkpoFlightSendPolicy : IMigration
    {
        public void Apply()
        {
            // The NOT EXISTS guard lets Apply run twice without a duplicate, because a second run
            // finds the rule and inserts nothing. When no _MessageType row has cTable
            // 'BKPOFlight', the subquery gives NULL, the equality test matches nothing, and the
            // insert is attempted with a NULL nMsgType.
            Database.ExecuteNonQuery(@"
								if NOT EXISTS(SELECT * FROM [dbo].[_MessageTypeAbonent]
										Where nMsgType = (select top 1 [id]  from dbo._MessageType where cTable = 'BKPOFlight') AND
										nAbonentGroup = 29 AND
										cSendParent = '$all')
								INSERT INTO [dbo].[_MessageTypeAbonent]
											([nMsgType]
											,[nAbonentGroup]
											,[cSendParent]
											,[id])
								 VALUES
								 ((select top 1 [id]  from dbo._MessageType where cTable = 'BKPOFlight')
								 ,29
								 ,'$all'
								 ,'Xr*усU5Бv/')");
        }

        public void Revert()
        {
			// Matches only on the fixed id that Apply inserts. An equal rule stored under another
			// id is left in place.
			Database.ExecuteNonQuery(@"Delete From [dbo].[_MessageTypeAbonent] Where id = 'Xr*усU5Бv/'");
        }

        public string Name
        {
            get { return "Добавление правил отправки BKPOFlight абонентам"; }
        }
        public ITransformationProvider Database { get; set; }
	}
}
