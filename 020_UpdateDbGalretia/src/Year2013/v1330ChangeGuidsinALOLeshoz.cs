/*
 * Migration 1330 replaces the GUID keys of the ALO and Leshoz dictionaries, and of
 * Yasen.PeopleType and Yasen.TechnicType, with values computed from each row's old id and its
 * year. For the last two tables, the row's territory code also goes into the computation. Apply
 * first disables a trigger on MeteoKPO and drops every foreign key that points at ALO.AloId or
 * Leshoz.LeshozId, so ids can be rewritten one value at a time. ConvertGuidforTable rewrites each
 * referencing column before the dictionary's own key, because it finds the year by joining on the
 * dictionary's current ids. Afterwards the foreign keys are re-created, the Leshoz reference
 * columns are redeclared as Guid and the trigger is re-enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1330)]
    public class v1330ChangeGuidsinALOLeshoz : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменение Guids в справочник ALO, Leshoz, PeopleType, TechnicType."; }
        }

        /// <summary>
        /// FlightLog lives in the Yasen schema: RemoveConstraint takes this qualified name, while
        /// the conversion and AddForeignKey calls use the "Yasen.FlightLog" string joined from its
        /// parts.
        /// </summary>
        private readonly SchemaQualifiedObjectName FlightLog = new SchemaQualifiedObjectName(){Name = "FlightLog", Schema = "Yasen"};

        public void Apply()
        {
            // Stays off for the whole of Apply so that rewriting MeteoKPO.AloId does not fire it;
            // the last statement turns it back on.
            Database.ExecuteNonQuery("DISABLE TRIGGER [dbo].[MeteoKPO_AutoFireKPO] ON [dbo].[MeteoKPO]");

            // Every foreign key on ALO.AloId and Leshoz.LeshozId must be gone before any value
            // changes, since each update rewrites one id in one table and parent and child
            // disagree until both are converted.
            Database.RemoveConstraint("Fires", "FK_Fires_AloId_ALO_AloId");
            Database.RemoveConstraint("MeteoScale", "FK_MeteoScale_AloId_ALO_AloId");
            Database.RemoveConstraint("Nalet", "FK_Nalet_AloId_ALO_AloId");
            Database.RemoveConstraint("NaletOsmotr", "FK_NaletOsmotr_AloId_ALO_AloId");
            Database.RemoveConstraint("Material", "FK_Material_AloId_ALO_AloId");
            Database.RemoveConstraint("MeteoStation", "FK_MeteoStation_AloId_ALO_AloId");
            Database.RemoveConstraint("DinLS", "FK_DinLS_AloId_ALO_AloId");
            Database.RemoveConstraint("MeteoKPO", "FK_MeteoKPO_AloId_ALO_AloId");
            Database.RemoveConstraint("Leshoz", "FK_Leshoz_AloId_ALO_AloId");
            Database.RemoveConstraint(FlightLog, "FK_FlightLog_ALO");
            Database.RemoveConstraint(FlightLog, "FK_FlightLog_ALO1");
            Database.RemoveConstraint("Fires", "FK_Fires_LeshozId_Leshoz_LeshozId");
            Database.RemoveConstraint("Fires", "FK_Fires_LesvoId_Leshoz_LeshozId");
            Database.RemoveConstraint("Les_21_OIP", "FK_Les_21_OIP_LeshozId_Leshoz_LeshozId");
            Database.RemoveConstraint("Les_22_OIP", "FK_Les_22_OIP_LeshozId_Leshoz_LeshozId");
            Database.RemoveConstraint("Les_Meteo_Equip", "FK_Les_Meteo_Equip_LeshozId_Leshoz_LeshozId");
            Database.RemoveConstraint("Les_Oper_LV", "FK_Les_Oper_LV_LeshozId_Leshoz_LeshozId");
            Database.RemoveConstraint("Yasen.LeshozPart", "FK_LeshozPart_LeshozId_Leshoz_LeshozId");

            // Order matters: the year is found by joining to ALO on its current key, so all
            // referencing tables, Leshoz.AloId included, are converted while ALO still holds the
            // old ids, and ALO's own key comes last.
            ConvertGuidforTable("Fires", "AloId", "ALO", "AloId");
            ConvertGuidforTable("MeteoScale", "AloId", "ALO", "AloId");
            ConvertGuidforTable("Nalet", "AloId", "ALO", "AloId");
            ConvertGuidforTable("NaletOsmotr", "AloId", "ALO", "AloId");
            ConvertGuidforTable("Material", "AloId", "ALO", "AloId");
            ConvertGuidforTable("MeteoStation", "AloId", "ALO", "AloId");
            ConvertGuidforTable("DinLS", "AloId", "ALO", "AloId");
            ConvertGuidforTable("MeteoKPO", "AloId", "ALO", "AloId");
            ConvertGuidforTable("Leshoz", "AloId", "ALO", "AloId");
            ConvertGuidforTable(FlightLog.Schema + "." + FlightLog.Name, "AbId", "ALO", "AloId");
            ConvertGuidforTable(FlightLog.Schema + "." + FlightLog.Name, "AoId", "ALO", "AloId");
            ConvertGuidforTable("ALO", "AloId", "ALO", "AloId");

            // Same rule for Leshoz: Fires, the Les_ tables and Yasen.LeshozPart first,
            // Leshoz.LeshozId last; the Leshoz.AloId change above does not touch this join on
            // LeshozId.
            ConvertGuidforTable("Fires", "LeshozId", "Leshoz", "LeshozId");
            ConvertGuidforTable("Fires", "LesvoId", "Leshoz", "LeshozId");
            ConvertGuidforTable("Les_21_OIP", "LeshozId", "Leshoz", "LeshozId");
            ConvertGuidforTable("Les_22_OIP", "LeshozId", "Leshoz", "LeshozId");
            ConvertGuidforTable("Les_Meteo_Equip", "LeshozId", "Leshoz", "LeshozId");
            ConvertGuidforTable("Les_Oper_LV", "LeshozId", "Leshoz", "LeshozId");
            ConvertGuidforTable("Yasen.LeshozPart", "LesvoId", "Leshoz", "LeshozId");
            ConvertGuidforTable("Leshoz", "LeshozId", "Leshoz", "LeshozId");

            // No constraints were dropped for these two tables; they have their own handling for
            // ids that collide.
            ConvertGuidInPeopleTechnic();

            // Recreated under the same names; the two ForeignKeyConstraint arguments vary by key,
            // e.g. FlightLog's AbId key uses Restrict and NoAction while most ALO keys use
            // NoAction and Cascade.
            Database.AddForeignKey("FK_Fires_AloId_ALO_AloId", "Fires", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_MeteoScale_AloId_ALO_AloId", "MeteoScale", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Nalet_AloId_ALO_AloId", "Nalet", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_NaletOsmotr_AloId_ALO_AloId", "NaletOsmotr", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Material_AloId_ALO_AloId", "Material", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_MeteoStation_AloId_ALO_AloId", "MeteoStation", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_DinLS_AloId_ALO_AloId", "DinLS", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_MeteoKPO_AloId_ALO_AloId", "MeteoKPO", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_FlightLog_ALO", FlightLog.Schema + "." + FlightLog.Name, "AbId", "ALO", "AloId", ForeignKeyConstraint.Restrict, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_FlightLog_ALO1", FlightLog.Schema + "." + FlightLog.Name, "AoId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_Leshoz_AloId_ALO_AloId", "Leshoz", "AloId", "ALO", "AloId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);

            Database.AddForeignKey("FK_Fires_LeshozId_Leshoz_LeshozId", "Fires", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_Fires_LesvoId_Leshoz_LeshozId", "Fires", "LesvoId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_Les_21_OIP_LeshozId_Leshoz_LeshozId", "Les_21_OIP", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Les_22_OIP_LeshozId_Leshoz_LeshozId", "Les_22_OIP", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Les_Meteo_Equip_LeshozId_Leshoz_LeshozId", "Les_Meteo_Equip", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Les_Oper_LV_LeshozId_Leshoz_LeshozId", "Les_Oper_LV", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_LeshozPart_LeshozId_Leshoz_LeshozId", "Yasen.LeshozPart", "LesvoId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);

            // Runs after the keys are back, redeclaring the Leshoz reference columns as Guid with
            // the flag set to true.
            Database.ChangeColumn("Fires", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Les_21_OIP", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Les_22_OIP", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Les_Meteo_Equip", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Les_Oper_LV", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Yasen.LeshozPart", "LesvoId", ColumnType.Guid(), true);

            Database.ExecuteNonQuery("ENABLE TRIGGER [dbo].[MeteoKPO_AutoFireKPO] ON [dbo].[MeteoKPO]");
        }

        /// <summary>
        /// Rewrites one id column of tableName for each value that matches a row of dictionaryName,
        /// using that row's year and no territory code; values without a matching dictionary row,
        /// nulls included, are left as they are because of the inner join.
        /// </summary>
        private void ConvertGuidforTable(String tableName, String columnName, String dictionaryName, String dictionaryColumnName)
        {
            var result = new List<dynamic>();

            // Grouping by id and year gives one row per distinct value, e.g. 500 Fires rows
            // sharing ten ALO ids give ten updates. Names are spliced in unquoted, so
            // Yasen.FlightLog yields Yasen.FlightLog.AbId in the select list.
            using (IDataReader dataReader = Database.ExecuteReader(String.Format("select {0}.{1}, a.year from {0} inner join {2} as a on {0}.{1} = a.{3} group by {0}.{1}, a.Year", tableName, columnName, dictionaryName, dictionaryColumnName)))
            {
                // The reader is drained into the list and disposed before any update runs, so no
                // update is issued while it is open.
                while (dataReader.Read())
                {
                    // The id is turned into a trimmed string so getNewGuid can parse it.
                    result.Add(new { oldId = dataReader[columnName].ToString().Trim(), year = dataReader["year"] });
                }
            }

            result.ForEach(x =>
                {
                    // Converted from dynamic at runtime: the year value from the reader must be
                    // convertible to Int16 or this assignment throws.
                    Int16 year = x.year;
                    String oldId = x.oldId;
                       
                    // One statement per distinct old id rewrites every row in the table that
                    // carries it.
                    Database.ExecuteNonQuery(String.Format("update {0} set {1}='{2}' where {1}='{3}'", tableName, columnName, getNewGuid(oldId, year, null), oldId));
                });
        }

        /// <summary>
        /// Rekeys Yasen.PeopleType, then Yasen.TechnicType, with the same steps, passing each row's
        /// territory code as well as its year to getNewGuid.
        /// </summary>
        private void ConvertGuidInPeopleTechnic()
        {
            var result = new List<dynamic>();

            // The left join keeps rows without a territory; their ter arrives as DBNull, which the
            // as-cast below turns into null.
            using (IDataReader dataReader = Database.ExecuteReader(String.Format("select PeopleTypeId, Ter.ter, PeopleType.Year from Yasen.PeopleType left outer join Ter on PeopleType.TerId = Ter.TerId")))
            {
                while (dataReader.Read())
                {
                    result.Add(new { oldId = dataReader["PeopleTypeId"].ToString().Trim(), year = dataReader["year"], codTer = dataReader["ter"] });
                }
            }

            result.ForEach(x =>
            {
                Int16 year = x.year;
                String oldId = x.oldId;
                String ter = x.codTer as String;
                Guid newGuid = getNewGuid(oldId, year, ter);

                // Rows whose id already equals the computed value skip the collision check; the
                // final update then sets the id to itself.
                if (oldId != newGuid.ToString())
                {
                    var flag = false;

                    // While the computed id is already used by a row, a random GUID replaces the
                    // source id and a new target is derived from it. Example: A maps to B, B
                    // exists, random R maps to C, C is free, so the row goes from A to R and then
                    // from R to C.
                    while (Convert.ToInt32(Database.ExecuteScalar(String.Format("select COUNT(PeopleTypeId) from Yasen.PeopleType where PeopleTypeId = '{0}'", newGuid.ToString()))) > 0)
                    {
                        oldId = Guid.NewGuid().ToString();
                        newGuid = getNewGuid(oldId, year, ter);
                        flag = true;
                    }

                    // Renaming the row to the random id first is what lets the final update, which
                    // matches on oldId, find it.
                    if (flag)
                    {
                        String previousId = x.oldId;
                        Database.ExecuteNonQuery(String.Format("update Yasen.PeopleType set PeopleTypeId='{0}' where PeopleTypeId='{1}'", oldId, previousId));
                    }
                } 
                
                Database.ExecuteNonQuery(String.Format("update Yasen.PeopleType set PeopleTypeId='{0}' where PeopleTypeId='{1}'", newGuid, oldId));
            });

            // TechnicType goes through the same read, collision and rename steps against its own
            // table.
            result = new List<dynamic>();

            using (IDataReader dataReader = Database.ExecuteReader(String.Format("select TechnicTypeId, Ter.ter, TechnicType.Year from Yasen.TechnicType left outer join Ter on TechnicType.TerId = Ter.TerId")))
            {
                while (dataReader.Read())
                {
                    result.Add(new { oldId = dataReader["TechnicTypeId"].ToString().Trim(), year = dataReader["year"], codTer = dataReader["ter"] });
                }
            }

            result.ForEach(x =>
            {
                Int16 year = x.year;
                String oldId = x.oldId;
                String ter = x.codTer as String;
                Guid newGuid = getNewGuid(oldId, year, ter);

                if (oldId != newGuid.ToString())
                {
                    var flag = false;

                    while (Convert.ToInt32(Database.ExecuteScalar(String.Format("select COUNT(TechnicTypeId) from Yasen.TechnicType where TechnicTypeId = '{0}'", newGuid.ToString()))) > 0)
                    {
                        oldId = Guid.NewGuid().ToString();
                        newGuid = getNewGuid(oldId, year, ter);
                        flag = true;
                    }

                    if (flag)
                    {
                        String previousId = x.oldId;
                        Database.ExecuteNonQuery(String.Format("update Yasen.TechnicType set TechnicTypeId='{0}' where TechnicTypeId='{1}'", oldId, previousId));
                    }
                } 
                
                Database.ExecuteNonQuery(String.Format("update Yasen.TechnicType set TechnicTypeId='{0}' where TechnicTypeId='{1}'", newGuid, oldId));
            });
        }

        /// <summary>
        /// Parses the stored id string, which throws FormatException if it is not a GUID, and
        /// leaves the mapping to PriravoDictionaryHelper.GetGuidForYearAndTer; ter is null for ALO
        /// and Leshoz.
        /// </summary>
        private Guid getNewGuid(String oldGuid, Int16 year, String ter)
        {
            Guid oldGuidGuid = new Guid(oldGuid);

            Guid newGuid = PriravoDictionaryHelper.GetGuidForYearAndTer(oldGuidGuid, year, ter);

            return newGuid;
        }

        public void Revert()
        {
           
        }
    }
}
