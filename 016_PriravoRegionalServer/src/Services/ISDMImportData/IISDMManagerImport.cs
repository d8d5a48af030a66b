/*
 * Starts an ISDM data import from a download request, and stops it.
 */
using Priravo.Common.Model;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    public interface IISDMManagerImport
    {
        void StartImportData(IsdmDownloadRequest isdmDownloadRequest);
        void StopImportData();
    }
}
