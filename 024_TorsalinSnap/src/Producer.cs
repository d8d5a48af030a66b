using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torsalin.Interfaces.Statistic;

namespace Torsalin.Statistic
{
	/// <summary>
	/// Статистика компонента, хранимая в памяти: события по источникам (см. <see cref="IStatistic"/>)
	/// </summary>
	public class Producer : IStatistic
	{
		private readonly object sync = new object();
		private readonly List<XElement> rows = new List<XElement>();

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="Producer"/>
		/// </summary>
		/// <param name="producerName">Имя компонента, ведущего статистику</param>
		/// <param name="topic">Тема статистики</param>
		public Producer(string producerName, string topic)
		{
			this.ProducerName = producerName;
			this.Topic = topic;
		}

		public string ProducerName { get; private set; }
		public string Topic { get; private set; }

		/// <summary>
		/// Статистика никуда не отправляется
		/// </summary>
		public string ProcessingCenterName { get { return string.Empty; } }

		public void RegisterEvent(string eventSourceName, string sourceID, string eventName, string eventBody)
		{
			this.Add(eventSourceName, sourceID, eventName, eventBody, "Xml");
		}

		public void RegisterEvent(string eventSourceName, string sourceID, string eventName, byte[] eventBody)
		{
			this.Add(eventSourceName, sourceID, eventName, eventBody == null ? string.Empty : Convert.ToBase64String(eventBody), "NotXml");
		}

		public void RegisterEvent(string eventSourceName, string sourceID, string eventName, XElement eventXmlBody, string eventBody)
		{
			this.Add(eventSourceName, sourceID, eventName, eventXmlBody != null ? eventXmlBody.ToString(SaveOptions.DisableFormatting) : eventBody, "Xml");
		}

		public XDocument GetEvents(string eventSourceName)
		{
			return this.Select(r => (string)r.Attribute("Source") == eventSourceName);
		}

		public XDocument GetEvents(string eventSourceName, string sourceID)
		{
			return this.Select(r => (string)r.Attribute("Source") == eventSourceName && (string)r.Attribute("SourceID") == sourceID);
		}

		public XDocument GetEvent(string eventSourceName, string sourceID, string eventName)
		{
			return this.Select(r => (string)r.Attribute("Source") == eventSourceName && (string)r.Attribute("SourceID") == sourceID && (string)r.Attribute("EventName") == eventName);
		}

		public List<string> GetRegisterSource()
		{
			lock (this.sync)
				return this.rows.Select(r => (string)r.Attribute("Source")).Distinct().ToList();
		}

		public void SendStatistic(StatisticEvent statisticEvent)
		{
			this.Add(this.ProducerName, this.Topic, statisticEvent.Action, statisticEvent.Remark, statisticEvent.IsSuccess ? "Success" : "Error");
		}

		private void Add(string source, string sourceID, string eventName, string body, string type)
		{
			var row = new XElement("row",
				new XAttribute("Source", source ?? string.Empty),
				new XAttribute("SourceID", sourceID ?? string.Empty),
				new XAttribute("EventName", eventName ?? string.Empty),
				new XAttribute("EventDate", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")),
				new XAttribute("Body", body ?? string.Empty),
				new XAttribute("Type", type));
			lock (this.sync)
				this.rows.Add(row);
		}

		private XDocument Select(Func<XElement, bool> filter)
		{
			lock (this.sync)
				return new XDocument(new XElement("docum", this.rows.Where(filter).Select(r => new XElement(r))));
		}
	}
}
