/*
 * Describes one archive file of a data source: its source, full path, size in bytes and creation
 * time, marked both [Serializable] and [DataContract] so either serializer can carry it.
 * OnlyFileName and LengthMb are derived from stored fields and carry no [DataMember], so
 * data-contract transfer does not include them.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

namespace Torsalin.Common.DataBase
{
    [Serializable]
    [DataContract]
    [RegisterAsKnownType]
    public class ArchiveFileInfo
    {
        string dataSource;
        string fileName;
        long length;
        DateTime creationTime;

        [DataMember]
        public string DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }
        [DataMember]
        public string FileName
        {
            get { return fileName; }
            set 
            { 
                fileName = value; 
            }
        }

        /// <summary>
        /// файл без полного пути
        /// </summary>
        public string OnlyFileName
        {
            get
            {
                // Path.GetFileName drops the directory part, so "D:\backup\a.bak" yields "a.bak";
                // a null FileName yields null.
                return System.IO.Path.GetFileName(FileName);
            }
        }

        [DataMember]
        public long Length
        {
            get { return length; }
            set { length = value; }
        }

        public long LengthMb
        {
            get
            {
                // Integer division truncates: 3,000,000 bytes gives 2, and any length under
                // 1,048,576 gives 0.
                return length / (1024 * 1024);
            }
            // The setter discards its value; LengthMb always follows Length.
            set { }
        }

        [DataMember]
        public DateTime CreationTime
        {
            get { return creationTime; }
            set { creationTime = value; }
        }
    }
}
