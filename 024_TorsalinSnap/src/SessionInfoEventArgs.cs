using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Snap
{
    /// <summary>
    /// Событие об открытии сессии
    /// Может произойти не только по инициативе абонента, но и программно после обработки запроса
    /// </summary>
    public class SessionInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Ключ сессии
        /// </summary>
        public object Key;
        /// <summary>
        /// Подтвержденное количество сообщений
        /// </summary>
        public int MsgCount;

        /// <summary>
        /// Адрес отправителя
        /// </summary>
        public int SourceAbonent;
        /// <summary>
        /// Адрес получателя
        /// </summary>
        public int DestAbonent;

        /// <summary>
        /// Серверный запрос к интерфейсу локальных объектов, поступивший для выполнения либо локально, либо по сети на другую систему
        /// </summary>
        public string RequestString;
        /// <summary>
        /// уведомляет SessionManager о том, что данное сообщение обработано
        /// </summary>
        public bool Handled;

        /// <summary>
        /// Флаг того, что сообщение срочное. Говорит о том, что при отсутствии обработчиков, накопителя сообщений и т.д.
        /// его все равно не надо удалять, а надо выполнить по умолчанию
        /// </summary>
        public byte UrgencyFlag;
        /// <summary>
        /// Создает новый экземпляр класса
        /// </summary>
        /// <param name="Key">Ключ сессии</param>
        /// <param name="Source">адрес источника сообщения</param>
        /// <param name="Dest">адрес получателя сообщения</param>
        /// <param name="Request">Серверный запрос к интерфейсу локальных объектов</param>
        /// <param name="MsgCount">Подтвержденное количество сообщений</param>
        /// <param name="UrgencyFlag">Флаг срочности сообщения</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SessionInfoEventArgs(object Key, int Source, int Dest, string Request, int MsgCount, byte UrgencyFlag)
        {
            // Key is the session that was opened, whether by the abonent or programmatically after
            // a request.
            this.Key = Key;
            // RequestString carries the server request, which may be run locally or sent over the
            // network to another system.
            this.RequestString = Request;
            this.SourceAbonent = Source;
            this.DestAbonent = Dest;
            // MsgCount is stored as given, without a range check.
            this.MsgCount = MsgCount;

            // Starts unhandled; a handler sets it to true to tell the SessionManager the message
            // has been dealt with.
            this.Handled = false;

            // A non-zero urgency flag means the message must be executed by default, not dropped,
            // when nothing else handles it.
            this.UrgencyFlag = UrgencyFlag;
        }
    }
}
