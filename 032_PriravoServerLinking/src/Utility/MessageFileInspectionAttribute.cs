using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace Priravo.Server.Linking.Utility
{
    /// <summary>
    /// Logs the exchange of a client endpoint: every message sent and every reply received is
    /// written whole to its own file in the "WcfExchange" folder beside the program.
    /// </summary>
    public class MessageFileInspectionAttribute : Attribute, IEndpointBehavior, IClientMessageInspector
    {
        public MessageFileInspectionAttribute()
        {
            Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WcfExchange");
        }

        public string Folder { get; set; }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

        public void Validate(ServiceEndpoint endpoint) { }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            request = Write(request, "out");
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            if (reply != null) reply = Write(reply, "in");
        }

        private Message Write(Message message, string direction)
        {
            MessageBuffer buffer = message.CreateBufferedCopy(int.MaxValue);
            Directory.CreateDirectory(Folder);
            string file = Path.Combine(Folder, string.Format("{0:yyyyMMdd_HHmmss_fff}_{1}_{2}.xml", DateTime.Now, direction, Guid.NewGuid().ToString("N")));
            using (XmlWriter writer = XmlWriter.Create(file))
                buffer.CreateMessage().WriteMessage(writer);
            return buffer.CreateMessage();
        }
    }
}
