namespace Torsalin.Common.Threading
{
    /// <summary>
    /// Список, выполняемых задач.
    /// </summary>
    public interface IRunnableList : IRunnable
    {
        /// <summary>
        /// Holds the child tasks run as part of this list.
        /// </summary>
        System.Collections.Generic.IList<IRunnable> RunnableList{get;}
    }
}
