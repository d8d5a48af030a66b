/*
 * Migration 190 widens two unique indexes to include Year and adds a trigger on dbo.NaletWork that
 * keeps Nalet.DateEnd up to date. Apply drops the three-column unique indexes on Yasen.PeopleType
 * and Yasen.TechnicType and recreates them with Year as a fourth key column, then creates the
 * trigger. Revert swaps the indexes back and drops the trigger if it exists.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    //Добавление полей Year в индексы для таблиц PeopleType, TechnicType. Добавление триггера автовычисления времени прилета в таблицу NaletWork 
    [Migration(190)]
    public class v190AddYearToPeopleTechnicIndex : IMigration
    {
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Apply and Revert share these schema-qualified names, so both act on the same two tables.
        /// </summary>
        readonly SchemaQualifiedObjectName peopleType = new SchemaQualifiedObjectName { Name = "PeopleType", Schema = "Yasen" };
        readonly SchemaQualifiedObjectName technicType = new SchemaQualifiedObjectName { Name = "TechnicType", Schema = "Yasen" };

        public string Name
        {
            get { return "Добавление полей Year в индексы для таблиц PeopleType, TechnicType. Добавление триггера автовычисления времени прилета в таблицу NaletWork"; }
        }

        public void Apply()
        {
            // The old unique index goes first. The wider TipCode, Name, TerId, Year index then
            // lets rows that share the first three values coexist when their Year differs.
            Database.RemoveIndex("IX_PeopleType_TipCode_Name_TerId",peopleType);
            Database.RemoveIndex("IX_TechnicType_SrCode_Name_TerId", technicType);
            Database.AddIndex("IX_PeopleType_TipCode_Name_TerId_Year", true, peopleType, "TipCode", "Name", "TerId","Year");
            Database.AddIndex("IX_TechnicType_SrCode_Name_TerId_Year", true, technicType, "SrCode", "Name", "TerId","Year");
            // For each id_nalet, the trigger adds up nTime over all of that flight's NaletWork
            // rows and treats the total as minutes. It adds the whole hours and then the leftover
            // minutes to Nalet.dPolet and writes the result to DateEnd. Inserts and updates take
            // ids from inserted; deletes take them from deleted. Example: a total of 135 gives 2
            // hours 15 minutes, so a dPolet of 10:00 gives a DateEnd of 12:15.
            Database.ExecuteNonQuery(string.Format(@"CREATE TRIGGER [dbo].[NaletDateEnd] 
	ON  [dbo].[NaletWork] 
	AFTER INSERT, UPDATE,DELETE
AS 
BEGIN
	SET NOCOUNT ON;
Declare @id_nalet char(10), @nTime int, @nMins int, @dDate datetime, @dDateEnd datetime
if ( select count(*) from inserted) > 0
begin
	declare cur_ins cursor for select id_nalet from inserted
	open cur_ins
	fetch next from cur_ins into @id_nalet
	while @@fetch_status = 0
	begin
		select @nTime=sum(nTime)/60 from dbo.NaletWork where id_nalet=@id_nalet
		select @nMins = sum(nTime) % 60 from dbo.NaletWork where id_nalet=@id_nalet
		select @dDate = dPolet from Nalet where id = @id_nalet
		select @dDateEnd = dateadd(hour, @nTime, @dDate)
		select @dDateEnd = dateadd(minute, @nMins, @dDateEnd)
		update Nalet set DateEnd = @dDateEnd where id =  @id_nalet
		fetch next from cur_ins into @id_nalet
	end
	CLOSE cur_ins
	DEALLOCATE cur_ins
end
else
begin
	declare cur_ins cursor for select id_nalet from deleted
	open cur_ins
	fetch next from cur_ins into @id_nalet
	while @@fetch_status = 0
	begin
		select @nTime=sum(nTime)/60 from dbo.NaletWork where id_nalet=@id_nalet
		select @nMins = sum(nTime) % 60 from dbo.NaletWork where id_nalet=@id_nalet
		select @dDate = dPolet from Nalet where id = @id_nalet
		select @dDateEnd = dateadd(hour, @nTime, @dDate)
		select @dDateEnd = dateadd(minute, @nMins, @dDateEnd)
		update Nalet set DateEnd = @dDateEnd where id =  @id_nalet
		fetch next from cur_ins into @id_nalet
	end
	 CLOSE cur_ins
	DEALLOCATE cur_ins	
end
END"));
        }

        public void Revert()
        {
            Database.RemoveIndex("IX_PeopleType_TipCode_Name_TerId_Year", peopleType);
            Database.RemoveIndex("IX_TechnicType_SrCode_Name_TerId_Year", technicType);
            // The narrower unique indexes can only be recreated if no two rows now share TipCode,
            // Name and TerId with only Year differing.
            Database.AddIndex("IX_PeopleType_TipCode_Name_TerId", true, peopleType, "TipCode", "Name", "TerId");
            Database.AddIndex("IX_TechnicType_SrCode_Name_TerId", true, technicType, "SrCode", "Name", "TerId");
            // The existence check keeps Revert from failing when the trigger is not present.
            Database.ExecuteNonQuery(string.Format(@"IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[NaletDateEnd]'))
DROP TRIGGER [dbo].[NaletDateEnd]
GO
"));
        }
    }
}
