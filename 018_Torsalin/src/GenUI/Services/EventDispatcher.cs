/*
 * Routes named events to subscribers held through weak references, so subscribing does not keep a
 * subscriber alive. Subscribe and Unsubscribe maintain one list per event type. DispatchEvent
 * notifies the live entries in subscription order and drops those whose target has been collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.GenUI.Interfaces;

namespace Torsalin.GenUI.Services
{
    public sealed class EventDispatcher : IEventDispatcher
    {
        private readonly Dictionary<string, List<WeakReference>> subscribers;

        public EventDispatcher()
        {
            subscribers = new Dictionary<string, List<WeakReference>>();
        }

        public void DispatchEvent(string eventType, object args)
        {
            List<WeakReference> subscribersOfEvent;
            if ( subscribers.TryGetValue( eventType, out subscribersOfEvent ) )
            {
                // Count is reread on each pass, and i-- after RemoveAt revisits the slot the next
                // entry shifted into: with [A, dead, C], i=1 removes the dead entry, steps back to
                // 0, then reaches C at 1.
                for ( var i = 0; i < subscribersOfEvent.Count; i++ )
                {
                    var subscriber = (IEventSubscriber)subscribersOfEvent[ i ].Target;
                    if ( subscriber != null )
                        subscriber.Notify( eventType, args );
                    else
                        subscribersOfEvent.RemoveAt( i-- );
                }
            }
        }

        public void Subscribe(string eventType, IEventSubscriber subscriber)
        {
            List<WeakReference> subscribersOfEvent;
            if ( !subscribers.TryGetValue( eventType, out subscribersOfEvent ) )
            {
                subscribersOfEvent = new List<WeakReference>();
                subscribers.Add( eventType, subscribersOfEvent );
            }
            // Target is compared by reference, so subscribing the same instance twice to one event
            // keeps a single entry.
            if ( !subscribersOfEvent.Any( wr => wr.Target == subscriber ) )
                subscribersOfEvent.Add( new WeakReference( subscriber ) );
        }

        public void Unsubscribe(string eventType, IEventSubscriber subscriber)
        {
            List<WeakReference> subscribersOfEvent;
            if ( subscribers.TryGetValue( eventType, out subscribersOfEvent ) )
            {
                // At most one entry can match because Subscribe skips duplicates; SingleOrDefault
                // would throw on two matches.
                var subscriberEl = subscribersOfEvent.SingleOrDefault( wr => wr.Target == subscriber );
                if ( subscriberEl != null )
                    subscribersOfEvent.Remove( subscriberEl );
                // The event's key is removed once its list is empty, even when the subscriber was
                // not found.
                if ( subscribersOfEvent.Count == 0 )
                    subscribers.Remove( eventType );
            }
        }
    }
}
