namespace Torsalin.Common.Notification
{
    /// <summary>
    /// How a page is shown: an ordinary tab, or one of a set of pages of which only one is open
    /// (Radio).
    /// </summary>
    public enum WindowControlTypes
    {
        Default = 0,
        Radio = 1
    }
}
