/*
 * Adds non-unique indexes on the foreign-key columns of four Yasen tables: AvailabilityAircraft,
 * AvailabilityPeople, AvailabilityTechnic and AvailabilityResources. Apply and Revert both start
 * with RemoveIndex, which drops each index only when IndexExists reports it for that table.
 * Running Apply again therefore rebuilds the same indexes instead of failing on existing names.
 * The name fields and the column fields below are paired one to one in each AddIndex call, so both
 * sides must be changed together.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{
    /// <summary>
    /// Создание индексов для FK-полей таблиц AvailabilityAircraft, AvailabilityPeople, AvailabilityTechnic
    /// </summary>
    [Migration(3590)]
    public class Index4AvailabilityXXX : IMigration
    {
        #region Свойства

        /// <summary>
        /// Schema-qualified table names; every index call passes one of them, which ties each index
        /// to a single table.
        /// </summary>
        private readonly SchemaQualifiedObjectName availabilityAircraft = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "AvailabilityAircraft" };
        private readonly SchemaQualifiedObjectName availabilityPeople = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "AvailabilityPeople" };
        private readonly SchemaQualifiedObjectName availabilityTechnic = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "AvailabilityTechnic" };
        /// <summary>
        /// AvailabilityResources is the table that holds TerId; the other three tables refer to it
        /// through AvailabilityResourcesId.
        /// </summary>
        private readonly SchemaQualifiedObjectName availabilityResources = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "AvailabilityResources" };
        /// <summary>
        /// Index names are scoped per table here: IX_AvailabilityResources goes on three tables and
        /// IX_FireFightingFormation on two. They are only distinct within a table, so every
        /// existence check and removal passes both the name and the table.
        /// </summary>
        private const string ix_AvailabilityResources = "IX_AvailabilityResources";    
        private const string ix_FireFightingFormation = "IX_FireFightingFormation";    
        private const string ix_Aircraft_Marka = "IX_Marka";    
        private const string ix_PeopleType = "IX_PeopleType";    
        private const string ix_TechnicType = "IX_TechnicType";    
        private const string ix_Ter = "IX_Ter";    

        /// <summary>
        /// Column names, matched by position to the index names above; for example IX_Marka covers
        /// MarkaId.
        /// </summary>
        private const string c_AvailabilityResources = "AvailabilityResourcesId";    
        private const string c_FireFightingFormation = "FireFightingFormationId";    
        private const string c_Aircraft_Marka = "MarkaId";    
        private const string c_PeopleType = "PeopleTypeId";       
        private const string c_TechnicType = "TechnicTypeId";       
        private const string c_Ter = "TerId";       

        #endregion

        #region Члены IMigration

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Индексы для FK-полей таблиц AvailabilityAircraft, AvailabilityPeople, AvailabilityTechnic"; }
        }

        /// <summary>
        /// Nine indexes in total: two on aircraft, three on people, three on technic and one on
        /// resources. The second argument is false for all of them.
        /// </summary>
        public void Apply()
        {
            // удалим индексы, если есть
            RemoveIndex();

            // Создадим индексы для полей FK
            Database.AddIndex(ix_Aircraft_Marka, false, availabilityAircraft, c_Aircraft_Marka);
            // Same name as the index on AvailabilityPeople and AvailabilityTechnic, but on a
            // different table, so the names do not clash.
            Database.AddIndex(ix_AvailabilityResources, false, availabilityAircraft, c_AvailabilityResources);

            Database.AddIndex(ix_AvailabilityResources, false, availabilityPeople, c_AvailabilityResources);
            Database.AddIndex(ix_PeopleType, false, availabilityPeople, c_PeopleType);
            Database.AddIndex(ix_FireFightingFormation, false, availabilityPeople, c_FireFightingFormation);

            Database.AddIndex(ix_AvailabilityResources, false, availabilityTechnic, c_AvailabilityResources);
            Database.AddIndex(ix_TechnicType, false, availabilityTechnic, c_TechnicType);
            Database.AddIndex(ix_FireFightingFormation, false, availabilityTechnic, c_FireFightingFormation);
            // This index goes on AvailabilityResources, a table not named in the class
            // description.
            Database.AddIndex(ix_Ter, false, availabilityResources, c_Ter);
        }

        /// <summary>
        /// Revert has no recorded state; it removes whichever of the nine indexes exist, so it also
        /// works when Apply stopped partway.
        /// </summary>
        public void Revert()
        {
            RemoveIndex();
        }

        #endregion

        /// <summary>
        /// Checks each index before removing it, so a missing index is skipped rather than raising
        /// an error. The list must mirror the nine AddIndex calls in Apply.
        /// </summary>
        private void RemoveIndex()
        {
            // удаление индексов
            if (Database.IndexExists(ix_Aircraft_Marka, availabilityAircraft)) Database.RemoveIndex(ix_Aircraft_Marka, availabilityAircraft);

            if (Database.IndexExists(ix_AvailabilityResources, availabilityAircraft)) Database.RemoveIndex(ix_AvailabilityResources, availabilityAircraft);

            if (Database.IndexExists(ix_AvailabilityResources, availabilityPeople)) Database.RemoveIndex(ix_AvailabilityResources, availabilityPeople);
            if (Database.IndexExists(ix_PeopleType, availabilityPeople)) Database.RemoveIndex(ix_PeopleType, availabilityPeople);
            if (Database.IndexExists(ix_FireFightingFormation, availabilityPeople)) Database.RemoveIndex(ix_FireFightingFormation, availabilityPeople);

            if (Database.IndexExists(ix_AvailabilityResources, availabilityTechnic)) Database.RemoveIndex(ix_AvailabilityResources, availabilityTechnic);
            if (Database.IndexExists(ix_TechnicType, availabilityTechnic)) Database.RemoveIndex(ix_TechnicType, availabilityTechnic);
            if (Database.IndexExists(ix_FireFightingFormation, availabilityTechnic)) Database.RemoveIndex(ix_FireFightingFormation, availabilityTechnic);

            if (Database.IndexExists(ix_Ter, availabilityResources)) Database.RemoveIndex(ix_Ter, availabilityResources);
        }

    }
}
