using ELNOVIK.Migrator.Framework;
//TMPX using UpdateDb.Galretia.Utils;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1080 : IMigration
    {
    }
}
