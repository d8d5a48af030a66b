using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Priravo.Common.Brasario;

namespace Priravo.Regional.Server.Services.Brasario
{
    /// <summary>
    /// Запрос к серверу Лесодозор, заданный в настройках задачи загрузки строкой JSON
    /// (поля Request: BrasarioAddress, BrasarioUser, BrasarioPassword).
    /// </summary>
    [DataContract]
    public class BrasarioRequest : Request
    {
        /// <summary> Запрос, прочитанный из JSON </summary>
        public Request Load(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (Request)new DataContractJsonSerializer(typeof(BrasarioRequest)).ReadObject(stream);
        }
    }
}
