/*
 * An async result whose Dispose override does no cleanup.
 */
using System.ServiceModel;

namespace Torsalin.Common.Querying
{
    public class AsyncResultDone<RT> : AsyncResultBase<RT, object>
    {
        protected override void Dispose(bool disposing)
        {
        }
    }
}
