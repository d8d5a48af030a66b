using System;
using System.Linq;
using System.Xml.Linq;

namespace Torsalin.UI.WPF.Classes
{
    /// <summary>Путь к малому изображению (логотипу) сборки</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyFileSmallImageAttribute : Attribute
    {
        public AssemblyFileSmallImageAttribute(string imagePath) { ImagePath = imagePath; }
        public string ImagePath { get; private set; }
    }

    /// <summary>Телефоны службы поддержки сборки</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class AssemblyPhoneAttribute : Attribute
    {
        public AssemblyPhoneAttribute(params string[] phones) { Phones = phones ?? new string[0]; }
        /// <summary>Из элемента &lt;Phone&gt; файла сведений о сборке: его текст или вложенные элементы по одному номеру</summary>
        public AssemblyPhoneAttribute(XElement phone) : this(phone.HasElements ? phone.Elements().Select(x => x.Value).ToArray() : new[] { phone.Value }) { }
        public string[] Phones { get; private set; }
    }

    /// <summary>Адрес электронной почты службы поддержки сборки</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyEMailAttribute : Attribute
    {
        public AssemblyEMailAttribute(string email) { EMail = email; }
        public string EMail { get; private set; }
    }
}
