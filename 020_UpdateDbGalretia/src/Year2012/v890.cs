/*
 * Adds a non-null DateAdded column to dbo.Fires and back-fills it from
 * dbo.GetFireFirstDinamikDate. It then installs a trigger that stamps inserted rows and restores
 * the old value on updates. Apply and Revert each disable ISS_DETrigger_Fires, if it exists,
 * around their changes and enable it again at the end.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(890)]
    public class v890 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        #region IMigration

        public string Name
        {
            get { return "Добавление поля DateAdded в таблицу Fires"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery(
@"
if exists(select * from sys.objects where name='ISS_DETrigger_Fires')
	Disable trigger dbo.ISS_DETrigger_Fires on dbo.Fires");


            // The getdate() default fills every existing row here, which satisfies NOT NULL before
            // the back-fill below.
            Database.ExecuteNonQuery(
@"ALTER TABLE dbo.Fires ADD
DateAdded smalldatetime NOT NULL CONSTRAINT DF_Fires_DateAdded DEFAULT getdate()");

            // The range keeps values inside smalldatetime, which ends at 2079-06-06. Rows outside
            // the range get the 1971 date in the next update. Rows where the function returns NULL
            // match neither update and keep the default date.
            Database.ExecuteNonQuery(
@"
update Fires set DateAdded = ISNULL(dbo.GetFireFirstDinamikDate(id), cast('01-01-1971' as smalldatetime))
where dbo.GetFireFirstDinamikDate(id) Between '01-01-1971' and '01-01-2079'
");

            Database.ExecuteNonQuery(
@"
update Fires set DateAdded = cast('01-01-1971' as smalldatetime)
where dbo.GetFireFirstDinamikDate(id) not Between '01-01-1971' and '01-01-2079'
");

            // The deleted table has rows only on an UPDATE, and then any changed DateAdded is put
            // back to its old value. On an INSERT, the new rows get getdate(), which replaces any
            // value supplied.
            Database.ExecuteNonQuery(
@"
Create TRIGGER dbo.KeepFireDateAddedOriginal
	ON  dbo.Fires
	AFTER INSERT,UPDATE 
AS 
BEGIN
	if(select count(*) from deleted ) > 0
		update Fires set DateAdded = (select top 1 d.DateAdded from deleted d where d.id = Fires.id) where id in (select id from deleted) and Fires.DateAdded <> (select top 1 d.DateAdded from deleted d where d.id = Fires.id)
	else
		update Fires set DateAdded = getdate() where id in (select id from inserted)
END
");

            Database.ExecuteNonQuery(
@"
if exists(select * from sys.objects where name='ISS_DETrigger_Fires')
	enable trigger dbo.ISS_DETrigger_Fires on dbo.Fires
");

        }

        public void Revert()
        {
            Database.ExecuteNonQuery(
@"
if exists(select * from sys.objects where name='ISS_DETrigger_Fires')
	Disable trigger dbo.ISS_DETrigger_Fires on dbo.Fires");


            Database.ExecuteNonQuery(
@"drop TRIGGER dbo.KeepFireDateAddedOriginal");

            Database.RemoveColumn("Fires", "DateAdded");

            Database.ExecuteNonQuery(
@"
if exists(select * from sys.objects where name='ISS_DETrigger_Fires')
	enable trigger dbo.ISS_DETrigger_Fires on dbo.Fires
");
        }
        #endregion
    }
}
