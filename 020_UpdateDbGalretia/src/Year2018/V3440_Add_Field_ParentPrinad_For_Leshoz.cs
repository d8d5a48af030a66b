/*
 * Adds a precision-3 numeric column ParentPrinad to dbo.Leshoz and a foreign key from that column
 * to dbo.Prinad.pri_kpri. Each step in Apply is guarded by an existence check, so a partly applied
 * run can be repeated. Revert works in reverse order, constraint before column, because a column
 * cannot be dropped while a constraint depends on it.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2018
{
    [Migration(3440)]
    public class v3440_Add_Field_ParentPrinad_For_Leshoz : IMigration
    {
        private readonly SchemaQualifiedObjectName leshoz = new SchemaQualifiedObjectName() { Name = "Leshoz", Schema = "dbo"};
        private readonly SchemaQualifiedObjectName prinad = new SchemaQualifiedObjectName() { Name = "Prinad", Schema = "dbo" };
        private const string parentPrinad = "ParentPrinad";
        private const string prinadField = "pri_kpri";
        private const string foreingKey = "FK_Leshoz_ParentPrinad__Prinad_pri_kpri";


        public ITransformationProvider Database { get; set; }

        public void Apply()
        {
            // The column has to exist before the foreign key that is declared on it.
            if(!Database.ColumnExists(leshoz, parentPrinad))
                Database.AddColumn(leshoz, new Column(parentPrinad, new ColumnType(DbType.VarNumeric, 3)));

            if (!Database.ConstraintExists(leshoz, foreingKey))
            {
                Database.AddForeignKey(foreingKey, leshoz, parentPrinad, prinad, prinadField);
            }
        }

        public void Revert()
        {
            if(Database.ConstraintExists(leshoz, foreingKey))
                Database.RemoveConstraint(leshoz, foreingKey);

            if (Database.ColumnExists(leshoz, parentPrinad))
                Database.RemoveColumn(leshoz, parentPrinad);
        }

        public string Name
        {
            get { return "Добавление родителя принадлежности для лесничеств"; }
        }
    }
}
