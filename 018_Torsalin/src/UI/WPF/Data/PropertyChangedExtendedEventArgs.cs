using System;
using System.ComponentModel;

namespace Torsalin.UI.WPF.Data
{
    /// <summary>
    /// Общий класс для передачи данных об изменении значений свойств.
    /// </summary>
    public class PropertyChangedExtendedEventArgs : PropertyChangedEventArgs
    {
        #region public properties

        /// <summary>
        /// Предыдущее значение свойства.
        /// </summary>
        public virtual Object OldValue { get; private set; }

        /// <summary>
        /// Текущее значение свойства.
        /// </summary>
        public virtual Object NewValue { get; private set; }
        #endregion

        /// <summary>
        /// Создает данные об изменении значения свойства.
        /// </summary>
        /// <param name="propertyName">Имя свойства.</param>
        /// <param name="oldValue">Предыдущее значение.</param>
        /// <param name="newValue">Текущее значение.</param>
        public PropertyChangedExtendedEventArgs(String propertyName, Object oldValue, Object newValue)
            : base(propertyName)
        {
            // Private setters fix both values at construction, though subclasses can override the
            // virtual getters. Neither value is checked, so either may be null.
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
