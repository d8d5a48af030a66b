/*
 * Contract for updating configs under a root directory, recording into an IASUpdateResult.
 */
namespace Torsalin.Server.Updater
{
    public interface IConfigUpdater
    {
        void UpdateConfigs(string rootIASDirectory, IASUpdateResult result, object tagObject2);
    }
}
