namespace Torsalin.Common.Data
{
    using System;
    using System.Data.Common;
    using System.Runtime.Serialization;

    /// <summary>
    /// Настройки источника данных.
    /// </summary>
    [Serializable]
    [DataContract]
    [RegisterAsKnownType]
    public class DataSourceSetting
    {
        /// <summary>
        /// Поставщик данных для сервера SqlServer.
        /// </summary>
        public const string SqlServerDataProvider = "System.Data.SqlClient";

        /// <summary>
        /// Поставщик данных для SqlServerCe в виде встроенной базы данных.
        /// </summary>
        public const string SqlCe40DataProvider = "System.Data.SqlServerCe.4.0";

        /// <summary>
        /// Поставщик данных.
        /// </summary>
        private string provider;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="DataSourceSetting" />.
        /// </summary>
        public DataSourceSetting()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="DataSourceSetting" /> по строке подключения.
        /// </summary>
        /// <param name="connectionString">Строка подключения.</param>
        public DataSourceSetting(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                return;
            }

            // The general DbConnectionStringBuilder is used so the string is parsed without a
            // provider-specific builder. Keys are looked up by the exact names below; synonyms
            // such as Server are not recognised.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;

            object value;

            // Источник данных.
            if (builder.TryGetValue("Data Source", out value))
            {
                // The "as string" casts give null for any non-string value, and missing keys leave
                // the property null.
                this.DataSource = value as string;
            }

            // Каталог.
            if (builder.TryGetValue("Initial Catalog", out value))
            {
                this.InitialCatalog = value as string;
            }

            // Флаг использования интегрированной аутентификации.
            if (builder.TryGetValue("Integrated Security", out value))
            {
                this.IntegratedSecurity = value as string;
            }

            // Пользователь.
            if (builder.TryGetValue("User ID", out value))
            {
                this.UserID = value as string;
            }

            // Пароль.
            if (builder.TryGetValue("Password", out value))
            {
                this.Password = value as string;
            }
        }

        /// <summary>
        /// Получает или устанавливает имя сервера БД.
        /// </summary>
        [DataMember]
        public string DataSource { get; set; }

        /// <summary>
        /// Получает или устанавливает имя БД.
        /// </summary>
        [DataMember]
        public string InitialCatalog { get; set; }

        /// <summary>
        /// Получает или устанавливает имя пользователя.
        /// </summary>
        [DataMember]
        public string UserID { get; set; }

        /// <summary>
        /// Получает или устанавливает пароль входа.
        /// </summary>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Получает или устанавливает аутентификацию через ОС.
        /// </summary>
        [DataMember]
        public string IntegratedSecurity { get; set; }

        /// <summary>
        /// Получает или устанавливает поставщика данных.
        /// </summary>
        [DataMember]
        public string Provider
        {
            get
            {
                // A null provider means SQL Server, and reading the property stores that default
                // in the field.
                if (this.provider == null)
                {
                    this.provider = SqlServerDataProvider;
                }

                return this.provider;
            }

            set
            {
                this.provider = value;
            }
        }

        /// <summary>
        /// Возвращает представление объекта в виде строки.
        /// </summary>
        /// <returns>Строковое предствление объекта <see cref="object" />.</returns>
        public override string ToString()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();

            // Строка для SqlCe 4.0 - "Data Source=test.sdb"
            if (string.Equals(this.Provider, SqlCe40DataProvider, StringComparison.OrdinalIgnoreCase))
            {
                builder["Data Source"] = this.DataSource;
            }
            else
            {
                // Источник данных.
                builder["Data Source"] = this.DataSource;

                // Каталог.
                builder["Initial Catalog"] = this.InitialCatalog;

                // Integrated security takes priority: when it is set, the user name and password
                // are not written even if they are filled in. MARS is enabled only in this branch.
                if (!string.IsNullOrWhiteSpace(this.IntegratedSecurity))
                {
                    // Флаг использования интегрированной аутентификации.
                    builder["Integrated Security"] = this.IntegratedSecurity;
                    builder["MultipleActiveResultSets"] = "True";
                }
                else
                {
                    // Пользователь.
                    builder["User ID"] = this.UserID;

                    // Пароль.
                    builder["Password"] = this.Password;
                }
            }

            // Null values given to the builder above may be left out of the result; this depends
            // on the builder.
            return builder.ConnectionString;
        }
    }
}
