using System;
using System.IO;
using System.Xml;
using Torsalin.Common.Logging;
using Xunit;

namespace Torsalin.Tests
{
    public class LogRoutingTests
    {
        private static XmlElement Xml(string text)
        {
            var doc = new XmlDocument();
            doc.LoadXml(text);
            return doc.DocumentElement;
        }

        private static string ReadShared(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        [Fact]
        public void WriterSendsItsSourceToTheFileReceiverAtItsLevel()
        {
            string dir = Path.Combine(Path.GetTempPath(), "logrouting_" + Guid.NewGuid().ToString("N"));
            var routed = LogManager.GetLogger("Routed.Source");
            var other = LogManager.GetLogger("Unrouted.Source");

            LogManager.Configuration = Xml(
                "<logging><logging-receivers>" +
                "<logging-receiver name='file' type='Torsalin.Common.Logging.FileLogReceiver, Torsalin' failure-recieve-level='Error'>" +
                "<properties><property name='journal-prefix' value='" + dir + Path.DirectorySeparatorChar + "'/>" +
                "<property name='journal-name' value='server'/><property name='maxSizeDay' value='30'/></properties>" +
                "</logging-receiver></logging-receivers>" +
                "<logging-writers><logging-writer name='Routed.Source'>" +
                "<log-receiver name='file' recieve-level='info'/></logging-writer></logging-writers></logging>");

            routed.Debug("below the level");
            routed.Info("routed message");
            other.Info("message of another source");

            string file = Path.Combine(dir, "server.log");
            string text = ReadShared(file);
            Assert.Contains("|Info|Routed.Source|server|0|routed message", text);
            Assert.DoesNotContain("below the level", text);
            Assert.DoesNotContain("another source", text);
            Assert.Equal(LoggingLevel.Verbose, LogManager.GetReceiverloggingLevel("file"));

            // A configuration without the receiver closes it.
            LogManager.Configuration = Xml("<logging/>");
            routed.Info("after the receiver is gone");
            Assert.DoesNotContain("after the receiver is gone", ReadShared(file));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void WriterNamingAnUndefinedReceiverIsRejected()
        {
            var ex = Assert.Throws<LoggerException>(() => LoggerConfigurationParser.Parse(Xml(
                "<logging><logging-writers><logging-writer name='a'>" +
                "<log-receiver name='missing'/></logging-writer></logging-writers></logging>"), null));
            Assert.Contains("missing", ex.Message);
        }
    }
}
