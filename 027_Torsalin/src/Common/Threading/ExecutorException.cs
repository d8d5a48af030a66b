/*
 * Thrown by Executor.Execute for a repeated task or a missing pool.
 */
using System;

namespace Torsalin.Common.Threading
{
	[Serializable()]
	public class ExecutorException : Exception
	{
	}
}
