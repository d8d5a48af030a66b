using System;


namespace Torsalin.Interfaces.Environment
{
    /// <summary>
    /// Интерфейс сохранения/загрузки состояния полл
    /// </summary>
    public interface IAdjustmentSaver
    {
        /// <summary>
        /// Сохранение
        /// </summary>
        /// <param name="AdjustmentControl"></param>
        /// <param name="userId">Id текущего пользователя</param>
        /// <param name="hardwareId">Id рабочей станции</param>
        void Save(object AdjustmentControl, Guid? userId = null, string hardwareId = null);

        /// <summary>
        /// Загрузка
        /// </summary>
        /// <param name="AdjustmentControl"></param>
        /// <param name="userId">Id текущего пользователя</param>
        void Fill(object AdjustmentControl, Guid? userId = null, string hardwareId = null);
    }
}
