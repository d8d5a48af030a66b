namespace Priravo.Controls.FireControls.Validation
{
    /// <summary>Field of a fire dynamics row checked by DynamicValidationRule.</summary>
    public enum DynamicValidationEnum
    {
        Type,
        Kvartal
    }
}
