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

        public UIException()
        {
        }

        /// <summary>
        /// The text is both the message and the text shown to the user.
        /// </summary>
        public UIException(string UIMessage)
            : base(UIMessage)
        {
            this.UIMessage = UIMessage;
        }

        public UIException(string UIMessage, Exception innerException)
            : base(UIMessage, innerException)
        {
            this.UIMessage = UIMessage;
        }

        /// <summary>
        /// A message (e.g. what failed) with a separate text for the user (e.g. what to do).
        /// </summary>
        public UIException(string message, string UIMessage)
            : base(message)
        {
            this.UIMessage = UIMessage;
        }

        /// <summary>
        /// The source type's name becomes the exception's Source.
        /// </summary>
        public UIException(Type source, string UIMessage, string message)
            : this(message, UIMessage)
        {
            if (source != null)
                Source = source.FullName;
        }

        protected UIException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            UIMessage = info.GetString("UIMessage");
        }
        public override string ToString() 
		{
            return UIMessage;
        }

        /// <summary>
        /// Writes UIMessage beside the base data, so it crosses serialization boundaries.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("UIMessage", UIMessage);
        }
    }
}
