namespace Priravo.Controls.GisControls
{
    /// <summary>Which grid of the tracks list is shown.</summary>
    public enum TrackGridType
    {
        None,
        Tracks,
        Points,
        Areas,
        Events
    }
}
