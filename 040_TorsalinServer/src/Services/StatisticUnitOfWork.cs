using System;

namespace Torsalin.Server.Services
{
    /// <summary>
    /// Единица работы статистики, построенная поверх открытой базовой единицы работы;
    /// закрывается раньше неё.
    /// </summary>
    public class StatisticUnitOfWork : IDisposable
    {
        private readonly BaseUnitOfWork baseUnitOfWork;

        public StatisticUnitOfWork(BaseUnitOfWork baseUnitOfWork)
        {
            this.baseUnitOfWork = baseUnitOfWork;
        }

        public void Dispose()
        {
        }
    }
}
