using Data.Galretia.Model.Old;

namespace Priravo.Common.Helpers
{
    /// <summary>
    /// Declared static, so it cannot be instantiated and holds only static members.
    /// </summary>
    public static class FireHazardHelper
    {
    }
}
