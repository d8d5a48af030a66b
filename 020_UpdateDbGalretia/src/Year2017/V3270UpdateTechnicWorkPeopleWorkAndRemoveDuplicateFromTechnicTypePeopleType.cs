/*
 * Merges duplicate 2017 rows of Yasen.PeopleType and of Yasen.TechnicType into one kept row per
 * group, and moves the references from the removed rows to the kept one. Apply sends two T-SQL
 * batches through ExecuteNonQuery, people first and technic second. Each batch opens its own
 * transaction, walks a cursor over the duplicated groups and, for each group, repoints the
 * referencing tables before deleting the surplus type rows. Revert is empty, so the merge cannot
 * be undone through the migrator.
 */
using ELNOVIK.Migrator.Framework;


namespace UpdateDb.Galretia.Year2017
{
    [Migration(3270)]
    public class V3270UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {
        public string Name
        {
            get { return "Обновление TechnicWork, PeopleWork, удаление дублирующихся записей в таблицах TechnicType, PeopleType"; }
        }
        #region Accessors
        public ITransformationProvider Database { get; set; }
        #endregion

        public void Apply()
        {
            // Merges 2017 PeopleType duplicates. For each duplicated (Name, TipCode) pair, the row
            // with the earliest DateModify is kept as canonical. That candidate is chosen by
            // both TipCode and Name.
            var q = @" BEGIN TRANSACTION
	                    /*==  Входящие параметры  ===============================================*/
	                    DECLARE @year NUMERIC(4,0) = 2017;
	                    DECLARE @tipCode NUMERIC(3,0);
                      DECLARE @tipName nvarchar(200);
                      DECLARE @PeopleTypeId uniqueidentifier;

	                    /*=======================================================================*/
	                    DECLARE @cursor CURSOR;
                      SET @cursor = CURSOR SCROLL
                      FOR SELECT	zu.*,
                                  (	SELECT	TOP 1 ypt1.PeopleTypeId 
                                      FROM	Yasen.PeopleType ypt1 
                                      WHERE	ypt1.Year = @year AND 
                                            ypt1.TipCode = zu.TipCode AND
                                            ypt1.Name = zu.Name 
                                      ORDER BY ypt1.DateModify )
                            FROM	(	SELECT	distinct ypt.Name, ypt.TipCode
                                      FROM	Yasen.PeopleType ypt
                                      WHERE ypt.Year = @year
                                      GROUP BY ypt.Name, ypt.TipCode
                                      HAVING COUNT (*) >1  
                                  ) zu
	                    OPEN @cursor
  
                      FETCH NEXT FROM @cursor INTO @tipName, @tipCode, @PeopleTypeId;
    
	                    WHILE @@FETCH_STATUS = 0
                      BEGIN
		                    UPDATE Yasen.AvailabilityPeople
    	                    SET PeopleTypeId = @PeopleTypeId
                          WHERE PeopleTypeId in (	SELECT	ypt.PeopleTypeId 
                                                    FROM	Yasen.PeopleType ypt 
                                                    WHERE	ypt.Year = @year AND 
                                                          ypt.TipCode = @tipCode AND 
                                                          ypt.Name = @tipName AND
                                                          ypt.PeopleTypeId != @PeopleTypeId )

		                    UPDATE Yasen.PeopleWork
    	                    SET PeopleTypeId = @PeopleTypeId
                          WHERE PeopleTypeId in (	SELECT	ypt.PeopleTypeId 
                                                    FROM	Yasen.PeopleType ypt 
                                                    WHERE	ypt.Year = @year AND 
                                                          ypt.TipCode = @tipCode AND 
                                                          ypt.Name = @tipName AND
                                                          ypt.PeopleTypeId != @PeopleTypeId )

		                    UPDATE Yasen.TechnicWork
    	                    SET PeopleTypeId = @PeopleTypeId
                          WHERE PeopleTypeId in (	SELECT	ypt.PeopleTypeId 
                                                    FROM	Yasen.PeopleType ypt 
                                                    WHERE	ypt.Year = @year AND 
                                                          ypt.TipCode = @tipCode AND 
                                                          ypt.Name = @tipName AND
                                                          ypt.PeopleTypeId != @PeopleTypeId )
                                      
                        DELETE FROM	Yasen.PeopleType  
                          WHERE	Year = @year AND 
                                TipCode = @tipCode AND 
                                Name = @tipName AND
                                PeopleTypeId != @PeopleTypeId    
    
	                      FETCH NEXT FROM @cursor INTO @tipName, @tipCode, @PeopleTypeId;
                      END    

                    COMMIT TRANSACTION ";
            // The cursor yields zu.Name, zu.TipCode and then the kept id, which is why FETCH fills
            // @tipName, @tipCode and @PeopleTypeId in that order. A group qualifies when at least
            // two 2017 rows share Name and TipCode. AvailabilityPeople, PeopleWork and TechnicWork
            // are repointed before the DELETE, so those tables are left holding only the kept id.
            // For example, three 2017 rows named X with TipCode 5 and DateModify of the 1st, 3rd
            // and 2nd: the row from the 1st is kept, references to the other two move to it, and
            // those two are deleted. Rows of other years are untouched.
            Database.ExecuteNonQuery(q);

            // Same procedure for Yasen.TechnicType, grouped by Name and SrCode. The row with the
            // earliest DateModify is kept, AvailabilityTechnic and TechnicWork references move to
            // it, and the other rows of the group are deleted. The fetch order @srName, @srCode,
            // @TechnicTypeId follows zu.Name, zu.SrCode and the subquery.
            q = @" BEGIN TRANSACTION
	                /*==  Входящие параметры  ===============================================*/
	                DECLARE @year NUMERIC(4,0) = 2017;
	                DECLARE @srCode NUMERIC(3,0);
                  DECLARE @srName nvarchar(200);
                  DECLARE @TechnicTypeId uniqueidentifier;

	                /*=======================================================================*/
                  DECLARE @cursor CURSOR;
                  SET @cursor = CURSOR SCROLL
                  FOR SELECT	zu.*,
                              (	SELECT	TOP 1 tt1.TechnicTypeId 
                                  FROM	Yasen.TechnicType tt1 
                                  WHERE	tt1.Year = @year AND 
                                        tt1.SrCode = zu.SrCode AND
                                        tt1.Name = zu.Name                            
                                  ORDER BY tt1.DateModify )
                        FROM	(	SELECT	distinct tt.Name, tt.SrCode
                                  FROM	Yasen.TechnicType tt
                                  WHERE tt.Year = @year
                                  GROUP BY tt.Name, tt.SrCode
                                  HAVING COUNT (*) >1  
                              ) zu
                  OPEN @cursor

                  FETCH NEXT FROM @cursor INTO @srName, @srCode, @TechnicTypeId;

                  WHILE @@FETCH_STATUS = 0
                  BEGIN
    
                    UPDATE Yasen.AvailabilityTechnic
                      SET TechnicTypeId = @TechnicTypeId
                      WHERE TechnicTypeId in (	SELECT	tt.TechnicTypeId 
                                                  FROM	Yasen.TechnicType tt 
                                                  WHERE	tt.Year = @year AND 
                                                        tt.SrCode = @srCode AND 
                                                        tt.Name = @srName AND
                                                        tt.TechnicTypeId != @TechnicTypeId )

                    UPDATE Yasen.TechnicWork
                      SET TechnicTypeId = @TechnicTypeId
                      WHERE TechnicTypeId in (	SELECT	tt.TechnicTypeId 
                                                  FROM	Yasen.TechnicType tt 
                                                  WHERE	tt.Year = @year AND 
                                                        tt.SrCode = @srCode AND 
                                                        tt.Name = @srName AND
                                                        tt.TechnicTypeId != @TechnicTypeId )


                    DELETE FROM	Yasen.TechnicType  
                      WHERE	Year = @year AND 
                            srCode = @srCode AND 
                            Name = @srName AND
                            TechnicTypeId != @TechnicTypeId    

    
                  FETCH NEXT FROM @cursor INTO @srName, @srCode, @TechnicTypeId;
                  END    

                COMMIT TRANSACTION ";

            // This batch declares its own variables and cursor because T-SQL variables live only
            // for the batch that declares them. It changes TechnicTypeId columns, so it does not
            // overlap the PeopleTypeId changes made by the first batch.
            Database.ExecuteNonQuery(q);
        }

        /// <summary>
        /// Nothing is restored: the deleted duplicate rows and the old references are gone once
        /// Apply has run.
        /// </summary>
        public void Revert()
        {
        }
    }
}
