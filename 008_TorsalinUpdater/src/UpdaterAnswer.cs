/*
 * WCF message contract for a downloaded update. The archive travels as the only body member, a
 * stream, while version, length and both file lists go in headers that the receiver must
 * understand. Disposing the answer disposes the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;

namespace Torsalin.Updater
{
    [MessageContract]
    public class UpdaterAnswer : IDisposable
    {
        /// <summary>
        /// Both maps start empty, so their getters return an empty dictionary rather than null.
        /// </summary>
        private Dictionary<string, ObjectTypes> _filesToDelete = new Dictionary<string, ObjectTypes>();
        private Dictionary<string, ObjectTypes> _notReplaceFiles = new Dictionary<string, ObjectTypes>();

        /// <summary>
        /// Файлы для удаления при обновлении.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public Dictionary<string, ObjectTypes> FilesToDelete
        {
            get { return _filesToDelete; }
            private set { _filesToDelete = value; }
        } 

        /// <summary>
        /// Версия обновлений.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public string Version { get; set; }

        /// <summary>
        /// Размер потока байт.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public long Length { get; set; }

        /// <summary>
        /// Файл.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream { get; set; }

        /// <summary>
        /// Файлы, которые не обновляются.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public Dictionary<string, ObjectTypes> NotReplaceFiles
        {
            get { return _notReplaceFiles; }
            private set { _notReplaceFiles = value; }
        } 

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer calls Dispose(false), which leaves the stream alone because it is a
        /// managed object that may already have been finalized.
        /// </summary>
        ~UpdaterAnswer()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The stream is cleared after disposal, so a second Dispose call does nothing.
                if (FileByteStream != null)
                {
                    FileByteStream.Dispose();
                    FileByteStream = null;
                }
            }
        }

        #endregion
    }
}
