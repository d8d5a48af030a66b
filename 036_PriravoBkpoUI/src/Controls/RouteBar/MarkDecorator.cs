using System.Windows;
using Data.Galretia.Model.Old;

namespace Priravo.Bkpo.UI.Controls.RouteBar
{
    /// <summary>
    /// Wraps a gpsEvent for display as a route bar mark (named by the time of its GPS point); the event is held by reference, so later
    /// changes to it show through.
    /// </summary>
    internal class MarkDecorator
    {
        #region Свойства
        /// <summary>
        /// Ссылка на данные
        /// </summary>
        public gpsEvent GpsEvent { get; private set; }
        /// <summary>
        /// Видимое имя (время)
        /// </summary>
        public string DisplayName { get { return GpsEvent.gpsPoint.dDate.ToString(); }  }
        #endregion

        #region Конструкторы
        /// <summary>
        /// No null check here; a null event fails only when DisplayName is read.
        /// </summary>
        public MarkDecorator(gpsEvent gpsEvent)
        {
            this.GpsEvent = gpsEvent;
        }
        #endregion
    }
}
