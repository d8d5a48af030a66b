/*
 * Sets lShowInQueue to 0 for each _MessageType whose cTable matches 'avia%temp', such as
 * 'avia_temp' or 'aviatemp'. It also runs a replace over every _Abonent cName. Revert does
 * nothing.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(560)]
    public class v560BlockSendAviaTemp : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Запрет передачи таблиц avia_temp"; }
        }
        
        public void Apply()
        {
            Database.ExecuteNonQuery("update _MessageType set lShowInQueue=0 where cTable like 'avia%temp'");
            Database.ExecuteNonQuery("update _Abonent set cName=replace(cName,'','/')");
        }

        public void Revert()
        {
        }
    }
}
