namespace Priravo.Controls.FireControls.Validation
{
    /// <summary>Field of the fire card checked by FireStaticValidationRule.</summary>
    public enum FireStaticValidationEnum
    {
        Leshoz,
        Prinad,
        Zona
    }
}
