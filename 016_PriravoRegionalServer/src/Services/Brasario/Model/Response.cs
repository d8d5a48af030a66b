using System.Runtime.Serialization;

namespace Priravo.Regional.Server.Services.Brasario.Model
{
    /// <summary>
    /// Объект содержащий в себе результат запроса
    /// </summary>
    [DataContract]
    public class Response<T>
    {
        /// <summary>
        /// Статус ответа на запрос ("Success", "Error")
        /// </summary>
        [DataMember]
        public string Status { get; set; }

        /// <summary>
        /// Ответ на запрос
        /// </summary>
        [DataMember]
        public T[] Result { get; set; }

        /// <summary>
        /// Объект содержащий ошибку
        /// </summary>
        [DataMember]
        public ResponseError ErrorInfo { get; set; }

        /// <summary>
        /// Объект содержащий в себе информацию об ошибке в случае неуспешного обработки запроса
        /// </summary>
        [DataContract]
        public class ResponseError
        {
            /// <summary>
            /// Сообщения об ошибке
            /// </summary>
            [DataMember]
            public string Message { get; set; }

            /// <summary>
            /// Класс ошибки
            /// <remark>Raise - Ошибка вызвана действием с ресурсом, ResourceError - ошибка среды</remark>
            /// </summary> 
            [DataMember]
            public string ClassName { get; set; }
        }
    }
}
