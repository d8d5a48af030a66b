/*
 * Starts a data import by passing each incoming message, as a download request, to the registered
 * IISDMManagerImport service.
 */
using Priravo.Common.Model;
using Torsalin.Server.Services.Processing.MessageDriven;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    public class ISDMImportStartTask : MessageDrivenTask
    {
        protected override object ProcessRequest(object request)
        {
            // A message that is not an IsdmDownloadRequest makes this cast throw
            // InvalidCastException, so no import starts.
            Torsalin.ReferenceCollector.RC.Get<IISDMManagerImport>().StartImportData((IsdmDownloadRequest)request);
            // No result value comes back for the message.
            return null;
        }
    }
}
