using System.Collections.Generic;
using System.Linq;
using Torsalin.Interfaces.Statistic;

namespace Torsalin.Snap
{
	/// <summary>
	/// Значение счетчика статистики с тегами, к которым оно относится
	/// </summary>
	public class StatisticValue
	{
		public IList<string> Tags { get; set; }
		public int Value { get; set; }
	}

	/// <summary>
	/// Счетчики статистики SNAP-канала поверх событий <see cref="IStatistic"/>:
	/// счетчик "Группа.Имя" - источник событий, тег - идентификатор источника, значение - тело события
	/// </summary>
	public static class StatisticExtensions
	{
		/// <summary>
		/// Добавляет value к счетчику group.name с тегом tag
		/// </summary>
		public static void WriteValues(this IStatistic statistic, string group, string name, int value, string tag)
		{
			statistic.RegisterEvent(group + "." + name, tag, name, value.ToString());
		}

		/// <summary>
		/// Суммы счетчика (например "Send.Error") по тегам
		/// </summary>
		public static IEnumerable<StatisticValue> GetValues(this IStatistic statistic, string counter)
		{
			int v;
			return statistic.GetEvents(counter).Root.Elements("row")
				.GroupBy(r => (string)r.Attribute("SourceID"))
				.Select(g => new StatisticValue { Tags = new[] { g.Key }, Value = g.Sum(r => int.TryParse((string)r.Attribute("Body"), out v) ? v : 0) })
				.ToList();
		}

		/// <summary>
		/// Считает событие eventName компонента sourceName; для принятого пакета тег операции дополняется его типом
		/// и адресами. Возвращает тег операции для дальнейшей статистики и журнала
		/// </summary>
		public static string CollectStatistic(this IStatistic statistic, string operation, string sourceName, string eventName, SnapDataGotEventArgs e = null)
		{
			if (e != null)
				operation = operation + "#" + e.PackType.ToString("X2") + ":" + e.SourceAddress + "->" + e.DestinationAddress;

			statistic.WriteValues(sourceName, eventName, 1, operation);
			return operation;
		}
	}
}
