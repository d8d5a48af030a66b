using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Contract on all context listeners :
    /// used for asynchronous updating of the specified context.
    /// </summary>
    [ServiceKnownType(typeof(DataMessageHeader))]
    [ServiceKnownType(typeof(List<EntityStateEntry>))]
    [ServiceKnownType(typeof(DataMessage))]
    public interface IContextListener
    {
        /// <summary>
        /// Requests a update of the specified entry
        /// </summary>
        /// <param name="entry"></param>
        [OperationContract]
        void Update(EntityStateEntry entry);
    }

    /// <summary>
    /// Observable context, which is able to notify
    /// all subscribers about the object changing
    /// </summary>
    public interface IObservableContext
    {
        /// <summary>
        /// Registers the context listener in this context
        /// </summary>
        /// <param name="listener"></param>
        void Subscribe(IContextListener listener);

        /// <summary>
        /// Unregisters the context listener from this context
        /// </summary>
        /// <param name="listener"></param>
        void Unsubscribe(IContextListener listener);
    }
}
