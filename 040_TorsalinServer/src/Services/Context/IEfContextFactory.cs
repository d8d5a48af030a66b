using System;
using System.Data.Common;
using System.Data.Objects;
using System.Reflection;
using Torsalin.Common.Querying;

namespace Torsalin.Server.Services.Context
{
    // Интерфейс фабрики контекстов данных
    public interface IEfContextFactory : IDisposable
    {
        // Создает контекст
        ObjectContext GetContext();

        // Создает контекст заданного типа
        T GetContext<T>() where T : ObjectContext, new();

        // Создает подключение к источнику данных
        DbConnection GetConnection();

        /// <summary>
        /// Connection-string parts of the data source used to build contexts and connections.
        /// </summary>
        string DataSource { get; }

        string InitialCatalog { get; }

        bool IntegratedSecurity { get; }

        string UserId { get; }

        string Password { get; }

        string ContextScheme { get; }

        string Provider { get; }

        /// <summary>
        /// Type of ObjectContext created by the parameterless GetContext.
        /// </summary>
        Type ContextType { get; }

        IObservableContext ObservableContext { get; }

        // Получает свойство первичного ключа типа
        PropertyInfo GetPKProperty(Type objectType);

        // Определяет, принадлежит ли тип контексту
        bool IsTypeOwner(Type objectType);

        /// <summary>
        /// When set, context changes are not reported through ObservableContext.
        /// </summary>
        bool DisableListening { get; set; }
    }
}
