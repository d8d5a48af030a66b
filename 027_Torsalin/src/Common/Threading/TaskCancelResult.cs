namespace Torsalin.Common.Threading
{
    /// <summary>
    /// Result of cancellation calculating operation.
    /// </summary>
    public enum TaskCancelResult
    {
        /// <summary>
        /// Specified task has been cancelled.
        /// </summary>
        Success,
        /// <summary>
        /// Specified task is not found.
        /// </summary>
        TaskNotFound,
        /// <summary>
        /// Waiting for specified timeout interval expired.
        /// </summary>
        WaitTimeout
    }
}
