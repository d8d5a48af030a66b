using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torsalin.Server.Services.Reporting
{
    /// <summary>
    /// Описание заказанного отчета: его имя и значения параметров, с которыми он формируется
    /// (MessageDrivenBaseReport отдает их задаче как Values).
    /// </summary>
    // The parameter lists the print actions pass (ids of the fires, dates of the weather).
    [DataContract]
    [KnownType(typeof(List<String>))]
    [KnownType(typeof(List<DateTime>))]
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
