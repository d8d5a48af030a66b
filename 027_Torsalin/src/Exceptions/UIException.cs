using System;
using System.Runtime.Serialization;

namespace Torsalin.Exceptions
{
    [Serializable]
    public class UIException : TorsalinException
    {
        /// <summary>
        /// ToString returns this text alone, so an unset message gives null.
        /// </summary>
        public string UIMessage { get;set;}
        public override string ToString() 
		{
            return UIMessage;
        }

        /// <summary>
        /// Adds nothing, so UIMessage is not written to the serialization data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
