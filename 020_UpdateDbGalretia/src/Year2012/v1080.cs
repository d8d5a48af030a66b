/*
 * Supplies the database provider slot and fixed display name for one part of a partial migration
 * class.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1080 : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            // Returns the same Russian title on every read, roughly "adding forestries for ДВФО".
            get { return "Добавление лесничеств для ДВФО"; }
        }
    }
}
