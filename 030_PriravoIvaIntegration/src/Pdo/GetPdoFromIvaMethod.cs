/*
 * Answers a GetIvaPdoRequest wrapped in a DataContractMessage and returns the records wrapped the
 * same way. A new IvaClient is created per call, so settings are reloaded and a login happens each
 * time.
 */
using Priravo.Common.Iva;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.MetaData.Interfaces;
using System;
using System.Globalization;

namespace Priravo.Iva.Integration.Pdo
{
    public class GetPdoFromIvaMethod : IMethod
    {
        readonly Logger log;

        public GetPdoFromIvaMethod()
        {
            log = Logger.GetLogger(nameof(GetPdoFromIvaMethod));
        }

        public object Process(object value, CultureInfo cultureInfo)
        {
            // Any other input yields null.
            var request = (value as DataContractMessage)?.MessageBody as GetIvaPdoRequest;
            if (request == null)
                return null;

            try
            {
                // Missing bounds default to the last seven days in UTC. A null from GetPdos is
                // still wrapped, so the caller gets a message with a null body.
                var records = new IvaClient().GetPdos(request.DateFrom ?? DateTime.UtcNow.AddDays(-7), request.DateTo ?? DateTime.UtcNow);
                return new DataContractMessage { MessageBody = records };
            }
            catch (Exception ex)
            {
                // Settings or network exceptions are logged and reported as null.
                log.Error("Ошибка получения ПОО от системы ИВА", ex);
                return null;
            }
        }
    }
}
