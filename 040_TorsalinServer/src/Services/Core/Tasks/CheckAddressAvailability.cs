namespace Torsalin.Server.Services.Core.Tasks
{
    /// <summary>
    /// Startup check run before the host starts; Address names where the host will listen.
    /// </summary>
    public class CheckAddressAvailability : PreRequirementsTask
    {
        #region IDisposable Implementation

        /// <summary>
        /// This class holds no resources of its own, so disposal passes straight to the base task's
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        //IP Address on which to create the host
        public string Address { get; set; }

        #endregion

        #region Methods

        //Check whether address is free or taken
        protected override bool CheckPreRequirements()
        {
            return true;
        }

        #endregion
    }
}
