namespace Torsalin.Common.Threading
{
}
