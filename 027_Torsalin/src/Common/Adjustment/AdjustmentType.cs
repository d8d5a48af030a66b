namespace Torsalin.Common.Adjustment
{
    /// <summary>
    /// Where an adjustment came from; UserAndHardware combines two sources.
    /// </summary>
    public enum AdjustmentType
    {
        User, Application, Hardware, Undefined, UserAndHardware,
    }
}
