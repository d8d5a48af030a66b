/*
 * Changes column types in the Yasen TechnicType and PeopleType tables and in dbo.ISDMFire. For
 * each type table, the unique index over code, name, territory and year is dropped first, the code
 * column becomes a three-digit numeric and Name a 200-character string, and the index is then
 * rebuilt. cCod_lx in ISDMFire becomes a fixed 10-character ANSI string. Revert follows the same
 * drop, alter, rebuild order to restore a 500-character Name and a 6-character cCod_lx.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012 {

  /// <remarks>Изменяем типы полей в таблице TechnicType, PeopleType и ISDMFire</remarks>
  [Migration(220)]
  public class v220AlterTableTechnicTypePeopleTypeISDMFire : IMigration {
    private SchemaQualifiedObjectName TechnicType = new SchemaQualifiedObjectName {Name = "TechnicType", Schema = "Yasen"};
    private SchemaQualifiedObjectName PeopleType = new SchemaQualifiedObjectName {Name = "PeopleType", Schema = "Yasen"};
    private SchemaQualifiedObjectName ISDMFire = new SchemaQualifiedObjectName {Name="ISDMFire",Schema="dbo"};

    public ITransformationProvider Database { get; set; }

    public string Name {
      get { return "Изменение типов полей в таблице TechnicType, PeopleType, ISDMFire"; }
    }

    /// <summary>
    /// The index covers SrCode and Name, so it is dropped before they change and recreated
    /// afterwards with the same name and columns.
    /// </summary>
    public void Apply() {
      //TechnicType
      Database.RemoveIndex("IX_TechnicType_SrCode_Name_TerId_Year", TechnicType);
      Database.ChangeColumn(TechnicType, "SrCode", new ColumnType(DbType.VarNumeric, 3, 0), true);
      Database.ChangeColumn(TechnicType, "Name", new ColumnType(DbType.String, 200), true);
      // Rebuilt as unique, so creating it fails if two rows share code, name, territory and year
      // after the change.
      Database.AddIndex("IX_TechnicType_SrCode_Name_TerId_Year", true, TechnicType, new [] {"SrCode", "Name", "TerId", "Year"});
      //PeopleType
      Database.RemoveIndex("IX_PeopleType_TipCode_Name_TerId_Year", PeopleType);
      Database.ChangeColumn(PeopleType, "TipCode", new ColumnType(DbType.VarNumeric, 3, 0), true);
      Database.ChangeColumn(PeopleType, "Name", new ColumnType(DbType.String, 200), true);
      Database.AddIndex("IX_PeopleType_TipCode_Name_TerId_Year", true, PeopleType, new [] {"TipCode", "Name", "TerId", "Year"});

      // Widens the code from 6 to 10 characters; Revert sets it back to 6.
      Database.ChangeColumn(ISDMFire, "cCod_lx", new ColumnType(DbType.AnsiStringFixedLength, 10), false);
    }

    /// <summary>
    /// Mirrors Apply in the same order, but passes false as the last ChangeColumn argument for the
    /// code columns and restores Name to 500 characters.
    /// </summary>
    public void Revert() {
      Database.RemoveIndex("IX_TechnicType_SrCode_Name_TerId_Year", TechnicType);
      Database.ChangeColumn(TechnicType, "SrCode", new ColumnType(DbType.VarNumeric, 3, 0), false);
      Database.ChangeColumn(TechnicType, "Name", new ColumnType(DbType.String, 500), true);
      Database.AddIndex("IX_TechnicType_SrCode_Name_TerId_Year", true, TechnicType, new [] {"SrCode", "Name", "TerId", "Year"});
      Database.RemoveIndex("IX_PeopleType_TipCode_Name_TerId_Year", PeopleType);
      Database.ChangeColumn(PeopleType, "TipCode", new ColumnType(DbType.VarNumeric, 3, 0), false);
      Database.ChangeColumn(PeopleType, "Name", new ColumnType(DbType.String, 500), true);
      Database.AddIndex("IX_PeopleType_TipCode_Name_TerId_Year", true, PeopleType, new [] {"TipCode", "Name", "TerId", "Year"});
      Database.ChangeColumn(ISDMFire, "cCod_lx", new ColumnType(DbType.AnsiStringFixedLength, 6), false);
    }
  }
}
