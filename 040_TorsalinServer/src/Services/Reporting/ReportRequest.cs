using System.Runtime.Serialization;

namespace Torsalin.Server.Services.Reporting
{
    /// <summary>
    /// Запрос клиента на формирование отчета (тело сообщения задачи MessageDrivenBaseReport)
    /// </summary>
    [DataContract]
    public class ReportRequest
    {
        [DataMember]
        public ReportDescription ReportDescription { get; set; }
    }
}
