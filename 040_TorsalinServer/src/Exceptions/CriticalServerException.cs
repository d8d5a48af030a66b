using System;

namespace Torsalin.Server.Exceptions
{
    /// <summary>
    /// An error after which the server cannot go on; the server stops and tells its owner.
    /// </summary>
    [Serializable]
    public class CriticalServerException : ServerException
    {
        private readonly string message;

        public CriticalServerException(string message, Exception innerException = null)
        {
            this.message = message;
            this.Inner = innerException;
        }

        public Exception Inner { get; private set; }

        public override string Message
        {
            get { return Inner == null ? message : message + " " + Inner.Message; }
        }
    }

    /// <summary>
    /// A server component used in a way it does not allow (unknown or duplicate service, bad config).
    /// </summary>
    [Serializable]
    public class InvalidUsageException : ServerException
    {
        private readonly string message;

        public InvalidUsageException(string message, object source, Exception innerException = null)
        {
            this.message = message;
            this.UsageSource = source;
        }

        public object UsageSource { get; private set; }

        public override string Message
        {
            get { return message; }
        }
    }
}
