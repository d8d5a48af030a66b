/*
 * Defines an exception type for GIS conversion errors, with constructors for no message, a
 * message, or a message plus an inner exception.
 */
using System;

namespace Data.Gis.Services.Converters
{
    [Serializable]
    public class GISConvertException: Exception 
    {
        public GISConvertException()
        { }
        public GISConvertException(String Message) : base(Message) { }
        public GISConvertException(String Message, Exception innerException)
            : base(Message, innerException)
        { }
    }
}
