/*
 * IExecutor.AddTaskStateListener registers this callback, and RemoveTaskStateListener removes it.
 */
namespace Torsalin.Common.Threading
{
    public interface ITaskStateListener
    {
        void OnTaskStateChange(TaskStateChangeEvent changeEvent);
    }
}
