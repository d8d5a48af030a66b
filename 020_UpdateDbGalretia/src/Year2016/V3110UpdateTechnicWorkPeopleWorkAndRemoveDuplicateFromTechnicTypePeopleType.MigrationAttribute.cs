using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3110)]
    public partial class V3110UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {
    }
}
