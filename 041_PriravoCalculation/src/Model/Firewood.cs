using System.Runtime.Serialization;

namespace Priravo.Calculation.Model
{
    /// <summary>
    /// Stand fuel entry with a name, a short name and a flammability class.
    /// </summary>
    [DataContract]
    public class Firewood
    {
        /// <summary>
        /// Новый объект древостоя указанного класса горимости
        /// </summary>
        /// <param name="shortName">Имя будет сформировано из класса горимости</param>
        public Firewood(string name, string shortName, FireClass kpo)
        {
            Name = name;
            ShortName = shortName ?? kpo.ToString();
            KPO = kpo;
        }

        /// <summary>
        /// Новый объект древостоя указанного класса горимости
        /// </summary>
        /// <param name="shortName">Имя будет сформировано из класса горимости</param>
        public Firewood(string name, string shortName, int kpo)
            : this(name, shortName, (FireClass)kpo)
        {
        }

        /// <summary>
        /// Order fixes the serialized member sequence as Name, ShortName, KPO.
        /// </summary>
        [DataMember(Order = 1)]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Order = 2)]
        public string ShortName
        {
            get;
            set;
        }

        /// <summary>
        /// Holds a FireClass; the int overload of the constructor takes the class as a number.
        /// </summary>
        [DataMember(Order = 3)]
        public FireClass KPO
        {
            get;
            set;
        }
    }
}
