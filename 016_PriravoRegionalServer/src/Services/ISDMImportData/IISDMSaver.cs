/*
 * Saves an ISDMMessage's data using a progress callback and an abort query.
 */
using System;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    public interface IISDMSaver
    {
        void SaveData(ISDMMessage messageArg, Action<int, string> updateDataArg, Func<bool> abortDownloadArg);
    }
}
