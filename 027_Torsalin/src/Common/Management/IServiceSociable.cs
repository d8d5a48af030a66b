namespace Torsalin.Common.Management
{
    using System.Collections.Generic;

    /// <summary>
    /// Returns a snapshot of an object's state as a list of values.
    /// </summary>
    public interface IServiceSociable
    {
        List<object> GetState();
    }
}
