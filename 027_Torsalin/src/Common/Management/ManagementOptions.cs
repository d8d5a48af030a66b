namespace Torsalin.Common.Management
{
    /// <summary>
    /// Whether an object is exposed for remote management.
    /// </summary>
    public enum ManagementOptions
    {
        Enabled,
        Disabled,
    }
}
