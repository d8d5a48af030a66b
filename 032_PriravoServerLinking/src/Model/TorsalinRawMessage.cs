/*
 * The envelope routed between abonents. Only members marked DataMember cross the wire; Channel,
 * NeedTicketAnswer, IsReroutingData, SerializedData and SplitSource stay local. Setting DataObject
 * records the payload's type name in OriginalType. GetKnownTypes tells the serializer which
 * payload types it may meet. GetAnswer builds a ticket reply, and Clone makes a shallow copy.
 * TorsalinRawNodeInfo carries an online-abonent list, and TorsalinRawTicket carries a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Priravo.Common.Linking.Interfaces;
using Priravo.Server.Linking.Interfaces;
using Torsalin.ReferenceCollector;
using System.Xml.Serialization;

namespace Priravo.Server.Linking.Model
{
    /// <summary>
    /// Сообщение обворачивающее объект выгружаемый с сервера
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Yasen.Server.Linking.MessagesModel")]
    [KnownType("GetKnownTypes")]
    public class TorsalinRawMessage : ICloneable
    {
        /// <summary>
        /// Источник
        /// </summary>
        [DataMember]
        public int OriginalSource { get; set; }

        /// <summary>
        /// Назначение
        /// </summary>
        [DataMember]
        public int TotalDestintaion { get; set; }

        /// <summary>
        /// Абонент который передал запрос
        /// </summary>
        [DataMember]
        public int RoutedBy { get; set; }

        private object dataObject;

        /// <summary>
        /// Полезная нагрузка
        /// </summary>
        [DataMember]
        public object DataObject {
            get { return dataObject; } 
            set {
                dataObject = value;
                if(value != null)
                {
                    // A string payload leaves OriginalType unchanged, so it keeps any earlier
                    // value. While deserializing, DataContractSerializer applies members in
                    // alphabetical order by default, so OriginalType is read after DataObject and
                    // the sent value replaces the one computed here.
                    if (!(value is string)) originalType = dataObject.GetType().FullName;
                } else
                originalType = null;
            } 
        }

        /// <summary>
        /// Not a DataMember, so it is never serialized with the message.
        /// </summary>
        public byte[] SerializedData { get; set; }

        private string originalType;

        [DataMember]
        public string OriginalType { get {

            return originalType;
        } 
        
            set
            {
                originalType = value;
            } 
        }

        [DataMember]
        public string Key { get; set; }

        /// <summary>
        /// Следует ли возвращать сообщение-квитанцию.
        /// </summary>
        public bool NeedTicketAnswer { get; set; }

        /// <summary>
        /// Является ли сообщение перенаправляемым данными (GPSEvent, GPSPoint и прочие) и не требующие отработки на сервере
        /// Основная задача сообщений-перенаправляемых -- как можно быстрее и с наименьшими затратами доставить данные до адресата
        /// В случае потери сообщения -- просто потеря данных, которые "протухли" и не важны...
        /// </summary>
        public bool IsReroutingData { get; set; }

        /// <summary>
        /// Поток, из которого пришло сообщение 
        /// </summary>
        [XmlIgnore]
        public ILinkingChannel Channel { get; set; }

        /// <summary>
        /// Not a DataMember, so it is never serialized and stays on this side only.
        /// </summary>
        public TorsalinRawMessage SplitSource { get; set; }

        public TorsalinRawMessage GetAnswer(TorsalinRawTicketResult Result, TorsalinRawTicketResultFull FullResult)
        {
            return GetAnswer(Result, FullResult, null);
        }
        public TorsalinRawMessage GetAnswer(TorsalinRawTicketResult Result, TorsalinRawTicketResultFull FullResult, string Message)
        {
            // Source and destination are swapped, and RoutedBy becomes the old source. For
            // example, a message from 4 to 9 gives an answer from 9 to 4 that is routed by 4. Key
            // and Channel carry over, the ticket's Key is null, and EntityName is the payload's
            // short type name.
            return new TorsalinRawMessage()
            {
                OriginalSource = TotalDestintaion,
                TotalDestintaion = OriginalSource,
                RoutedBy = OriginalSource,
                Key = Key,
                Channel = Channel,
                DataObject = new TorsalinRawTicket()
                {
                    EntityName = DataObject == null ? null : DataObject.GetType().Name,
                    Key = null,
                    ShortResult = Result,
                    Result = FullResult,
                    Message = Message
                }
            };
        }

        /// <summary>
        /// Named in the KnownType attribute, so the serializer calls it to learn payload types. The
        /// three types declared in this file are appended when the helper's list lacks them.
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes()
        {
            var list = RC.Get<IRawMessageKnownTypeHelper>().GetKnownTypes();
            if (!list.Contains(typeof(TorsalinRawTicket)))
                list.Add(typeof(TorsalinRawTicket));
            if (!list.Contains(typeof(TorsalinRawNodeInfo)))
                list.Add(typeof(TorsalinRawNodeInfo));
            if (!list.Contains(typeof(TorsalinRawDeletedObject)))
                list.Add(typeof(TorsalinRawDeletedObject));

            return list;
        }

        public object Clone()
        {
            // Shallow copy: the same DataObject instance is shared. Assigning it through the
            // setter recomputes OriginalType from the payload rather than copying it, and
            // SerializedData and SplitSource are not copied.
            return new TorsalinRawMessage()
            {
                Channel = this.Channel,
                DataObject = this.DataObject,
                IsReroutingData = this.IsReroutingData,
                Key = this.Key,
                NeedTicketAnswer = this.NeedTicketAnswer,
                OriginalSource = this.OriginalSource,
                RoutedBy = this.RoutedBy,
                TotalDestintaion = this.TotalDestintaion
            };
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/GalnoLin.WcfServices.WcfChannel")]
    public class TorsalinRawNodeInfo
    {
        [DataMember]
        public int NodeAbonent { get; set; }

        [DataMember]
        public List<int> OnlineAbonents { get; private set; }

        /// <summary>
        /// Stores the given list as is, so later changes to the caller's list show here.
        /// </summary>
        public TorsalinRawNodeInfo(List<int> onlineAbonents)
        {
            this.OnlineAbonents = onlineAbonents;
        }

        public TorsalinRawNodeInfo()
        {
            this.OnlineAbonents = new List<int>();
        }
    }

    /// <summary>
    /// Квитанция для сервера
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/GalnoLin.WcfServices.WcfServices")]
    public class TorsalinRawTicket
    {
        [DataMember]
        public string EntityName { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public TorsalinRawTicketResult ShortResult { get; set; }

        /// <summary>
        /// Result and Message are not DataMembers, so only EntityName, Key and ShortResult are
        /// transmitted.
        /// </summary>
        public TorsalinRawTicketResultFull Result { get; set; }

        public string Message { get; set; }

    }
}
