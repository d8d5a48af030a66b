using System.Data;
using System.Data.SqlClient;

namespace Torsalin.Security.Dongle.Interfaces
{
    ///<summary>
    ///Интерфейс доступа к БД SQL
    ///</summary>
    public interface ISqlHelper
    {
        /// <summary>
        /// Выполнение перечня запросов без возврата данных
        /// </summary>
        void ExecuteNonQuery(SqlCommand sqlCommand);

        /// <summary>
        /// Выполнение запросов с возвратом данных
        /// </summary>
        object ExecuteScalar(SqlCommand sqlCommand);
        /// <summary>
        /// Wraps the scalar result as a long. The behaviour on a null or DBNull result depends on
        /// the implementation.
        /// </summary>
        long ExecuteLong(SqlCommand sqlCommand);
        /// <summary>
        /// String form of the scalar result. The same caution about null and DBNull applies.
        /// </summary>
        string ExecuteString(SqlCommand sqlCommand);

        /// <summary>
        ///  Функция выполняет запрос текста к БД и возвращает DataReader
        /// </summary>
        /// <param name="sqlCommand"></param>
        /// <returns></returns>
        SqlDataReader ExecuteReader(SqlCommand sqlCommand);

        /// <summary>
        /// Схема
        /// </summary>
        /// <param name="sqlTableName"></param>
        /// <returns></returns>
        DataTable GetSchemaTable(string sqlTableName);

        /// <summary>
        /// Создает текст ошибки
        /// </summary>
        /// <param name="sqlCommand"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        string GetErrorText(SqlCommand sqlCommand, System.Exception ex);

        /// <summary>
        /// Выдает текст запроса с параметрами
        /// </summary>
        /// <returns></returns>
        string GetQueryText(SqlCommand sqlCommand);
    }
}
