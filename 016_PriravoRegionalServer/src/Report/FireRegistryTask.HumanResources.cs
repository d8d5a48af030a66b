/*
 * Builds two label-to-count tables for a fire report from a fire's number output, one for
 * personnel and one for equipment. The constructor fills both, adding department rows to the
 * equipment table first and added technics after them.
 */
namespace Priravo.Regional.Server.Report
{
    class FireRegistryTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
    {
        public class ReportFireViewModel : Priravo.Common.ViewModel.FireViewModel
        {
            public System.Collections.Generic.Dictionary<string, int?> PeopleCount { get; private set; }
            public ReportFireViewModel(Torsalin.Enums.CoordinatesFormatEnum coordinatesFormat, Priravo.Common.Model.Adjustments.FireNumberOutput fireNumber, bool detailed, System.Collections.Generic.List<Priravo.Common.Model.CorrectionData.EmergencyObject.EmergencyObjectData.StructuralData.Boundary> boundaries, Priravo.Common.ViewModel.ViewModelNSI nsi, System.Collections.Generic.IReadOnlyCollection<Priravo.Server.Handbook.Model.Object> objects, System.Collections.Generic.IReadOnlyCollection<Priravo.Server.Handbook.Model.ObjectGroup> objectGroups, System.Collections.Generic.IReadOnlyCollection<Priravo.Server.Handbook.Model.ObjectKind> objectKinds)
            {
                PeopleCount = new System.Collections.Generic.Dictionary<string, int?>();
                TechnicCount = new System.Collections.Generic.Dictionary<string, int?>();
                // A null department list just leaves those rows out. A department under another is
                // keyed as its name, a hyphen and the parent's name, and a repeated key makes Add
                // throw.
                if (fireNumber.HumanResources.DepartmentsBySuppliers != null)
                    foreach (var item in fireNumber.HumanResources.DepartmentsBySuppliers)
                        TechnicCount.Add(item.Department.SubordinateToDepartment == null ? $"{item.Department.NAME}" : $"{item.Department.NAME}-{item.Department.SubordinateToDepartment.NAME}", item.Count.AsInteger(0));
                PeopleCount.Add("Весь личный состав", fireNumber.HumanResources.PersonCount.AsInteger(0));
                // The sum covers PeopleCount as it stands, which holds only the row just added, so
                // a total of 12 gives 12 here too.
                var pc = 0;
                foreach (var item in PeopleCount.Values) pc += item.AsInteger(0);
                PeopleCount.Add("Из них привлечено спасателей", pc);
                // Technic names share keys with the department labels, so a clash throws.
                foreach (var item in fireNumber.AddedTechnics) TechnicCount.Add(item.Technic.NAME, item.Count.AsInteger(0));
            }

            public System.Collections.Generic.Dictionary<string, int?> TechnicCount { get; private set; }
        }
    }
}
