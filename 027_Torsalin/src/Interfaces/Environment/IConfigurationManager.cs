using System.Xml.Linq;

namespace Torsalin.Interfaces.Environment
{
    /// <summary>
    /// Конфигурационный менеджер
    /// </summary>
    public interface IConfigurationManager
    {
        /// <summary>
        /// Полчить элемент по xpath
        /// </summary>
        /// <param name="xName">xpath</param>
        /// <returns>элемент xml</returns>
        XElement GetElement(string xName);

        /// <summary>
        /// Сохранить документ
        /// </summary>
        /// <param name="NameSpace">Пространство имен документа</param>
        /// <param name="Element">Содержимое документа</param>
        void SaveDocument(string NameSpace, XElement Element);
        
    }
}
