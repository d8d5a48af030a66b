/*
 * Marks a WCF service or endpoint so that message inspectors are attached on both the client and
 * the dispatcher side, carrying a Compress setting they can read back through the Compress
 * property. Applied to a service class, it acts as a service behavior that adds itself to every
 * endpoint. Its endpoint-level methods then put a MessagesCompressor into the runtime's inspector
 * list, tagged with DispatchState.Client or DispatchState.Dispatcher.
 */
namespace Torsalin.Server.Services.Context
{
    using System;
    using System.Collections.ObjectModel;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;

    /// <summary>
    /// Атрибут, описывающий использование компрессии в сервисе или операции
    /// </summary>
    public sealed class MessageCompressionAttribute : Attribute, IEndpointBehavior, IServiceBehavior
    {
        /// <summary>
        /// Set only by the constructors and exposed read-only, so the mode cannot change after the
        /// attribute is built.
        /// </summary>
        private Compress _compress;

        /// <summary>
        /// Конструктор
        /// </summary>
        public MessageCompressionAttribute()
        {
            // With no argument the mode is CompressResponseOnly.
            _compress = Compress.CompressResponseOnly;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="compress"></param>
        public MessageCompressionAttribute(Compress compress)
        {
            _compress = compress;
        }

        /// <summary>
        /// Способ компрессии
        /// </summary>
        public Compress Compress
        {
            get 
            { 
                return _compress; 
            }
        }

        #region IEndpointBehavior Members

        void IEndpointBehavior.AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        void IEndpointBehavior.ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // On a client proxy, each outgoing and incoming message passes through an inspector
            // built from this attribute with DispatchState.Client.
            clientRuntime.MessageInspectors.Add(new MessagesCompressor(this, DispatchState.Client));
        }

        void IEndpointBehavior.ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // On the service side, the inspector is the same type but built with
            // DispatchState.Dispatcher.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new MessagesCompressor(this, DispatchState.Dispatcher));
        }

        void IEndpointBehavior.Validate(ServiceEndpoint endpoint)
        {
        }

        #endregion

        #region IServiceBehavior Members

        void IServiceBehavior.AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        void IServiceBehavior.ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ServiceEndpoint endpoint in serviceDescription.Endpoints)
            {
                // Adding this same instance to each endpoint's behaviors ties the endpoint-level
                // methods, which install the inspectors, to every endpoint of the service.
                endpoint.EndpointBehaviors.Add(this);
            }
        }

        void IServiceBehavior.Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        #endregion
    }
}
