using System;
using System.Security.Permissions;

namespace Torsalin.Exceptions
{
    [Serializable]
    public class ValidationException : TorsalinException
    {
        public ValidationErrorInfo ErrorInfo { get; set; }

        public ValidationException(string message)
            : base(message)
        {
        }

        public ValidationException(ValidationErrorInfo errorInfo)
            : base(errorInfo.Message)
        {
            ErrorInfo = errorInfo;
        }
        public override string ToString()
        {
            // A rule that throws with a message alone has no ErrorInfo: its message stands in for
            // the field and description.
            if (ErrorInfo == null)
                return UI_Messages.MSG_VALIDATION_EXCEPTION + "\r\n" + Message;
            return UI_Messages.MSG_VALIDATION_EXCEPTION + "\r\n" + ErrorInfo.NativePropertyName + " - " + ErrorInfo.Message;
        }
    }
}
