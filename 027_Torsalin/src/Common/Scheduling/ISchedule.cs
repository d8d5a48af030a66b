using System;
using System.Collections.Generic;

namespace Torsalin.Common.Scheduling
{
    /// <summary>
    /// Cloneable, so one schedule can be copied for another task.
    /// </summary>
    public interface ISchedule : ICloneable
    {
        /// <summary>
        /// рассчитывает следующий раз выполнения задания и возвращает его
        /// </summary>
        /// <param name="checkTime"></param>
        /// <returns></returns>
        DateTime? NextExecution(DateTime checkTime);

        /// <summary>
        /// Активность задания
        /// </summary>
        bool Active { get; set; }

        /// <summary>
        /// Дата старта (null - без ограничения)
        /// </summary>
        DateTime? StartDate { get; set; }

        /// <summary>
        /// Дата окончания (null - без ограничения)
        /// </summary>
        DateTime? EndDate { get; set; }

        /// <summary>
        /// Парсинг информации
        /// </summary>
        /// <param name="parameters"></param>
        void Parse(List<string> parameters);
    }
}
