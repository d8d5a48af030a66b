/*
 * Buffers objects pushed in through Update in a bounded linked-list queue and hands them, one at a
 * time, to the abstract UpdateObject on a separate worker loop. Callers of Update and the worker
 * loop share the queue, which objectsForProcessingSyncObject guards. Both dataSelector and
 * observerWorker must be set before StartObserve, which subscribes to the subject and then starts
 * ObserverAsyncWork. StopObserve unsubscribes first so no new items arrive, then stops the worker.
 * Items wrapped in DisposableUpdateObject are unwrapped before processing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Torsalin.Common.Logging;
using Torsalin.Common.Threading;

namespace Torsalin.Common.Observer
{
	/// <summary>
	/// Summary description for AsynchronousDataObserver.
	/// </summary>
	public abstract class AsynchronousDataObserver : IObserver
	{
		private string name;
		protected IObservableSubject dataSelector;
		private bool disposed;

		protected readonly object objectsForProcessingSyncObject = new object();
		/// <summary>
		/// Queued items in arrival order. An item stays here until UpdateObject has returned for
		/// it, so the one being processed still counts toward maxObjectsForProcessing.
		/// </summary>
		protected LinkedList<object> objectsForProcessing	= new LinkedList<object>();
		private int maxObjectsForProcessing					= MaxObjectsForProcessingDefault;
		protected const int MaxObjectsForProcessingDefault	= 1000;
		protected const int MaxObjectsForProcessingMin		= 10;
		protected const int MaxObjectsForProcessingMax		= 1000000;

		protected AsynchronousSealedWorker observerWorker;

		protected Logger log;

		protected AsynchronousDataObserver()
		{
		}

		protected AsynchronousDataObserver(IObservableSubject dataSelector)
		{
			this.dataSelector = dataSelector;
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
					if(observerWorker!=null)
					{
						observerWorker.Dispose();
						observerWorker=null;
					}
					log=null;
				}
			}
			disposed = true;
		}

		#endregion

		#region IObserver members

		public void StartObserve()
		{
			if(dataSelector==null)
			{
				throw new ApplicationException("DataSelector not setted");
			}
			if(observerWorker==null)
			{
				throw new ApplicationException("ObserverWorker not defined");
			}
			dataSelector.AddObserver(this);
			observerWorker.RunAsynchronousWork(ObserverAsyncWork);
		}

		public void StopObserve()
		{
			if(dataSelector!=null)
			{
				dataSelector.RemoveObserver(this);
			}
			if(observerWorker!=null)
			{
				observerWorker.StopWork(stopWaitTimeout: 500);
			}
		}

		public void Update(object obj)
		{
			lock(this.objectsForProcessingSyncObject)
			{
				// When the queue is full the new object is dropped instead of blocking the caller,
				// and nothing already queued is evicted.
				if(objectsForProcessing.Count<maxObjectsForProcessing)
				{
					objectsForProcessing.AddLast(obj);
				}
				else
				{
					log.Warning("Unable to add new object for processing");
				}
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name=value;
			}
		}

		public int MaxObjectsForProcessing
		{
			get
			{
				return maxObjectsForProcessing;
			}
			set
			{
				// Bounds are inclusive: 10 and 1000000 are accepted and 9 throws. Lowering the
				// limit below the current count drops nothing; Update just refuses items until the
				// queue drains below it.
				if(value<MaxObjectsForProcessingMin || value>MaxObjectsForProcessingMax)
				{
					throw new ApplicationException("Incorrect MaxObjectsForProcessing value");
				}
				maxObjectsForProcessing=value;
			}
		}

		#endregion

		/// <summary>
		/// Processes one object taken from the queue.
		/// </summary>
		protected abstract void UpdateObject(object obj);

		protected virtual void ObserverAsyncWork(AsynchronousSealedWorker worker)
		{
			while(worker.CanWork)
			{
				object temp=null;
				LinkedListNode<object> node=null;
				lock(this.objectsForProcessingSyncObject)
				{
					// Peeks without removing. The lock is released before UpdateObject runs, so
					// Update callers are not blocked during processing.
					node=objectsForProcessing.First;
					if(node!=null)
					{
						temp=node.Value;
					}
				}
				if(node!=null)
				{
					DisposableUpdateObject disposableObj=temp as DisposableUpdateObject;
					if(disposableObj!=null)
					{
						// A wrapper already marked Disposed is skipped, yet it is still removed
						// from the queue below.
						if(!disposableObj.Disposed)
						{
							UpdateObject(disposableObj.SourceData);
						}
					}
					else if(temp!=null)
					{
						UpdateObject(temp);
					}
					lock(this.objectsForProcessingSyncObject)
					{
						// Removes by node, so only the item just processed leaves and items added
						// meanwhile stay queued.
						objectsForProcessing.Remove(node);
					}
				}
				else
				{
					// With an empty queue the loop rechecks every 500 ms, which is also the
					// longest wait before a new item is picked up.
					Thread.Sleep(500);
				}
			}
		}
	}
}
