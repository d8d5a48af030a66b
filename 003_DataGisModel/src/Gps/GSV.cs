using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    ///  Класс описывает состояние спутника GPS 
    /// </summary>
    [DataContract]
    public class GSV
    {
        /// <summary>
        /// Возвращает или задает массив данных о спутниках
        /// </summary>
        [DataMember]
        public IList<Satellite> Satellites { get; private set; }


        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public GSV()
        {
            // The setter is private, so the list is created once here and filled by adding to it.
            Satellites = new List<Satellite>();
        }

        /// <summary>
        /// Возвращает Satellite по PRNы.
        /// </summary>
        /// <param name="PRN">Pseudorandom number (ID спутника)</param>
        public Satellite GetSatelliteByPRN(string PRN)
        {
            // This returns the first satellite whose PRN matches exactly (case-sensitive), or null
            // if none does.
            return Satellites.FirstOrDefault(x => x.PRN == PRN);
        }

        /// <summary>
        /// Возвращает количество спутников, которые видны.
        /// </summary>
        public int GetSatelliteInViewCount()
        {
            // A satellite counts as in view only when its SNR is above zero.
            return Satellites.Count(x => x.SNR > 0);
        }
    }
}
