using System;

namespace Priravo.Gis.BL.Exceptions
{
    /// <summary>
    /// Нет нужных данных (например, метеоданных станции)
    /// </summary>
    [Serializable]
    public class DataException : Exception
    {
        public DataException(string message) : base(message)
        {
        }

        public DataException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
