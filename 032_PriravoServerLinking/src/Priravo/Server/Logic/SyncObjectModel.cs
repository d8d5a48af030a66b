using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Objects;
using System.ServiceModel.Syndication;
using Data.Galretia.Model.Old;

namespace Priravo.Server.Logic
{
	/// <summary>
	/// Describes one synchronized entity type: how its rows are selected, how two copies are
	/// compared, and which properties drive syncing. T must be a class with change tracking.
	/// </summary>
	public class SyncObjectModel<T> where T : class, IObjectWithChangeTracker
	{
		/// <summary>
		/// Выборка данных для синхронизации.
		/// </summary>
		public Expression<Func<ObjectQuery<T>, IQueryable<T>>> GetDataQuery { get; set; }

		/// <summary>
		/// Сравнение сущностей.
		/// </summary>
		public Func<T, T, bool> Comparer { get; set; }

		/// <summary>
		/// Зависимые свойства, все свойства, которые диктуют логику синхронизации сущности.
		/// Формат: [< свойство >, < свойство, от которого зависит синхронизация >].<br />
		/// Например: <br />
		/// { <br />
		/// { "SS", "SB" }, <br />
		/// { "SW", "SB" }, <br />
		/// { "BadgeBorrow", "SB" } <br />
		/// } <br />
		/// означает, что свойства SS, SW, BadgeBorrow будут синхронизированы если не равны свойству SB.
		/// </summary>
		public string[,] DependencyFields { get; set; }

		/// <summary>
		/// Название задачи.
		/// </summary>
		public string Name { get; set; }
	}
}
