/*
 * Two parallel enums with identical members, IPPing and SQLServerPing, numbered 0 and 1 by
 * default.
 */
using Torsalin.Common.Querying;
using Torsalin.Common;
using Torsalin.Common.Net;
using System.Data.SqlClient;

namespace Torsalin.Server.Services.Routing {
    public enum RoutingTaskType {
        IPPing,
        SQLServerPing
    }
    public enum RoutingPointType {
        IPPing,
        SQLServerPing
    }
}
