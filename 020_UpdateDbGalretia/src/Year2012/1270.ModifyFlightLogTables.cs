/*
 * Clears all rows from three Yasen flight-log tables, then adds DateModify to FlightLog and Number
 * to the landing-point and work-plan tables. Revert removes the three columns but does not bring
 * back the deleted rows.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// Переделка таблиц бортового журнала
	/// </summary>
	[Migration(1270)]
	public class v1270ModifyFlightLogTables : IMigration
	{
		public ITransformationProvider Database { get; set; }
		public string Name
		{
			get { return "Обновление таблиц бортового журнала"; }
		}

		SchemaQualifiedObjectName flightLog = new SchemaQualifiedObjectName
		{
			Schema = "Yasen",
			Name = "FlightLog"
		};

		SchemaQualifiedObjectName flightLogLandingPoint = new SchemaQualifiedObjectName
		{
			Schema = "Yasen",
			Name = "FlightLogLandingPoint"
		};

		SchemaQualifiedObjectName flightLogWorkPlan = new SchemaQualifiedObjectName
		{
			Schema = "Yasen",
			Name = "FlightLogWorkPlan"
		};

		public void Apply()
		{
			// Delete with no condition removes every row; the two detail tables are emptied before
			// FlightLog itself.
			Database.Delete(flightLogLandingPoint);
			Database.Delete(flightLogWorkPlan);
			Database.Delete(flightLog);

			Database.AddColumn(flightLog, new Column("DateModify", ColumnType.DateTime()));
			Database.AddColumn(flightLogLandingPoint, new Column("Number", ColumnType.Int16()));
			Database.AddColumn(flightLogWorkPlan, new Column("Number", ColumnType.Int16()));
		}

		public void Revert()
		{
			Database.RemoveColumn(flightLog, "DateModify");
			Database.RemoveColumn(flightLogLandingPoint, "Number");
			Database.RemoveColumn(flightLogWorkPlan, "Number");
		}
	}
}
