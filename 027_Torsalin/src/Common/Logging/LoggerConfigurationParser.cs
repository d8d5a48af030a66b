/*
 * Turns an XML element into a LoggerConfiguration in three passes: receivers, then writers, then
 * readers. Writers and readers check each receiver name against the table built in the first pass,
 * so that pass must run first. A receiver whose name also exists in the previous configuration is
 * cloned from that instance and re-initialised, instead of being created from its type name. Most
 * configuration errors surface as LoggerException with an XPath-like location. A missing required
 * attribute instead raises NullReferenceException.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Common.Logging
{
    public class LoggerConfigurationParser
    {
        /// <summary>
        /// Readers are selected directly under the root element, not under a container element as
        /// receivers and writers are.
        /// </summary>
        public const string loggingReaderXmlNode = "logging-reader";

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LoggerConfiguration Parse(XmlElement data, LoggerConfiguration oldLoggerConfiguration)
        {

            #region Parse logReceivers
            XmlNodeList receiversNodes = data.SelectNodes("logging-receivers/logging-receiver");
            Hashtable logReceivers = new Hashtable(receiversNodes.Count);
            foreach (XmlNode receiverNode in receiversNodes)
            {
                LogReceiverInfo logReceiverInfo = ParseLogReceiverInfo(receiverNode);

                LogReceiverBase receiver;
                try
                {
                    // The source instance is either the old receiver of the same name or a new
                    // instance of the named type. Type.GetType with throwOnError true throws if
                    // the type cannot be resolved. In both cases the source is cloned and Init
                    // receives the property table. The object Init returns becomes the receiver,
                    // and any failure is wrapped with the receiver's name.
                    receiver = ((LogReceiverBase)((LogReceiverBase)((oldLoggerConfiguration != null &&
                        oldLoggerConfiguration.LogReceivers.ContainsKey(logReceiverInfo.Name)) ?
                        oldLoggerConfiguration.LogReceivers[logReceiverInfo.Name] :
                        System.Activator.CreateInstance(Type.GetType(logReceiverInfo.TypeName, true)))).Clone()).Init(logReceiverInfo.Properties);
                }
                catch (Exception ex)
                {
                    throw new LoggerException(string.Format("Cannot create log receiver with name \"{0}\"",
                        logReceiverInfo.Name), ex);
                }
                // This is outside the try block, so a duplicate receiver name throws
                // ArgumentException from Hashtable.Add rather than LoggerException.
                logReceivers.Add(logReceiverInfo.Name, receiver);
            }
            #endregion Parse logReceivers
            #region Parse logWriters
            XmlNodeList writersNodes = data.SelectNodes("logging-writers/logging-writer");
            Hashtable logWriters = new Hashtable(writersNodes.Count);
            foreach (XmlNode writerNode in writersNodes)
            {
                // Writer receiver references are validated against the new table only. No default
                // list is given, so each writer's list holds just its own log-receiver entries.
                LogWriterInfo logWriterInfo = ParseLogWriterInfo(writerNode, logReceivers, oldLoggerConfiguration != null ? oldLoggerConfiguration.LogReceivers : null, null);
                // A duplicate writer name makes Add throw ArgumentException.
                logWriters.Add(logWriterInfo.Name, new LogWriter(logWriterInfo));
            }
            #endregion Parse logWriters
            #region Parse logReaders
            XmlNodeList readersNodes = data.SelectNodes(LoggerConfigurationParser.loggingReaderXmlNode);
            Hashtable logReaders = new Hashtable(readersNodes.Count);
            foreach (XmlNode readerNode in readersNodes)
            {
                LogReaderInfo logReaderInfo = ParseLogReaderInfo(readerNode, logReceivers);
                // Readers are always created fresh from their type name, never reused from the old
                // configuration. Type-loading or Init failures here propagate unwrapped.
                LogReaderBase reader = (LogReaderBase)((LogReaderBase)System.Activator.CreateInstance(Type.GetType(logReaderInfo.TypeName, true))).Init(logReaderInfo.Properties);
                // The reader receives receiver references (names and levels), not the receiver
                // instances themselves.
                reader.AddReciever(logReaderInfo.LogReceivers);
                logReaders.Add(logReaderInfo.Name, reader);
            }
            #endregion Parse logReaders

            return new LoggerConfiguration(logWriters, logReceivers, logReaders);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static LogReceiverInfo ParseLogReceiverInfo(XmlNode data)
        {
            LogReceiverInfo logReceiverInfo = new LogReceiverInfo();
            logReceiverInfo.Name = GetAttributeValue(data, "name");
            logReceiverInfo.TypeName = GetAttributeValue(data, "type");
            // The failure-recieve-level attribute is required here, unlike on writer entries. The
            // path string is used only in the error message if the level fails to convert.
            logReceiverInfo.FailureRecieveLevel = ParseLoggingLevel(GetAttributeValue(data, "failure-recieve-level"), String.Format("logging-receivers/logging-receiver[@name=\"{0}\"]/@failure-recieve-level", logReceiverInfo.Name));
            logReceiverInfo.Properties = new Hashtable();
            XmlNodeList propertiesNodes = data.SelectNodes("properties/property");
            foreach (XmlNode propertyNode in propertiesNodes)
            {
                string propertyName = GetAttributeValue(propertyNode, "name");
                // Two property elements with the same name, for example two named "file", are
                // rejected rather than letting the later one overwrite the first.
                if (logReceiverInfo.Properties.ContainsKey(propertyName))
                {
                    throw new LoggerException(String.Format("Receiver \"{0}\" error: property \"{1}\" is already defined", logReceiverInfo.Name, propertyName));
                }
                else
                {
                    // The value attribute is read directly, so a property element without it
                    // throws NullReferenceException. Values are stored as raw strings for Init to
                    // interpret.
                    logReceiverInfo.Properties.Add(propertyName, propertyNode.Attributes["value"].Value);
                }
            }
            return logReceiverInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static LoggingLevel ParseLoggingLevel(object loggingLevelString, object path)
        {
            try
            {
                // A conversion failure is rethrown with the offending value and its location, for
                // example: Logging level value "x" at
                // logging-receivers/logging-receiver[@name="file"]/@failure-recieve-level.
                return LoggerStringConverter.ToLog((string)loggingLevelString);
            }
            catch (Exception ex)
            {
                throw new LoggerException("Logging level value \"" + (string)loggingLevelString + "\" at " + path, ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static LogWriterInfo ParseLogWriterInfo(object data, object receivers, object oldReceivers, List<LogReceiverRefInfo> defLogReceivers)
        {
            LogWriterInfo logWriterInfo = new LogWriterInfo();
            logWriterInfo.Name = GetAttributeValue(data, "name");
            XmlNodeList logReceiversData = ((XmlNode)data).SelectNodes("log-receiver");
            List<LogReceiverRefInfo> logReceivers = new List<LogReceiverRefInfo>(logReceiversData.Count);
            // Defaults go in first so that explicit entries with the same name can replace them in
            // the loop below.
            if (defLogReceivers != null)
            {
                logReceivers.AddRange(defLogReceivers);
            }
            foreach (XmlNode logReceiverDataNode in logReceiversData)
            {
                LogReceiverRefInfo logReceiver = new LogReceiverRefInfo();
                logReceiver.Name = GetAttributeValue(logReceiverDataNode, "name");
                string receiverPath = "logging-writers/logging-writer[@name=\"" + logWriterInfo.Name + "\"]/log-receiver[@name=\"" + logReceiver.Name + "\"]";
                // The recieve-level, is-default and failure-recieve-level attributes are optional.
                // When one is absent, the matching property keeps the value a new
                // LogReceiverRefInfo starts with.
                if (logReceiverDataNode.Attributes.GetNamedItem("recieve-level") != null)
                {
                    logReceiver.RecieveLevel = ParseLoggingLevel(GetAttributeValue(logReceiverDataNode, "recieve-level"), receiverPath + "/@recieve-level");
                }

                if (logReceiverDataNode.Attributes.GetNamedItem("is-default") != null)
                {
                    // XmlConvert.ToBoolean accepts "true", "false", "1" and "0". Any other value
                    // throws FormatException, which is not wrapped.
                    logReceiver.IsDefault = XmlConvert.ToBoolean(GetAttributeValue(logReceiverDataNode, "is-default"));
                }

                if (logReceiverDataNode.Attributes.GetNamedItem("failure-recieve-level") != null)
                {
                    logReceiver.FailureRecieveLevel = ParseLoggingLevel(GetAttributeValue(logReceiverDataNode, "failure-recieve-level"), receiverPath + "/@failure-recieve-level");
                }

                // This check runs per entry, so a writer with no log-receiver children passes even
                // when the table is null.
                if (receivers == null)
                {
                    throw new LoggerException("Receivers list is empty");
                }

                if (!((Hashtable)receivers).ContainsKey(logReceiver.Name))
                {
                    throw new LoggerException("Log receiver \"" + logReceiver.Name + "\" is not defined. LogWriter name:" + logWriterInfo.Name);
                }

                // An earlier entry with the same name is removed before this one is added, so the
                // last occurrence wins and moves to the end. For example, entries A, B, A yield
                // the list B, A, holding the second A's levels. Readers instead reject repeated
                // names.
                logReceivers.RemoveAll(defReciver => defReciver.Name == logReceiver.Name);
                logReceivers.Add(logReceiver);
            }

            logWriterInfo.LogReceivers = logReceivers;
            return logWriterInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static LogReaderInfo ParseLogReaderInfo(object data, object receivers)
        {
            LogReaderInfo logReaderInfo = new LogReaderInfo();
            logReaderInfo.Name = GetAttributeValue(data, "name");
            logReaderInfo.TypeName = GetAttributeValue(data, "type");
            XmlNodeList logReceiversData = ((XmlNode)data).SelectNodes("log-receiver");
            List<LogReceiverRefInfo> logReceivers = new List<LogReceiverRefInfo>(logReceiversData.Count);
            foreach (XmlNode logReceiverDataNode in logReceiversData)
            {
                LogReceiverRefInfo logReceiver = new LogReceiverRefInfo();
                logReceiver.Name = GetAttributeValue(logReceiverDataNode, "name");
                if (receivers == null)
                {
                    throw new LoggerException("Receivers list is empty");
                }

                if (!((Hashtable)receivers).ContainsKey(logReceiver.Name))
                {
                    throw new LoggerException("Log receiver \"" + logReceiver.Name + "\" is not defined. LogReader name:" + logReaderInfo.Name);
                }

                // Unlike writers, a reader that names the same receiver twice is an error.
                if (logReceivers.Any(q => q.Name == logReceiver.Name))
                {
                    throw new LoggerException("Log receiver \"" + logReceiver.Name + "\" is already defined. LogReader name:" + logReaderInfo.Name);
                }

                logReceivers.Add(logReceiver);
            }

            logReaderInfo.LogReceivers = logReceivers;
            return logReaderInfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetAttributeValue(object data, object attributeName)
        {
            // GetNamedItem returns null for an absent attribute, so .Value then throws
            // NullReferenceException. Callers check optional attributes for presence before
            // calling this.
            return ((XmlNode)data).Attributes.GetNamedItem((string)attributeName).Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Xml.XmlElement Write(LoggerConfiguration loggerConfiguration)
        {
            return (null);
        }
    }
}
