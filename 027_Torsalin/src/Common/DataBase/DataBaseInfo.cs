/*
 * Serializable description of a database: its name, size, last backup date and table versions as
 * XML text. Here the DataMember marks sit on the properties, so the serializer reads and writes
 * through the getters and setters rather than the fields.
 */
namespace Torsalin.Common.DataBase
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    [RegisterAsKnownType]
    public class DataBaseInfo
    {
        private string name;

        private int size;

        /// <summary>
        /// When no backup date has been set, this holds DateTime.MinValue, the default for
        /// DateTime.
        /// </summary>
        private DateTime lastBackUpDate;

        /// <summary>
        /// Table versions are kept as raw XML text, and nothing in this class parses it.
        /// </summary>
        private string tablesVersionXml;

        [DataMember]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        [DataMember]
        public int Size
        {
            get
            {
                return this.size;
            }

            set
            {
                this.size = value;
            }
        }

        [DataMember]
        public DateTime LastBackUpDate
        {
            get
            {
                return this.lastBackUpDate;
            }

            set
            {
                this.lastBackUpDate = value;
            }
        }

        [DataMember]
        public string TablesVersionXml
        {
            get
            {
                return this.tablesVersionXml;
            }

            set
            {
                this.tablesVersionXml = value;
            }
        }
    }
}
