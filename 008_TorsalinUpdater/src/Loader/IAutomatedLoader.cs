/*
 * Declares a loader whose only operations are starting and stopping.
 */
namespace Torsalin.Updater.Loader
{
    public interface IAutomatedLoader
    {
        void Start();

        void Stop();
    }
}
