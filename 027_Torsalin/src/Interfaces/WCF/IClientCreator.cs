using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Torsalin.Interfaces.WCF
{
    /// <summary>
    /// Интерфейс фабрики клиентов
    /// </summary>
    public interface IClientCreator
    {
        /// <summary>
        /// Создать привязку
        /// </summary>
        /// <returns></returns>
        Binding CreateBinding();

        /// <summary>
        /// Создать точку публикации контракта сервиса
        /// </summary>
        /// <param name="wcfRoot">адрес WCF сервиса</param>
        /// <param name="endpointPath">путь</param>
        /// <returns></returns>
        EndpointAddress CreateEndpointAddress(string wcfRoot, string endpointPath);
    }
}
