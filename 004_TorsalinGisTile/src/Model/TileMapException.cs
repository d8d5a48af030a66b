/*
 * Map-specific exception deriving from TorsalinException, with message, message-plus-inner and
 * serialization constructors that all pass straight to the base class.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.Exceptions;

namespace Torsalin.Gis.Tile.Model
{
    [Serializable]
    public class TileMapException : TorsalinException
    {
        public TileMapException(string message) : base(message)
        {
        }

        public TileMapException(string message, Exception innerException) : base(message,
            innerException)
        {
        }

        /// <summary>
        /// Together with [Serializable], this lets the exception be rebuilt by serialization;
        /// chaining to base restores the base fields.
        /// </summary>
        protected TileMapException(SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
