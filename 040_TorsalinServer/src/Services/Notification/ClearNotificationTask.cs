/*
 * Deletes notification rows dated on or before a cutoff and reports how many rows were deleted for
 * each type. ProcessRequest treats the request as the cutoff DateTime. It walks the Notification
 * type and each type listed under it, working on the table named by the type's core name plus
 * "_wr". All deletes run in one transaction scope and copy the deleted VersionID and id into
 * History.
 */
namespace Torsalin.Server.Services.Notification
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;

	using Torsalin.Common.EM.AuxiliaryClasses;
	using Torsalin.Common.EM.Objects;
	using Torsalin.Common.Querying;
	using Torsalin.Common.Reflection;
	using Torsalin.Server.Services.Processing.MessageDriven;
	using Torsalin.Server.Standard;
	using Torsalin.Server.Standard.SqlEntryPoint;
	using Torsalin.SqlProvider;

	public class ClearNotificationTask : MessageDrivenTask
	{

		#region Constructors

		public ClearNotificationTask()
		{
		}

		#endregion Constructors

		#region Methods

		protected override object ProcessRequest(object request)
		{
			object result;

			ClearNotificationResult clearNotificationResult;
			result = clearNotificationResult = new ClearNotificationResult(0,0,0,0);

			var notificationTypes = ServerData.DataModel.GetTypesByParent(EFGlobalObjectType.Notification);
			// The parent type is appended so that its own table is cleared along with the tables
			// of its subtypes.
			notificationTypes.Add(EFGlobalObjectType.Notification);

			var transaction = EMHelper.ExecuteInTransactionScope(
				ServerData.DataModel,
				ref result,
				() =>
				{
					try
					{
						foreach (var type in notificationTypes)
						{
							var coreName = GetCoreName(type);
							var table = "[" + coreName + "_wr]";

							var mt = string.Format(
								CultureInfo.InvariantCulture,
								"Select count(*) From {0}",
								table);

							// ExecuteScalar returns the row count, and Convert.ToBoolean maps 0 to
							// false, so an empty table gets no DELETE and no entry in the result.
							if (!Convert.ToBoolean(ServerData.DB.ExecuteScalar(mt)))
							{
								continue;
							}

							var parameter = new Dictionary<string, TypedObject>
							{
								{ "timeLimit", new TypedObject((DateTime)request, DbType.DateTime) }
							};

							var command = string.Format(
								CultureInfo.InvariantCulture,
								"DELETE {0} " +
								"OUTPUT DELETED.VersionID, DELETED.[id] INTO [History] " +
								"WHERE [Date] <= @timeLimit",
								table);

							var info = ServerData.DB.ExecuteNonquery(command, parameter);

							((ClearNotificationResult)result)[type.GUID] = info.RowsAffected;
						}
					}
					catch (Exception ex)
					{
						Log.Write("{0}:{1} {2}", this, ex.Message, ex.StackTrace);
						return false;
					}

					return true;
				});

			if (transaction != null)
			{
				transaction.Dispose();
			}

			return result;
		}

		#endregion Methods

	}
}
