/*
 * A message-driven task that passes each incoming request to a Brasario downloader. It creates the
 * downloader once, on the first ProcessRequest call, from the three connection properties and then
 * reuses it. Each call sends a BrasarioRequest loaded from "{}" and returns null. Dispose logs and
 * traces the stop, runs the base Dispose and then sets a flag.
 */
namespace Priravo.Regional.Server.Services.Brasario
{
    using Torsalin.Common.Logging;
    using Torsalin.Server.Services.Processing.MessageDriven;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Задача загрузки данных с сервера Лесодозор.
    /// Допускается указание нескольких задач загрузки с разными параметрами со стартом по раслисанию или раз в определенный интервал.
    /// </summary>
    [Guid("DD506D01-5016-4092-A6ED-29C35A73CE31")]
    public class BrasarioETLTask : MessageDrivenTask, IDisposable
    {
        /// <summary>
        /// Created on the first ProcessRequest call and kept for the life of the task. Changing the
        /// connection properties after that does not reach it.
        /// </summary>
        private IBrasarioDownloader brasarioDownloader;

        private readonly Logger lessonLogger = Logger.GetLogger("BrasarioETLTask");

        public string BrasarioAddress
        {
            get; set;
        }

        public string BrasarioUser
        {
            get; set;
        }

        public string BrasarioPassword
        {
            get; set;
        }

        /// <summary>
        /// Set only after the stop message and base.Dispose have already run. A second Dispose call
        /// therefore repeats both and then returns at the check.
        /// </summary>
        private bool disposed = false;

        public BrasarioETLTask() { }

        /// <summary>
        /// Метод освобождает ресурсы используемые компонентом
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Метод освобождает ресурсы используемые компонентом
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lessonLogger.Info("Запись сообщения об остановке в System.Diagnostics.Trace");
            System.Diagnostics.Trace.WriteLine("BrasarioETLTask Stopped");

            lessonLogger.Info("Выполнение функции Torsalin.Server.Services.Processing.MessageDriven.MessageDrivenTask.Dispose");
            base.Dispose(disposing);
            if (disposed)
                return;
            disposed = true;
        }

        protected override object ProcessRequest(object requestObject)
        {
            // BrasarioAddress, BrasarioUser and BrasarioPassword must be set before the first
            // request, because they are read only at this point.
            if (brasarioDownloader == null)
                brasarioDownloader = new BrasarioDownloader(BrasarioAddress, BrasarioUser, BrasarioPassword);
            // The value returned by Get is discarded.
            brasarioDownloader.Get(new BrasarioRequest().Load("{}"));

            return null;
        }
    }
}
