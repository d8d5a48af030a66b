/*
 * Tests one RoutingPoint on a worker thread. Point must be set before StartInternalThread, because
 * ThreadProc reads it straight away. ThreadProc pings the address and writes the time of the test,
 * an Available or Offline state and a status text to the point. It stores the ping result as a
 * boxed bool in Result and sets Handle. StopInternalThread and Dispose also set Handle, then wait
 * up to the given timeout for the thread.
 */
using System;
using Torsalin.Common.Logging;
using System.Threading;
using System.Net.NetworkInformation;


namespace Torsalin.Server.Services.Routing
{
	public class TestConnectionTask : IDisposable
	{

		protected Logger log = LoggingManager.GetLogger("TestConnectionTask");
		protected Thread workThread = null;
		private bool disposed = false;
		/// <summary>
		/// Manual-reset and created unsignaled; once set, it stays signaled for every waiter.
		/// </summary>
		private ManualResetEvent handle = new ManualResetEvent(false);
		
		private RoutingPoint point;
		private object result;
		private int number;


		public TestConnectionTask()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Stopping the thread waits up to 10 seconds before it falls back to abort.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					// Release managed resources.
					StopInternalThread(10000);
				}

				// Release unmanaged resources. If disposing is false,
				// only the following code is executed.
				disposed = true;
			}
		}

		#region Properties

		public RoutingPoint Point
		{
			get { return point; }
			set { point = value; }
		}
		public ManualResetEvent Handle
		{
			get { return handle; }
		}
		public int Number
		{
			get { return number; }
			set { number = value; }
		}
		public object Result
		{
			get { return result; }
			set { result = value; }
		}

		#endregion


		public void StartInternalThread()
		{
			// A second call while a thread exists does nothing.
			if (workThread == null)
			{
				workThread = new Thread(new ThreadStart(ThreadProc));
				workThread.Start();
			}
		}

		public void StopInternalThread(int waitTimeout)
		{
			if (workThread != null)
			{
				// Ask the thread to stop
				handle.Set();

				// Wait until thread finished
				if (!workThread.Join(waitTimeout))
				{
					// If 'waitTimeout' expired, abort the thread
					// We must avoid such situation!
					workThread.Abort();
				}

				// Thread don't needed anymore
				workThread = null;
			}
		}

		private void ThreadProc()
		{
			Point.Status = "Started";
			// Passive points are never pinged: Result stays null and Handle is not set by this
			// path.
			if (Point.Type == RoutingPointType.PassiveMode)
			{
				workThread = null;
				return;
			}
			try
			{

				// Ping timeout in milliseconds.
				int timeout = 3000;
				bool IsAlive = false;
				try
				{
					Point.Status = "Test";
					using (Ping pinger = new Ping())
					{
						// Any exception from Send is swallowed by the inner catch, so IsAlive
						// stays false and the point is marked Offline.
						PingReply p = pinger.Send(Point.Address, timeout);
						IsAlive = p.Status == IPStatus.Success;
						if(!IsAlive && Point.Type !=  RoutingPointType.HTTP)
							Point.Status = "Port issue";
					}
				}
				catch { }

				Result = IsAlive;
				Point.LastTested = DateTime.Now;
				if (IsAlive) Point.State = RoutingPointState.Available;
				else Point.State = RoutingPointState.Offline;
				if (Result != null)
				{
					// A failed test gives, for example, "NoResponse:" followed by the current
					// local time as text.
					Point.Status = ((bool)Result) ? "SendOK" : "NoResponse:" + DateTime.Now.ToString();
				}

				// Set the event to signal the result.
				handle.Set();
			}
			catch (Exception exc)
			{
				// This path does not set Handle, so a caller waiting on it only returns when its
				// own wait times out.
				Point.Status = "Error happened";
				Point.State = RoutingPointState.Offline;
			}
		}

	}
}
