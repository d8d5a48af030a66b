using Torsalin.Server.Services.Processing;

namespace Priravo.Server.Linking.Services
{
    /// <summary>
    /// Made by the data exchange manager for its processing centre and registered for those that
    /// set up the exchange triggers through that centre.
    /// </summary>
    public class DataExchangeTriggerCreator
    {
        public DataExchangeTriggerCreator(IProcessingCenter processingCenter)
        {
            ProcessingCenter = processingCenter;
        }

        public IProcessingCenter ProcessingCenter { get; private set; }
    }
}
