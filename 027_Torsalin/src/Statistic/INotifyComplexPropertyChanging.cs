using System;
using System.Data.Metadata.Edm;

namespace Torsalin.Statistic
{
    /// <summary>
    /// This interface enables entities to notify object context when complex property is changing.
    /// </summary>
    /// <remarks>
    /// This interface is required when severl of complex-type objects
    /// refer to the same complex-type instance and we need to be able to change complex-property value.
    /// </remarks>
    public interface INotifyComplexPropertyChanging
    {
        /// <summary>
        /// Raised before a shared complex value changes, so the context can respond before the
        /// instance is altered.
        /// </summary>
        event EventHandler ComplexPropertyChanging;
    }
}
