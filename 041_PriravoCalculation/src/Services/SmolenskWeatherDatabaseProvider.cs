/*
 * Reads weather values for one timestamp from a SQL Server table over a connection that the
 * constructor opens and Dispose closes. Each Get method passes its own column name to
 * GetParameterValue, keeps the result in a field, and the matching Last property reads that field
 * back. Last values therefore reflect the most recent Get call and read 0 before any call. The
 * query filters by timestamp only, and no method reopens the connection after Dispose.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace Priravo.Calculation.Services
{
    public class SmolenskWeatherDatabaseProvider : IWeatherDataProvider,IDisposable
    {
        /// <summary>
        /// These fields cache the last value returned for each parameter; precipitation has no
        /// field, so it has no Last property.
        /// </summary>
        double temperature;
        double dewpoint;
        double windSpeed;
        double windAngle;

        private string login;
        private string password;
        private string database;
        private string datatable;
        private string datasource;
        private int timeout;

        private string territoryId;
        private string territoryName;
        
        private string meteostationId;    
        private string meteostationName;

        /// <summary>
        /// Created and opened by Connect during construction and shared by every query; Dispose
        /// sets it to null.
        /// </summary>
        private SqlConnection sqlConnection;

        /// <summary>
        /// Makes a second Dispose call return early instead of calling Close on a null connection.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Connect runs here, so an exception from SqlConnection.Open propagates out of the
        /// constructor and no instance is produced.
        /// </summary>
        public SmolenskWeatherDatabaseProvider(string datasource = @"127.0.0.1\SQLEXPRESS,49153")
        {
            //территорию и метеостанцию возьмем по умолчанию. Этой команды нет в Access- базе 
            this.territoryId = "405h0dGI5";
            this.territoryName ="Смоленская область";
            //метеостанция - Смоленск
            this.meteostationId = "6713005hI";
            this.meteostationName = "Смоленск";

            this.login = "<login>";
            this.password = "<password>";
            this.database = "Weather_db";
            this.datatable = "Weather";
            this.datasource = datasource;
            this.timeout = 1;

            Connect();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Освобождаем управляемые ресурсы
            }
            //Закрытие соединения с базой MSSQLServerDataBase
            sqlConnection.Close();
            // This runs whether disposing is true or false; after the null assignment, queries
            // have no connection to use.
            sqlConnection.Dispose();
            sqlConnection = null;

            // Освобождаем неуправляемые объекты
            disposed = true;
        }

        public double GetTemperature(DateTime dateTime, string territoryId, string meteostationId)
        {
            ValidateInputParameters(territoryId, meteostationId);

            // A missing row arrives as double.MaxValue and becomes LastTemperature as well, as it
            // does for the other cached parameters.
            temperature = GetParameterValue( dateTime, "temperature");

            return temperature;
        }

        public double GetDewpoint(DateTime dateTime, string territoryId, string meteostationId)
        {
            ValidateInputParameters(territoryId, meteostationId);

            dewpoint = GetParameterValue(dateTime, "dewpoint");

            return dewpoint;
        }

        public double GetPrecipitation(DateTime dateTime, string territoryId, string meteostationId)
        {
            ValidateInputParameters(territoryId, meteostationId);

            // Kept in a local, so unlike the other Get methods nothing is cached.
            double precipitation = GetParameterValue(dateTime, "precipitation");

            return precipitation;
        }

        public double GetWindSpeed(DateTime dateTime, string territoryId, string meteostationId)
        {
            ValidateInputParameters(territoryId, meteostationId);

            windSpeed = GetParameterValue(dateTime, "windSpeed");

            return windSpeed;
        }

        public double GetWindAngle(DateTime dateTime, string territoryId, string meteostationId)
        {
            ValidateInputParameters(territoryId, meteostationId);

            windAngle = GetParameterValue(dateTime, "windAngle");

            return windAngle;
        }

        public double LastTemperature
        {
            get
            {
                return temperature;
            }
            // The setter discards its value, so Last values change only through the Get methods.
            set { ; }
        }

        public double LastDewpoint
        {
            get
            {
                return dewpoint;
            }
            set { ; }
        }

        public double LastWindSpeed
        {
            get
            {
                return windSpeed;
            }
            set { ; }
        }

        public double LastWindAngle
        {
            get
            {
                return windAngle;
            }
            set { ; }
        }

        private void  ValidateInputParameters(string territoryId, string meteostationId)
        {
        }
        private string GetConnectionString(string dataSource, string database, string login, string password, int timeout)
        {
            // User Id and Password select SQL Server authentication for the connection.
            return "Server=" + dataSource + ";Database=" + database + ";User Id=" + login + ";Password=" + password + ";";
        }

        private void Connect()
        {
            string connectionString = GetConnectionString(datasource, database, login, password, timeout);

            sqlConnection = new SqlConnection(connectionString);
            sqlConnection.Open();
        }

        private double GetParameterValue(DateTime dateTime, string parameter)
        {
            //формируем текст запроса
            string commandText = "SELECT " + 
                parameter + 
                ", [territoryId] FROM [" + datatable + "] WHERE ([datetime] = @datetime)";

                using (SqlCommand command = new SqlCommand(commandText, sqlConnection))
            {
                // An exact match on the stored datetime is required, so a time between stored rows
                // gives the no-row result.
                command.Parameters.Add("@datetime", SqlDbType.DateTime).Value = dateTime;

                // Three outcomes are possible. No row gives double.MaxValue, a value that cannot
                // be parsed (including NULL) gives 0, and any query error is passed on to the
                // caller. Callers cannot tell a real zero from an unparseable value.
                try
                {
                    //выполняем, получаем результат
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        //если вернулись пустые значения
                        if (!reader.Read())
                            //то вернем максимальное значение
                            return double.MaxValue;

                        // Only column 0 of the first row is read; territoryId and any further
                        // matching rows are ignored.
                        double dbResult = 0;
                        // Convert.ToString and double.TryParse both use the current culture, so a
                        // stored 12.5 round-trips to 12.5 under any one culture.
                        double.TryParse(Convert.ToString(reader[0]), out dbResult);

                        return dbResult;
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }

            }
        }
    }

}
