using System.IO;
using System.Runtime.CompilerServices;
using Torsalin.Common.Collections;

namespace Torsalin.Common.IO
{
    /// <summary>
    /// Простой класс потока записи-чтения. Он позволяет поточно безопасно записывать и читать
    /// из за размеров хранить в памяти
    /// </summary>
    public class FastFifoStream : Stream
    {

        /// <summary>
        /// Длина текущего потока
        /// </summary>
        public long length;

        #region Fields

        private FastSyncQueue internalQueue;
        private bool disposed;
        private bool queueOwner = false;
        #endregion

        /// <summary>
        /// Дефолтный конструктор, для обратной записи
        /// </summary>
        public FastFifoStream()
        {

        }
        /// <summary>
        /// Конструктор, который занимается созданием Fifo очереди, если ее нет, т.е. используется
        /// дефолтное количество блоков
        /// </summary>
        /// <param name="queue">Запрашиваемая очередь</param>
        public FastFifoStream(global::Torsalin.Common.Collections.FastSyncQueue queue)
        {

        }

        /// <summary>
        /// Конструктор, который занимается созданием Fifo очереди, если ее нет
        /// </summary>
        /// <param name="blockCount">Зарезервированное количество блоков</param>
        public FastFifoStream(int blockCount)
        {

        }

        /// <summary>
        /// Guarded so that repeated Close or Dispose calls are harmless.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                // The queue is closed only when this stream owns it and is disposed explicitly;
                // finalizer-time disposal leaves it alone.
                if (queueOwner && disposing)
                {
                    internalQueue.Dispose();
                    internalQueue = null;
                }
                // Ownership is dropped even when the queue was not closed, so a later call cannot
                // close it.
                queueOwner = false;
            }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// This returns the public length field, and callers can change that field directly.
        /// </summary>
        public override long Length
        {
            get { return length; }
        }

        public override long Position
        {
            get
            {
                return 0;
            }
            set { }
        }

        /// <summary>
        /// Close routes to Dispose(true), so the owned queue is released here.
        /// </summary>
        public override void Close()
        {
            this.Dispose(true);
        }

        public override void Flush()
        {



        }

        public override void SetLength(long len)
        {

        }

        public override long Seek(long pos, SeekOrigin o)
        {
            return 0;
        }

        public override int Read(byte[] buf, int ofs, int count)
        {
            return 0;
        }

        public override void Write(byte[] buf, int ofs, int count)
        {




        }
    }
}
