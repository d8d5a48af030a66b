using Torsalin.ReferenceCollector;

namespace Torsalin.Server.Services.Processing
{
    /// <summary>
    /// Finds the processing centres the server runs: each registers itself in RC under its name.
    /// </summary>
    public static class ProcessingServiceAlpha
    {
        public static IProcessingCenter GetProcessingCenterByName(string name)
        {
            return RC.GetUnsafe<IProcessingCenter>(name);
        }
    }
}
