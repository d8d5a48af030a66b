using System;
using Priravo.Common.Model;
using Priravo.Regional.Server.Services.ISDMImportData;
using Torsalin.Common.Environment;

namespace Priravo.Regional.Server.Services.FireForecast
{
    /// <summary>
    /// Запрос загрузки пожаров ИСДМ за период [Begindate, Enddate] от имени пользователя:
    /// Process передает его менеджеру импорта ИСДМ, зарегистрированному службой ISDMImport.
    /// </summary>
    internal sealed class FireDownloadMsg : IDisposable
    {
        public DateTime Begindate { get; set; }

        public DateTime Enddate { get; set; }

        public UserInfo UserInfo { get; set; }

        /// <summary> Коды субъектов через ';' (пусто - субъекты из настроек загрузки) </summary>
        public string SubjectsCodes { get; set; }

        public void Process()
        {
            Torsalin.ReferenceCollector.RC.Get<IISDMManagerImport>().StartImportData(new IsdmDownloadRequest
            {
                RequestId = Guid.NewGuid(),
                DateFrom = Begindate,
                DateTo = Enddate,
                SubjectsCodes = SubjectsCodes,
                IsFireData = true
            });
        }

        public void Dispose()
        {
        }
    }
}
