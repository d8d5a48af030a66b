using System;

namespace Torsalin.Server.Services.Core.Tasks
{
    /// <summary>
    /// Base of the startup checks run before the host starts (CheckAddressAvailability,
    /// CheckNetworkInterface): each check answers CheckPreRequirements.
    /// </summary>
    public abstract class PreRequirementsTask : IDisposable
    {
        #region IDisposable Implementation

        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        #endregion

        #region Methods

        protected abstract bool CheckPreRequirements();

        #endregion
    }
}
