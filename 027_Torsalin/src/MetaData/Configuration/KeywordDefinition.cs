using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Configuration of Keyword.
    /// </summary>
    [DataContract]
    public class KeywordDefinition : Torsalin.MetaData.Interfaces.IConfiguration
    {
        #region Constructors
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="text">Текст</param>
        public KeywordDefinition(string name = "", string text = "")
        {
            this.Name = name;
            this.Text = text;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Имя ключевого слова.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Значение.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        #endregion

        /// <summary>
        /// A keyword has no children: the copy holds the same name and text.
        /// </summary>
        public KeywordDefinition CloneItemWithChild()
        {
            return new KeywordDefinition(this.Name, this.Text);
        }

        /// <summary>
        /// Реализация IChildRequest.GetChildElements.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Torsalin.MetaData.Interfaces.IConfiguration> GetChildElements()
        {
            // A keyword has no child configuration elements. Callers receive null, not an empty
            // sequence.
            return null;
        }
    }
}
