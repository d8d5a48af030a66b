namespace Torsalin.Common.Threading
{
    /// <summary>
    /// Task result of execution
    /// </summary>
    public enum TaskExecutionResult
    {
        /// <summary>
        /// Task has completed calculating successfully.
        /// </summary>
        Succeeded,

        /// <summary>
        /// Task has completed with exception.
        /// </summary>
        Failed,

        /// <summary>
        /// Task has been canceled.
        /// </summary>
        Canceled
    }
}
