using System;

namespace Torsalin.Interfaces.Statistic
{
    /// <summary>
    /// Событие статистики (аудита), отправляемое в центр обработки через IStatistic.SendStatistic
    /// </summary>
    public class StatisticEvent
    {
        /// <summary> Время события </summary>
        public DateTime Timestamp { get; set; }

        /// <summary> Действие </summary>
        public string Action { get; set; }

        /// <summary> Успешно ли выполнено действие </summary>
        public bool IsSuccess { get; set; }

        /// <summary> Примечание </summary>
        public string Remark { get; set; }

        /// <summary> Длительность действия, мс (null - не измерялась) </summary>
        public long? Duration { get; set; }
    }
}
