/*
 * Base for conditions that test a value with IsSatisfied and keep a Hashtable cache for a
 * background worker to refresh. The AsyncWork override, which is the inherited worker's job, just
 * calls RebuilCache, and RebuilCache does nothing here. Subclasses override RebuilCache to refill
 * cache, and cacheLockObject is provided to guard it.
 */
using System;
using System.Collections;
using System.Configuration;
using Torsalin.Common.Threading;

namespace Torsalin.Common.Querying.Condition
{
	/// <summary>
	/// Summary description for ConditionWithCache.
	/// </summary>
	public abstract class ConditionWithCache : AsynchronousWorker, IConditionWithMemory
	{
		protected Hashtable cache;
		protected readonly object cacheLockObject = new object();
		private bool disposed;
		public int cacheLifeTimeSec = 600;
		public int cacheLifeTimeSecMin = 10;
		public int cacheLifeTimeSecMax = 3600;

		public int CacheLifeTimeSec
		{
			get
			{
				return cacheLifeTimeSec;
			}
			set
			{
				// The range is inclusive, 10 through 3600 seconds; the default of 600 is ten
				// minutes.
				if(value<cacheLifeTimeSecMin || value>cacheLifeTimeSecMax)
				{
					throw new ConfigurationErrorsException("Incorrect cacheLifeTimeSec value");
				}
				cacheLifeTimeSec=value;
			}
		}

		#region IDisposable members

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#endregion

		#region IConditionWithMemory members

		public abstract bool IsSatisfied(object value);

		/// <summary>
		/// Name of the object type the condition applies to; each condition names its own.
		/// </summary>
		public abstract string TypeString { get; }

		protected virtual void RebuilCache()
		{
		}

		/// <summary>
		/// Each run of the worker's job only rebuilds the cache and evaluates no condition.
		/// </summary>
		public override void AsyncWork()
		{
			RebuilCache();
		}

		#endregion
	}
}
