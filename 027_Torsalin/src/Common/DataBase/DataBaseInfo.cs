namespace Torsalin.Common.DataBase
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The known-type attribute lets this type appear where a base or object type is declared in a
    /// contract.
    /// </summary>
    [DataContract]
    [RegisterAsKnownType]
    public class DataBaseInfo
    {
        private string name;

        private int size;

        private DateTime lastBackUpDate;

        private string tablesVersionXml;

        /// <summary>
        /// Members sit on properties, so serialization reads and writes through these accessors.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        /// <summary>
        /// Held as an int, so a size beyond int.MaxValue cannot be represented.
        /// </summary>
        [DataMember]
        public int Size
        {
            get
            {
                return default(int);
            }

            set
            {
            }
        }

        [DataMember]
        public DateTime LastBackUpDate
        {
            get
            {
                return default(DateTime);
            }

            set
            {
            }
        }

        [DataMember]
        public string TablesVersionXml
        {
            get
            {
                return null;
            }

            set
            {
            }
        }
    }
}
