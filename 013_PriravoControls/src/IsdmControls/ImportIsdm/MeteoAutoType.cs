namespace Priravo.Controls.IsdmControls.ImportIsdm
{
    /// <summary>
    /// Способ ввода метеоинформации (значение MeteoAdjustmentModel.MeteoAuto). Только при 0 метеоинформация
    /// и метеопрогноз загружаются из ИСДМ (так же проверяет ImportISDMToolsControl).
    /// </summary>
    public enum MeteoAutoType
    {
        ManualInput = 0,
        MeteoInfoServer = 1,
        DatabaseDriver = 2
    }
}
