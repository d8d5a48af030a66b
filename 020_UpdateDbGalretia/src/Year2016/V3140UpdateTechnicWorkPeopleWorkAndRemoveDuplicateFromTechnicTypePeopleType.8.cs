using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    public partial class V3140UpdateTechnicWorkPeopleWorkAndRemoveDuplicateFromTechnicTypePeopleType : IMigration
    {
    }
}
