using System;
using System.Runtime.Serialization;

namespace Torsalin.Server.Services.Reporting
{
    /// <summary>
    /// Предупреждение, которое задача отчета возвращает клиенту вместо результата, когда отчет не сформирован
    /// </summary>
    [DataContract]
    public class WarningInfo
    {
        public WarningInfo(String message)
        {
            this.Message = message;
        }

        [DataMember]
        public String Message { get; set; }
    }
}
