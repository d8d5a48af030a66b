using System;

namespace Torsalin.Server.Services
{
    /// <summary>
    /// Рамка единицы работы сервера: открывается на время обработки запроса (отчета, статистики)
    /// и закрывается по Dispose; вложенная единица работы (StatisticUnitOfWork) строится поверх неё.
    /// Пока единица работы открыта, она доступна потоку через Current.
    /// </summary>
    public class BaseUnitOfWork : IDisposable
    {
        [ThreadStatic]
        private static BaseUnitOfWork current;

        private readonly BaseUnitOfWork outer;
        private bool disposed;

        public BaseUnitOfWork()
        {
            this.outer = current;
            current = this;
        }

        /// <summary>
        /// Открытая в этом потоке единица работы (null - нет ни одной)
        /// </summary>
        public static BaseUnitOfWork Current
        {
            get { return current; }
        }

        public void Dispose()
        {
            if (this.disposed)
                return;
            this.disposed = true;
            if (current == this)
                current = this.outer;
        }
    }
}
