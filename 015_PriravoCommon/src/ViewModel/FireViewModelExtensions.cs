using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Processing;

namespace Priravo.Common.ViewModel
{
	/// <summary>
	/// Each Select method takes the Fires from the view models, filters them with a Fires
	/// extension, then maps the result back to the same view model instances.
	/// </summary>
	public static class FireViewModelExtensions
	{
		/// <summary>
		/// Отличия пожара от исходных значений из БД, записанных его трекером изменений
		/// </summary>
		public static ObjectDifference GetDifferences(this Fires fire)
		{
			return ObjectDifference.FromOriginalValues(fire, fire.ChangeTracker.OriginalValues);
		}

		/// <summary>
		/// Последняя запись динамики пожара на момент date (null - записей до date нет)
		/// </summary>
		static Dinamika LastDinamikaToDate(Fires fire, DateTime date)
		{
			return fire.Dinamika.Where(x => x.tDateTime <= date).OrderByDescending(x => x.tDateTime).FirstOrDefault();
		}

		/// <summary>
		/// Активный на дату: первая запись не позже дня date, последняя на date не в состоянии
		/// 5 (локализован) и не 7 (ликвидирован), как QueryExpressions.SelectFiresActiveForDateTime.
		/// </summary>
		static bool IsActiveForDate(Fires fire, DateTime date)
		{
			var last = LastDinamikaToDate(fire, date);
			return fire.Dinamika.Any(x => x.tDateTime.Date <= date) && last != null && last.kod != 5m && last.kod != 7m;
		}

		/// <summary>
		/// Активные пожары: последняя запись динамики не в состоянии 5 и не 7
		/// </summary>
		static IEnumerable<Fires> IncludeActiveFires(this IEnumerable<Fires> fires)
		{
			return fires.Where(f => IsActiveForDate(f, DateTime.MaxValue));
		}

		static IEnumerable<Fires> FiresActiveForDate(this IEnumerable<Fires> fires, DateTime date)
		{
			return fires.Where(f => IsActiveForDate(f, date));
		}

		/// <summary>
		/// Активные на дату и ликвидированные в день date
		/// </summary>
		static IEnumerable<Fires> FiresActiveForDateIncludeLiquid(this IEnumerable<Fires> fires, DateTime date)
		{
			return fires.Where(f => IsActiveForDate(f, date) || f.Dinamika.Any(x => x.kod == 7m && x.tDateTime.Date == date.Date));
		}

		/// <summary>
		/// Обнаруженные за период: первая запись динамики в днях from..to включительно,
		/// как QueryExpressions.SelectFiresForPeriod.
		/// </summary>
		static IEnumerable<Fires> FiresForPeriod(this IEnumerable<Fires> fires, DateTime from, DateTime to)
		{
			return fires.Where(f => f.Dinamika.Any() && f.Dinamika.Min(x => x.tDateTime).Date >= from.Date && f.Dinamika.Min(x => x.tDateTime).Date <= to.Date);
		}

		/// <summary>
		/// поиск по списку объектов таблицы связей загорания. возвращает список объектов модели данных загорания, подходящих по условию
		/// </summary>
		static IEnumerable<FireViewModel> filterVMList(this IEnumerable<Fires> fires, IEnumerable<FireViewModel> firesVM)
		{
			// Keeps each view model whose Fires is in the filtered set, matched by Fires equality.
			// Input order and duplicates are kept. The query is deferred, so it runs again on each
			// enumeration.
			IEnumerable<FireViewModel> ret = firesVM.Where(x => fires.Contains(x.Fire));
			// Count() enumerates the whole query once just to test for a match.
			if (ret.Count() > 0)
			{
				return ret;
			}

			// Returns an empty sequence when nothing matches.
			return Enumerable.Empty<FireViewModel>();
		}


		/// <summary>
		/// Получение списка ликвидированных загораний на указанную дату.
		/// </summary>
		/// <param name="q">Список загораний</param>
		public static IQueryable<FireViewModel> SelectFiresLikvidForDate(this IEnumerable<FireViewModel> q, DateTime date)
		{
			// Ликвидирован на дату: последняя запись динамики не позже date в состоянии 7, как QueryExpressions.SelectFiresLikvidForDate.
			return q.Select(x => x.Fire).Where(f => LastDinamikaToDate(f, date)?.kod == 7m).filterVMList(q).AsQueryable();
		}


		/// <summary>
		/// Получение списка активных загораний на указанную дату.
		/// </summary>
		public static IQueryable<FireViewModel> SelectFiresActiveForDate(this IEnumerable<FireViewModel> q, DateTime date)
		{
			return q.Select(x => x.Fire).FiresActiveForDate(date).filterVMList(q).AsQueryable();
		}

		/// <summary>
		/// Получение списка активных загораний на указанную дату.
		/// </summary>
		public static IQueryable<FireViewModel> SelectFiresActiveForDateIncludeLiquid(this IEnumerable<FireViewModel> q, DateTime date)
		{
			return q.Select(x => x.Fire).FiresActiveForDateIncludeLiquid(date).filterVMList(q).AsQueryable();
		}


		/// <summary>
		/// Получение списка активных загораний на указанный период.
		/// </summary>
		public static IQueryable<FireViewModel> SelectFiresForPeriod(this IEnumerable<FireViewModel> q, DateTime date1, DateTime date2)
		{
			// Which ends of the date1 to date2 range count is decided by FiresForPeriod.
			return q.Select(x => x.Fire).FiresForPeriod(date1, date2).filterVMList(q).AsQueryable();
		}
	}
}
