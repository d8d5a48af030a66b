/*
 * Lets producers publish objects through NotifyObservers into a bounded list. A worker started by
 * StartNotify drains that list in order and delivers each object to every registered observer.
 * Publishing and delivery are decoupled: NotifyObservers only enqueues, and the worker calls each
 * observer's Update with a DisposableUpdateObject wrapper. Separate locks guard the queue and the
 * observer list, so publishers are not held up while delivery runs. observableSubjectWorker must
 * be assigned before StartNotify, which otherwise throws.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Configuration;
using Torsalin.Common.Logging;
using Torsalin.Common.Threading;

namespace Torsalin.Common.Observer
{
	/// <summary>
	/// Summary description for ObservableSubject.
	/// </summary>
	public class ObservableSubject : IObservableSubject, IDisposable
	{
		private readonly object observersSyncObject = new object();
		private readonly List<IObserver> observers	= new List<IObserver>();
		private List<IObserver> tmpObservers		= null;
		/// <summary>
		/// Set by AddObserver and RemoveObserver. The worker copies observers into tmpObservers
		/// only when this is set or no copy exists yet.
		/// </summary>
		private bool needUpdateTmpObserversList		= false;
		protected List<object> objectsForObservers	= new List<object>();
		protected object objectsForObserversSyncObject = new object();
		private bool disposed;
		public int maxCapacity=1000;
		public int maxCapacityMin=10;
		public int maxCapacityMax=1000000;

		protected AsynchronousSealedWorker observableSubjectWorker;
		/// <summary>
		/// Used here only to warn about dropped objects.
		/// </summary>
		protected Logger log;

		public ObservableSubject()
		{
		}

		#region IDispose members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if(disposing)
				{
					if(observableSubjectWorker!=null)
					{
						observableSubjectWorker.Dispose();
						observableSubjectWorker=null;
					}
				}
			}
			this.disposed = true;
		}

		#endregion

		public int WaitTimeout
		{
			get
			{
				return observableSubjectWorker.WaitTimeout;
			}
			set
			{
				observableSubjectWorker.WaitTimeout=value;
			}
		}

		#region IObservableSubject members

		public void AddObserver(IObserver observer)
		{
			lock(observersSyncObject)
			{
				if(!observers.Contains(observer))
				{
					observers.Add(observer);
					needUpdateTmpObserversList=true;
				}
			}
		}

		public void RemoveObserver(IObserver observer)
		{
			lock(observersSyncObject)
			{
				if(observers.Contains(observer))
				{
					observers.Remove(observer);
					needUpdateTmpObserversList=true;
				}
			}
		}

		public void NotifyObservers(object obj)
		{
			lock(objectsForObserversSyncObject)
			{
				// When the queue is full the object is dropped with a warning. For example, with
				// maxCapacity 1000 the 1001st unprocessed object is lost.
				if(objectsForObservers.Count<maxCapacity)
				{
					objectsForObservers.Add(obj);
				}
				else
				{
					log.Warning("Unable to add new object for observers");
				}
			}
		}

		public int MaxCapacity
		{
			get
			{
				return maxCapacity;
			}
			set
			{
				// The range is inclusive, 10 through 1000000, and a bad value is reported as a
				// configuration error.
				if(value<maxCapacityMin || value>maxCapacityMax)
				{
					throw new ConfigurationErrorsException("Incorrect maxCapacity value");
				}
				maxCapacity=value;
			}
		}

		public void StartNotify()
		{
			if(observableSubjectWorker==null)
			{
				throw new ApplicationException("ObservableSubjectWorker not defined");
			}
			observableSubjectWorker.RunAsynchronousWork(ObservableSubjectAsyncWork);
		}

		public void StopNotify()
		{
			// Stops delivery only: observers stay registered, and queued objects remain for a
			// later StartNotify.
			if(observableSubjectWorker!=null)
			{
				observableSubjectWorker.StopWork(stopWaitTimeout: 500);
			}
		}

		#endregion

		#region private

		private void ObservableSubjectAsyncWork(AsynchronousSealedWorker worker)
		{
			while(worker.CanWork)
			{
				object temp=null;
				IObserver observer=null;
				lock(objectsForObserversSyncObject)
				{
					if(objectsForObservers.Count>0)
					{
						temp=objectsForObservers[0];
						// The object is dequeued before delivery, so if no observers are
						// registered it is simply discarded.
						objectsForObservers.RemoveAt(0);
					}
				}
				if(temp!=null)
				{
					lock(observersSyncObject)
					{
						if(needUpdateTmpObserversList || tmpObservers==null)
						{
							tmpObservers=new List<IObserver>(observers);
							needUpdateTmpObserversList=false;
						}

						for(int i=0;i<tmpObservers.Count;i++)
						{
							observer=tmpObservers[i];
							// The using block disposes the wrapper right after Update returns, so
							// an observer that keeps the wrapper holds an object that has already
							// been disposed.
							using(DisposableUpdateObject tempObj=new DisposableUpdateObject(temp))
							{
								observer.Update(tempObj);
							}

						}
					}
				}
				else
				{
					// Polls every 500 ms while nothing is queued.
					Thread.Sleep(500);
				}
			}
		}

		#endregion
	}
}
