using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torsalin.Server.Services.Reporting
{
    /// <summary>
    /// Описание заказанного отчета: его имя и значения параметров, с которыми он формируется
    /// (MessageDrivenBaseReport отдает их задаче как Values).
    /// </summary>
    [DataContract]
    public class ReportDescription
    {
        public ReportDescription()
        {
            this.Parameters = new Dictionary<String, Object>();
        }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public Dictionary<String, Object> Parameters { get; set; }
    }
}
