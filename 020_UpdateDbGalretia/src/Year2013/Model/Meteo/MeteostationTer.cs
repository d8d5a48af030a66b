/*
 * Links one meteostation to one territory by their guids, with its own MeteostationTerId, as
 * serializable data members.
 */
namespace UpdateDb.Galretia.Year2013.Model.Meteo
{
    using System;
    using System.Runtime.Serialization;
        
    public class MeteostationTer
    {
        [DataMember]
        public Guid MeteostationTerId { get; set; }

        [DataMember]
        public Guid TerId { get; set; }

        [DataMember]
        public Guid MeteostationId { get; set; }
    }
}
