/*
 * Marks this class as migration number 2700; it holds a settable Database provider and returns a
 * fixed Russian name.
 */
using ELNOVIK.Migrator.Framework;
using Ionic.Zip;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2700)]
    public partial class v2700FillOktmoAltai : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Заполнение ОКТМО Алтай"; }
        }
    }
}
