using System;

namespace Torsalin.Statistic
{
    /// <summary>
    /// Carries the state an object is about to take.
    /// </summary>
    public class ObjectStateChangingEventArgs : EventArgs
    {
        public ObjectState NewState { get; set; }
    }
}
