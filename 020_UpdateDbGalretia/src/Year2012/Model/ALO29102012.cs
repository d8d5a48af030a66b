using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    /// <summary>
    /// Data record for an aviation base from the 29.10.2012 schema. Only the fields marked
    /// DataMember take part in contract serialization.
    /// </summary>
    public class ALO29102012
    {
        // ***** Поля для импорта *****

        /// <summary>
        /// код АВС
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string alo_bzo { get; set; }
        /// <summary>
        /// Наименование (полное)
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string alo_name { get; set; }
        /// <summary>
        /// Наименование (сокращеннное)
        /// </summary>
        public string alo_sokr { get; set; }
        /// <summary>
        /// Населенный пункт
        /// </summary>
        public string alo_loc { get; set; }
        /// <summary>
        /// Код отделения управления
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string alo_ter { get; set; }
        /// <summary>
        /// Активна
        /// </summary>
        public decimal? act { get; set; }
        /// <summary>
        /// Широта
        /// </summary>
        public decimal? nLat { get; set; }
        /// <summary>
        /// Долгота
        /// </summary>
        public decimal? nLon { get; set; }
        /// <summary>
        /// Зона просмотра с вышки
        /// </summary>
        public decimal? LookRoundArea { get; set; }
        /// <summary>
        /// датаСоздания
        /// </summary>
        public DateTime DateModify { get; set; }


    }
}
