using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Snap
{
    /// <summary>
    /// Описывает ping, пришедший от станции в сессию, или на станцию из сессии.
    /// </summary>
    public class PingInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Backing fields for read-only properties; the private setters mean values are fixed at
        /// construction.
        /// </summary>
        private Object key;
        private Int32 sourceAbonent;
        private Int32 destAbonent;
        /// <summary>
        /// Null when the operation was on a normalized session, so handlers must check before
        /// reading it.
        /// </summary>
        private Byte[] originalMessage;

        /// <summary>
        /// Ключ сессии, в которой был отправлен или получен ping.
        /// </summary>
        public Object Key { 
            // Returns the session key the ping was sent or received in.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {return key;}
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { key = value; }
        }
        /// <summary>
        /// Адрес отправителя ping'а.
        /// </summary>
        public Int32 SourceAbonent { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {return sourceAbonent;}
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { sourceAbonent = value; }
        }
        /// <summary>
        /// Адрес получателя ping'а.
        /// </summary>
        public Int32 DestAbonent { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {return destAbonent;}
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { destAbonent = value; }
        }
        /// <summary>
        /// Исходный ping. Null если операция была с нормализованной сессией.
        /// </summary>
        public Byte[] OriginalMessage { 
            // May return null; see the constructor argument.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {return originalMessage;}
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { originalMessage = value; } 
        }

        /// <summary>
        /// Создает новый экземпляр PingInfoEventArgs.
        /// </summary>
        /// <param name="key">Ключ сессии.</param>
        /// <param name="sourceAbonent">Адрес отправителя сообщения.</param>
        /// <param name="destAbonent">Адрес получателя сообщения.</param>
        /// <param name="originalMessage">Исходное сообщение.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PingInfoEventArgs(object key, int sourceAbonent, int destAbonent, byte[] originalMessage)
        {
            // All four values are assigned once here and cannot change afterwards.
            this.Key = key;
            this.SourceAbonent = sourceAbonent;
            this.DestAbonent = destAbonent;
            // The array is stored by reference, so later changes by the caller are visible through
            // OriginalMessage.
            this.OriginalMessage = originalMessage;
        }
    }
}
