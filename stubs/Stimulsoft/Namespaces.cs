// Stand-in for the Stimulsoft.Base and Stimulsoft.Report.Chart namespaces (Stimulsoft Reports, not
// served by any registry); nothing of them is called, only their usings stand.
namespace Stimulsoft.Base { internal class StiNamespace { } }
namespace Stimulsoft.Report.Chart { internal class StiNamespace { } }
namespace Stimulsoft.Report.StiEnums { internal class StiNamespace { } }
