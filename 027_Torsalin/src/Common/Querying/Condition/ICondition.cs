namespace Torsalin.Common.Querying.Condition
{
    /// <summary>
    /// Контракт на условия
    /// </summary>
    public interface ICondition
    {
        /// <summary>
        /// Проверка условия.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        bool IsSatisfied(object value);
    }
}
