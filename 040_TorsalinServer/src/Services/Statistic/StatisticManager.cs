using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using Torsalin.Common.Querying;
using Torsalin.Interfaces.Statistic;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Processing;

namespace Torsalin.Server.Services.Statistic
{
    /// <summary>
    /// The server's statistic (IStatistic in RC while StatisticService runs). Events are kept in
    /// memory, the latest one per source, source id and event name:
    /// <![CDATA[
    /// <root>
    ///   <Abonent ID="12">
    ///     <Event ID="Ping" Date="2000-01-01T12:34:34+03:00" Body="01.01.2000 12:34:34" Type="Xml" />
    ///   </Abonent>
    /// </root>
    /// ]]>
    /// GetEvents gives such a document; GetEvent gives the one Event element as its root.
    /// </summary>
    public class StatisticManager : IStatistic
    {
        #region Constructors

        public StatisticManager(String processingCenterName)
        {
            this.processingCenterName = processingCenterName;
        }

        #endregion

        #region Private Fields

        private readonly String processingCenterName;

        private readonly Dictionary<String, XElement> sources = new Dictionary<String, XElement>();

        #endregion

        #region IStatistic

        public String ProcessingCenterName
        {
            get { return this.processingCenterName; }
        }

        public void RegisterEvent(String eventSourceName, String sourceID, String eventName, String eventBody)
        {
            this.Register(eventSourceName, sourceID, eventName, eventBody, "Xml", null);
        }

        public void RegisterEvent(String eventSourceName, String sourceID, String eventName, Byte[] eventBody)
        {
            this.Register(eventSourceName, sourceID, eventName, eventBody == null ? null : Convert.ToBase64String(eventBody), "NotXml", null);
        }

        public void RegisterEvent(String eventSourceName, String sourceID, String eventName, XElement eventXmlBody, String eventBody)
        {
            this.Register(eventSourceName, sourceID, eventName, eventBody, "Xml", eventXmlBody);
        }

        public XDocument GetEvents(String eventSourceName)
        {
            lock (this.sources)
            {
                XElement source;
                this.sources.TryGetValue(eventSourceName, out source);
                return new XDocument(new XElement("root", source == null ? null : source.Elements()));
            }
        }

        public XDocument GetEvents(String eventSourceName, String sourceID)
        {
            lock (this.sources)
                return new XDocument(new XElement("root", this.Find(eventSourceName, sourceID)));
        }

        public XDocument GetEvent(String eventSourceName, String sourceID, String eventName)
        {
            lock (this.sources)
            {
                XElement id = this.Find(eventSourceName, sourceID);
                XElement ev = id == null ? null : id.Elements("Event").FirstOrDefault(e => (String)e.Attribute("ID") == eventName);
                // no such event: a document without a root
                return ev == null ? new XDocument() : new XDocument(ev);
            }
        }

        public List<String> GetRegisterSource()
        {
            lock (this.sources)
                return this.sources.Keys.ToList();
        }

        /// <summary>
        /// Hands the event to the processing centre named ProcessingCenterName as an added entry;
        /// nothing is sent when the name is empty or no such centre runs.
        /// </summary>
        public void SendStatistic(StatisticEvent statisticEvent)
        {
            if (String.IsNullOrWhiteSpace(this.processingCenterName))
                return;

            IProcessingCenter processingCenter = RC.GetUnsafe<IProcessingCenter>(this.processingCenterName);
            if (processingCenter != null)
                processingCenter.Update(new EntityStateEntry(statisticEvent, EntityState.Added));
        }

        #endregion

        #region Private Methods

        private XElement Find(String eventSourceName, String sourceID)
        {
            XElement source;
            if (!this.sources.TryGetValue(eventSourceName, out source))
                return null;
            return source.Elements().FirstOrDefault(e => (String)e.Attribute("ID") == sourceID);
        }

        private void Register(String eventSourceName, String sourceID, String eventName, String body, String type, XElement xmlBody)
        {
            XElement ev = new XElement("Event",
                new XAttribute("ID", eventName ?? String.Empty),
                new XAttribute("Date", DateTime.Now),
                new XAttribute("Body", body ?? String.Empty),
                new XAttribute("Type", type),
                xmlBody);

            lock (this.sources)
            {
                XElement source;
                if (!this.sources.TryGetValue(eventSourceName, out source))
                    this.sources.Add(eventSourceName, source = new XElement("root"));

                XElement id = this.Find(eventSourceName, sourceID);
                if (id == null)
                    source.Add(id = new XElement(XmlConvert.EncodeLocalName(eventSourceName), new XAttribute("ID", sourceID ?? String.Empty)));

                // only the latest event of a name is kept
                XElement old = id.Elements("Event").FirstOrDefault(e => (String)e.Attribute("ID") == ev.Attribute("ID").Value);
                if (old != null)
                    old.ReplaceWith(ev);
                else
                    id.Add(ev);
            }
        }

        #endregion
    }
}
