namespace Torsalin.Server.Services.Context
{
    // Интерфейс сервиса данных контекста
    public interface IContextDataService
    {
        // Фабрика контекстов
        IEfContextFactory EfContextFactory { get; }
    }
}
