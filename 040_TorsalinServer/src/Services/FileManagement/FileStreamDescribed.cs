using System;
using System.IO;
using System.ServiceModel;

namespace Torsalin.Server.Services.FileManagement
{
    [MessageContract]
    public class FileStreamDescribed : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public string AbsoluteFilePath;

        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (FileByteStream != null)
                FileByteStream.Close();
            FileByteStream = null;
        }
    }
}
