namespace Priravo.Calculation.Model.Forecast
{
    /// <summary>
    /// Класс пожарной опасности по условиям погоды, от I (отсутствует) до V (чрезвычайная)
    /// </summary>
    public enum WeatherFireClass
    {
        I = 1,
        II = 2,
        III = 3,
        IV = 4,
        V = 5
    }
}
