/*
 * Lists service lifecycle states with explicit numbers, where Started (1) comes before Starting
 * (2).
 */
namespace Torsalin.Server
{
    public enum ServiceState
    {
        /// <summary>
        /// Initializer
        /// </summary>
        Initialized=0,

        Started=1,
        
        Starting=2,
        
        Stopped=3,

        UnInitialized=4

    }


}
