using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1080 : IMigration
    {
    }
}
