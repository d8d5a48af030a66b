/*
 * Fills a slot among the ServiceBasis services for the sound channel, but every lifecycle step
 * (initialize, start, stop and uninitialize) is empty, so running it changes no state.
 */
using System.ServiceModel;
using Torsalin.Common.Logging.Exceptions;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Server.Management;

namespace Torsalin.Server.Services.Sound
{
    /// <summary>
    /// serves sound channel
    /// </summary>
    public class SoundChannelService : ServiceBasis
    {
        public SoundChannelService()
        {
        }

        protected override void InitializeService()
        {
            
        }

        protected override void StartService()
        {
            
        }

        protected override void StopService()
        {
            
        }

        protected override void UnInitializeService()
        {
            
        }
    }
}
