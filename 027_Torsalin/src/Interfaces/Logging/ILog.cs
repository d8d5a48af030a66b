using System;


namespace Torsalin.Interfaces.Logging
{
    /// <summary>
    /// Интерфейс к системе журналирования
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Зарегистрировать сообщение об ошибке
        /// </summary>
        /// <param name="message">сообшение</param>
        /// <param name="safe">обработать исключение, если в логгере возникло</param>
        void Error(string message, bool safe = true);

        /// <summary>
        /// Зарегистрировать ошибку, которая втречается в данный момент
        /// </summary>
        /// <param name="exception">объект исключение</param>
        /// <param name="safe">обработать исключение, если в логгере возникло</param>
        void Error(Exception exception, bool safe = true);

        /// <summary>
        /// Зарегистрировать ошибку, которая втречается в данный момент
        /// </summary>
        /// <param name="exception">объект исключение</param>
        /// <param name="logOptions">опции лога</param>
        /// <param name="safe">обработать исключение, если в логгере возникло</param>
        void Error(Exception exception, LogOptions logOptions, bool safe = true);

        /// <summary>
        /// Зарегистрировать ошибку, которая втречается в данный момент
        /// </summary>
        /// <param name="prefix">префикс ошибки</param>
        /// <param name="exception">объект исключение</param>
        /// <param name="safe">обработать исключение, если в логгере возникло</param>
        void Error(string prefix, Exception exception, bool safe = true);

        /// <summary>
        /// Зарегистрировать информационное сообщение в журнале событий
        /// </summary>
        /// <param name="message">текст сообщения</param>
        /// <param name="safe">обработать исключение, если в логгере возникло</param>
        void Info(string message, bool safe = true);

        /// <summary>
        /// Зарегистрировать информационное сообщение в журнале событий
        /// </summary>
        /// <param name="message">текст сообщения</param>
        /// <param name="args"></param>
        void Info(string message, params object[] args);

        /// <summary>
        /// Зарегистрировать отладочные сообщения
        /// </summary>
        /// <param name="message">текст отладочного сообщения</param>
        /// <param name="safe">обработать исключение, если в логгере возникло</param>
        void Debug(string message, bool safe = true);

        /// <summary>
        /// Зарегистрировать отладочные сообщения
        /// </summary>
        /// <param name="message">текст отладочного сообщения</param>
        /// <param name="args"></param>
        void Debug(string message, params object[] args);
        
        /// <summary>
        /// Зарегистрировать предупреждение в журнале событий
        /// </summary>
        /// <param name="message">текст сообщения</param>
        /// <param name="safe">обработать исключение, если в логгере возникло</param>
        void Warn(string message, bool safe = true);

        /// <summary>
        /// Зарегистрировать предупреждение в журнале событий
        /// </summary>
        /// <param name="message">текст сообщения</param>
        /// <param name="args"></param>
        void Warn(string message, params object[] args);

        /// <summary>
        /// Проверить, поддерживатеся ли указаный тип глобального контекста диагностики
        /// </summary>
        bool IsGlobalDiagnosticContextSupported { get; }

        /// <summary>
        /// Установить значение параметра глобального контекста диагностики
        /// </summary>
        /// <param name="key">Имя параметра лога</param>
        /// <param name="value">Значение параметра лога</param>
        void SetGlobalDiagnosticContextParameter(string key, string value);

        /// <summary>
        /// Получить информацию о назначении лога
        /// </summary>
        string GetWriterInfo();
    }
    
    /// <summary>
    /// Опции ведения лога
    /// </summary>
    [Flags]
    public enum LogOptions
    {
        /// <summary>
        /// This is a Flags enum, so None must stay zero and new options need distinct powers of
        /// two, for example 2 or 4, so they can be combined with StackTrace.
        /// </summary>
        None = 0,
        /// <summary>
        /// Расширить информацию об ошибке трейсом стэка от текущего метода
        /// </summary>
        StackTrace = 1,
        /// <summary>
        /// The options of the overloads without LogOptions: the exception with its stack trace.
        /// </summary>
        Default = StackTrace,
    }
}
