namespace Torsalin.Common.Events.Interval
{
}
namespace Torsalin.Common.Events.Interval.Schedule
{
}
namespace Torsalin.Common.Events.Interval
{
}
namespace Torsalin.Common.Events.Interval.Schedule
{
}
