using System;

namespace Torsalin.Common.Observer
{
	/// <summary>
	/// Wraps an object handed to an observer; once disposed, a queued copy is skipped.
	/// </summary>
	public class DisposableUpdateObject : IDisposable
	{
		public DisposableUpdateObject(object sourceData)
		{
			SourceData = sourceData;
		}

		public object SourceData { get; private set; }

		public bool Disposed { get; private set; }

		public void Dispose()
		{
			Disposed = true;
		}
	}
}
