namespace Torsalin.Common.Data
{
    using System;

    /// <summary>
    /// Предоставляет значения с ограничениями.
    /// </summary>
    /// <typeparam name="T">Тип.</typeparam>
    public class IntervalValue<T> where T : IComparable
    {
        private T internalValue;
        private readonly T defaultValue;
        private readonly T minValue;
        private readonly T maxValue;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="IntervalValue{T}" />.
        /// </summary>
        /// <param name="curValue">Текущее значение.</param>
        /// <param name="defaultValue">Значение по умолчанию.</param>
        /// <param name="minValue">Минимальное значение.</param>
        /// <param name="maxValue">Максимальное значение.</param>
        public IntervalValue(T curValue, T defaultValue, T minValue, T maxValue)
        {
            // The constructor does not clamp and does not check that min is not above max. The
            // default value is stored but never read by the class.
            this.internalValue = curValue;
            this.defaultValue = defaultValue;
            this.minValue = minValue;
            this.maxValue = maxValue;
        }

        /// <summary>
        /// Получает или устанавливает значение.
        /// </summary>
        /// <value>Значение.</value>
        public T Value
        {
            get
            {
                // Clamping happens on read and is written back, so an out-of-range value is kept
                // as given until the first read. Example: range 1..10, set 15, reading returns 10
                // and stores 10.
                if (this.internalValue.CompareTo(this.minValue) < 0)
                {
                    this.internalValue = this.minValue;
                }

                // If min is greater than max, this second check wins and the result is max.
                if (this.internalValue.CompareTo(this.maxValue) > 0)
                {
                    this.internalValue = this.maxValue;
                }

                return this.internalValue;
            }

            set
            {
                this.internalValue = value;
            }
        }
    }
}
