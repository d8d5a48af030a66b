/*
 * Serializable request that names a subject code and a year, both exposed as data members through
 * their properties.
 */
namespace Torsalin.Common.DataBase
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SyncTablesRequest
    {
        private string subjectCode;

        /// <summary>
        /// The year is a plain int with no range check, and it is 0 when left unset.
        /// </summary>
        private int year;

        [DataMember]
        public string SubjectCode
        {
            get
            {
                return this.subjectCode;
            }

            set
            {
                this.subjectCode = value;
            }
        }

        [DataMember]
        public int Year
        {
            get
            {
                return this.year;
            }

            set
            {
                this.year = value;
            }
        }
    }
}
