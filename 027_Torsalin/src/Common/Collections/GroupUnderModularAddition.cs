using System.Diagnostics;

namespace Torsalin.Common.Collections
{
    /// <summary>
    /// Представляет множество чисел  конечного поля GF(Modulus) - конечное множество элементов конечного абелева аддитивного кольца.
    /// </summary>
    public class GroupUnderModularAddition
    {
        public const int IdentityElement = 0;
        private int modulus;
        /// <summary>
        /// Settable after construction and not validated; every method reads the current value.
        /// </summary>
        public int Modulus { set { modulus = value; } get { return modulus; } }
       
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="modulus">Остаток от деления маршрута.</param>
        public GroupUnderModularAddition(int modulus)
        {
            this.Modulus = modulus;
        }

        /// <summary>
        /// Сложить с заданным модулем абелева аддитивного кольца .
        /// </summary>
        /// <param name="a">Первое целое число.</param>
        /// <param name="b">Второе целое число.</param>
        /// <returns>Результат суммирования с заданным модулем.</returns>
        public int AddUnderModular(int a, int b)
        {
            int result;
          
            // C# % keeps the sign of the dividend, so a negative sum gives a negative result:
            // Modulus 5, a = -3, b = 1 gives -2. The sum wraps on int overflow, and Modulus 0
            // throws DivideByZeroException.
            result = (a + b) % Modulus;

            return result;
        }

        /// <summary>
        /// Получить инвертированный элемент для элемента  абелева аддитивного кольца.
        /// </summary>
        /// <param name="a">Заданный элемент.</param>
        /// <returns>Инвертированное значение заданного элемента.</returns>
        public int GetInverseElement(int a)
        {
            // The result is not reduced: with Modulus 5, a = 2 gives 3, but a = 0 gives 5.
            return Modulus - a;
        }

        /// <summary>
        /// Получить элемент конечного поля GF(Modulus) конгруэнтный таргетному элементу.
        /// </summary>
        /// <param name="a">Таргетный элемент.</param>
        /// <returns>Элемент из конечного поля GF(Modulus).</returns>
        public int GetCongruentUnderModularElementFromGroup(int a)
        {
            // Если элемент целочислен положительный
            if (a > 0)
                return a % Modulus;

            // Если элемент целочислен отрицательный, приводим его к целочисленному остаточному классу по модулю Modulus.
            // В таблице сравнения для удобства выводим заданный элемент и сравнимый элемент.
            // With Modulus 5, a = -3 gives 2, a = -4 gives 1, and a = 0 gives 0.
            int result = ((a % Modulus) + Modulus) % Modulus;

            // Checked only in debug builds.
            Debug.Assert(result < Modulus && result > -Modulus);
            return result;
        }

        /// <summary>
        /// Проверить принадлежит ли заданный элемент множеству элементов конечного поля GF(Modulus).
        /// </summary>
        /// <param name="element">Элемент.</param> 
        /// <returns><value>True</value> - принадлежит,<value>False</value> - не принадлежит.</returns>
        public bool CheckBelongingToGroup(int element)
        {
            // Members are 0 through Modulus - 1.
            return element >= 0 && element < Modulus;
        }        
    }
}
