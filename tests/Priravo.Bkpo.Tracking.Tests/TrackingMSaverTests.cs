using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Data.Galretia.Model.Old;
using Priravo.Bkpo.Tracking;
using Torsalin.Common.Querying;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Queue;
using Xunit;

namespace Priravo.Bkpo.Tracking.Tests
{
    public class TrackingMSaverTests
    {
        /// <summary>Answers interface calls with a handler and records them.</summary>
        private class Fake<T> : RealProxy
        {
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
            private readonly Func<IMethodCallMessage, object> handler;

            public Fake(Func<IMethodCallMessage, object> handler) : base(typeof(T)) { this.handler = handler; }

            public T Object { get { return (T)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                lock (Calls) Calls.Add(call);
                return new ReturnMessage(handler(call), null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void QueuedNewPointsAreSavedAndMarkedUnchanged()
        {
            var point = new gpsPoint { id = "p1", nLat = 55.0, nLon = 37.0, dDate = new DateTime(2020, 7, 1, 12, 0, 0) };
            point.MarkAsAdded();
            var queue = new Queue<Message>();
            queue.Enqueue(new Message { Branch = TrackingMSaver.TrackingBranchToWatch, Data = new List<gpsPoint> { point } });

            var saved = new ManualResetEvent(false);
            var center = new Fake<IProcessingCenter>(c => { if (c.MethodName == "SaveObjects") saved.Set(); return null; });
            var mService = new Fake<IMService>(c => c.MethodName == "Get" && c.ArgCount == 1 && queue.Count > 0 ? queue.Dequeue() : null);

            using (var saver = new TrackingMSaver(center.Object) { MService = mService.Object })
            {
                saver.Start();
                Assert.True(saved.WaitOne(5000));
                saver.Stop(5000);
            }

            var save = center.Calls.Find(c => c.MethodName == "SaveObjects");
            Assert.Equal(TrackingMSaver.TrackingBranchToWatch, mService.Calls[0].GetArg(0));
            Assert.Same(point, ((IList<gpsPoint>)save.GetArg(1))[0]);
            Assert.True((bool)save.GetArg(3));
            Assert.Equal(ObjectState.Unchanged, point.ChangeTracker.State);
            Assert.False(point.ChangeTracker.ChangeTrackingEnabled);
        }
    }
}
