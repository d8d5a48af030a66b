namespace Torsalin.Common.Adjustment
{
    /// <summary>
    /// Where an adjustment came from; UserAndHardware combines two sources.
    /// </summary>
    public enum AdjustmentType
    {
        User, Application, Hardware, Undefined, UserAndHardware,
        // Kinds the adjustment models of the parts name: where an adjustment is kept and who sees it.
        None, Service, SubSystem, CurrentUserOnly, Global, Local, LocalWithServerNotification, Private, Public, Client, ServerSide, AdjustmentModelInfo,
        APPLICATION = Application,
    }
}
