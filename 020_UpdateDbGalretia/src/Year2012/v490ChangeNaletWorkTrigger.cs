/*
 * Migration 490 redefines the NaletDateEnd trigger on NaletWork. After any insert, update or
 * delete, each affected Nalet row gets DateEnd set to its dPolet plus the total nTime of its
 * NaletWork rows, counted as minutes. ALTER TRIGGER needs the trigger to exist already. Revert
 * leaves the new definition in place.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(490)]
    public class v490ChangeNaletWorkTrigger: IMigration
    {
        #region Implementation of IMigration
        
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Изменить триггер NaletWork"; }
        }

        public void Apply()
        {
            // Hours and leftover minutes are added separately: a total nTime of 150 gives @nTime 2
            // and @nMins 30, so a dPolet of 10:00 yields 12:30. Inserts and updates take ids from
            // inserted. A pure delete has an empty inserted table, so it walks distinct ids from
            // deleted and recomputes from the rows that remain. When none remain, the sums are
            // null and DateEnd becomes null.
            Database.ExecuteNonQuery(
@"
ALTER TRIGGER [dbo].[NaletDateEnd] 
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
	declare cur_ins cursor for select distinct id_nalet from deleted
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
END
");
        }

        public void Revert()
        {
        }
        #endregion
    }
}
