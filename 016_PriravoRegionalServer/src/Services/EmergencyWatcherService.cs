/*
 * Holds the settings of a server service derived from ServiceBasis: names of processing centers,
 * an executor service and a bridge service, a string of analysis subject codes, and a timeout in
 * seconds. Each setting is a plain property that reads and writes its own private field with no
 * checks, so null, empty or negative values are stored as given. The lifecycle overrides inherited
 * from ServiceBasis are declared here alongside a public StartAnalysisTasks method.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Priravo.Regional.Server.Triggers;
using Torsalin.Server;

namespace Priravo.Regional.Server.Services
{
public class EmergencyWatcherService: ServiceBasis
{
	private DifficultFireDangerSituationTrigger dfficultFireDangerSituationTrigger;

	/// <summary>
	/// DebuggerBrowsable Never hides these backing fields in debugger windows, so only the public
	/// properties show there.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string processingCenterName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string commonProcessingCenterName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string executorServiceName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string analysisSubjectCodes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string itkOsBridgeServiceName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int timeoutSec;

	public string ProcessingCenterName
	{
		// NoInlining makes each accessor its own call instead of letting the JIT inline it.
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return processingCenterName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			processingCenterName = value;
		}
	}

	public string CommonProcessingCenterName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return commonProcessingCenterName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			commonProcessingCenterName = value;
		}
	}

	public string ExecutorServiceName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return executorServiceName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			executorServiceName = value;
		}
	}

	public string AnalysisSubjectCodes
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return analysisSubjectCodes;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			analysisSubjectCodes = value;
		}
	}

	public string ItkOsBridgeServiceName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return itkOsBridgeServiceName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			itkOsBridgeServiceName = value;
		}
	}

	public int TimeoutSec
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return timeoutSec;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			timeoutSec = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void InitializeService() { }

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void StartService() { }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void StartAnalysisTasks() { }

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void StopService() { }

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void UnInitializeService() { }

	/// <summary>
	/// The constructor sets nothing, so the strings start as null and the timeout as zero until the
	/// properties are assigned.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public EmergencyWatcherService()
	{
	}

}
}
