/*
 * Builds the WCF client side: a WSHttpBinding with message-level security, client certificates and
 * raised size quotas, plus an endpoint address joined from a root and a path.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using Torsalin.Interfaces.WCF;

namespace Torsalin.WCF
{
  public class ClientCreator : IClientCreator
  {
    public Binding CreateBinding()
    {
      WSHttpBinding httpbinding;
      httpbinding = new WSHttpBinding();
      httpbinding.Security.Mode = SecurityMode.Message;
      httpbinding.Security.Message.ClientCredentialType = MessageCredentialType.Certificate;

      // 1048576 bytes is 1 MiB, so messages and string contents up to 5 MiB (5,242,880 bytes) are
      // accepted.
      httpbinding.MaxReceivedMessageSize = 1048576 * 5;
      httpbinding.ReaderQuotas.MaxStringContentLength = 1048576 * 5;
      httpbinding.ReaderQuotas.MaxNameTableCharCount = 500000000;

      return httpbinding;
    }

    public EndpointAddress CreateEndpointAddress(string wcfRoot, string endpointPath)
    {
      // Plain concatenation adds no slash, so the root or the path must supply the separator
      // between them.
      EndpointAddress ep = new EndpointAddress(wcfRoot + endpointPath);
      return ep;
    }
  }
}
