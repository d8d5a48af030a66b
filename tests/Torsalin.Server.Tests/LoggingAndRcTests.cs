using System;
using System.IO;
using System.Linq;
using Torsalin.Common.Logging;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Torsalin.Server.Tests
{
    [Collection("Server")]
    public class LoggingAndRcTests
    {
        public interface IGreeter
        {
            string Name { get; }
        }

        public class Greeter : IGreeter
        {
            public static int Created;

            public Greeter()
            {
                Created++;
            }

            public string Name { get { return "greeter"; } }
        }

        private class Plain : IGreeter
        {
            public string Name { get { return "plain"; } }
        }

        [Fact]
        public void Rc_RegistersInstancesByNameAndClassesOnFirstUse()
        {
            IGreeter named = new Plain();
            RC.Register<IGreeter>(named, "second");
            RC.Register<IGreeter, Greeter>();
            int created = Greeter.Created;

            Assert.True(RC.IsRegistered<IGreeter>());
            Assert.Same(named, RC.Get<IGreeter>("second"));
            IGreeter first = RC.Get<IGreeter>();
            Assert.Same(first, RC.Get<IGreeter>());
            Assert.Equal(created + 1, Greeter.Created);
            Assert.Equal(2, RC.FindAll<IGreeter>().Count);

            RC.Unregister<IGreeter>();
            Assert.False(RC.IsRegistered<IGreeter>());
            Assert.Null(RC.Get<IGreeter>());
            Assert.True(RC.IsRegistered<IGreeter>("second"));

            // Not disposable: UnregisterAndDispose refuses, and the registration is gone.
            Assert.Throws<InvalidOperationException>(() => RC.UnregisterAndDispose<IGreeter>());
            Assert.False(RC.IsRegistered<IGreeter>("second"));
        }

        private static string Capture(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }

            return writer.ToString();
        }

        [Fact]
        public void Logger_RoutesThroughItsWriterToReceiversFromTheirLevel()
        {
            Logger logger = new Logger("routing-test");
            Assert.Contains("first entry", Capture(() => logger.Info("first entry")));

            ILogWriter writer = LogManager.LogWriters.Single(w => w.Name == "routing-test");
            foreach (LogReceiverRef receiver in writer.LogReceivers)
            {
                receiver.RecieveLevel = LoggingLevel.Warning;
            }

            string output = Capture(() =>
            {
                logger.Info("below the level");
                logger.Error("at the level");
            });
            Assert.DoesNotContain("below the level", output);
            Assert.Contains("at the level", output);

            logger.Dispose();
            Assert.Equal(string.Empty, Capture(() => logger.Error("after dispose")));
        }
    }
}
