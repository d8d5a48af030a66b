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

        // Several failed rules thrown together; the message lists each one on its own line.
        public ValidationException(System.Collections.Generic.List<ValidationException> errors)
            : base(string.Join(System.Environment.NewLine, errors.ConvertAll(e => e.Message)))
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
