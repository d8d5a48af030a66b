/*
 * Replaces the address filter of every endpoint on every channel dispatcher of a WCF service host
 * with a MatchAllMessageFilter, so incoming messages are dispatched whatever address they were
 * sent to. Validate and AddBindingParameters do nothing; all the work is in ApplyDispatchBehavior,
 * which WCF calls after the host has built its channel dispatchers.
 */
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Torsalin.Server.Services.Net.Translation
{
    public class AddressFilterModeAnyBehavior : IServiceBehavior
    {
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            return;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
            return;
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase channelDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                var channelDispatcher = channelDispatcherBase as ChannelDispatcher;

                foreach (EndpointDispatcher endpoint in channelDispatcher.Endpoints)
                {
                    endpoint.AddressFilter = new MatchAllMessageFilter();
                }
            }
        }
    }
}
