/*
 * A List that also serves as an IQueryable: every read of Expression or Provider wraps the list in
 * a fresh EnumerableQuery, so queries run in memory.
 */
namespace Torsalin.Common.Querying.Anonymous
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;

	internal class QueryableList<T> : List<T>, IQueryable<T>
	{
		public Type ElementType
		{
			get
			{
				return typeof(T);
			}
		}

		public Expression Expression
		{
			get
			{
				return ((IQueryable)new EnumerableQuery<T>(this)).Expression;
			}
		}

		public IQueryProvider Provider
		{
			get
			{
				return ((IQueryable)new EnumerableQuery<T>(this)).Provider;
			}
		}
	}
}
