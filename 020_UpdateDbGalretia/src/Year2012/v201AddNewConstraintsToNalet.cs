/*
 * Stores a message for the check constraint in _Constraints and adds a check to Nalet that dPolet
 * is not later than DateEnd; Revert removes both.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012 {
  /// <remarks>Добавление проверки в таблицу Nalet</remarks>
  [Migration(201)]
  public class v201AddNewConstraintsToNalet : IMigration {
    private static SchemaQualifiedObjectName nalet = new SchemaQualifiedObjectName {Name = "Nalet", Schema = "dbo"};
    private static SchemaQualifiedObjectName constraints = new SchemaQualifiedObjectName {Name = "_Constraints", Schema = "dbo"};

    public ITransformationProvider Database { get; set; }

    public string Name {
      get { return "Добавление проверки в таблицу Nalet"; }
    }

    public void Apply() {
      var columns = new[] {"name", "value"};
      var values = new[] {"CK_Nalet_dPolet_DateEnd", "Дата прилета должна быть меньше или равна дате вылета."};
      // The message row and the constraint share one name, and Revert deletes the row by that same
      // name.
      Database.Insert(constraints, columns, values);
      Database.AddCheckConstraint("CK_Nalet_dPolet_DateEnd", nalet, "([dPolet]<=[DateEnd])", false);
    }

    public void Revert() {
      Database.Delete(constraints, "name = 'CK_Nalet_dPolet_DateEnd'");
      Database.RemoveConstraint(nalet, "CK_Nalet_dPolet_DateEnd");
    }
  }
}
