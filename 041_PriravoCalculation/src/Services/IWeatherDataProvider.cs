using System;

namespace Priravo.Calculation.Services
{
    /// <summary>
    /// Источник метеоданных для расчета прогноза: значения на момент времени для территории и
    /// метеостанции, и последние прочитанные значения
    /// </summary>
    public interface IWeatherDataProvider
    {
        double GetTemperature(DateTime dateTime, string territoryId, string meteostationId);
        double GetDewpoint(DateTime dateTime, string territoryId, string meteostationId);
        double GetPrecipitation(DateTime dateTime, string territoryId, string meteostationId);
        double GetWindSpeed(DateTime dateTime, string territoryId, string meteostationId);
        double GetWindAngle(DateTime dateTime, string territoryId, string meteostationId);

        double LastTemperature { get; set; }
        double LastDewpoint { get; set; }
        double LastWindSpeed { get; set; }
        double LastWindAngle { get; set; }
    }
}
