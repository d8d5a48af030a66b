using System;
using System.Security.Permissions;

namespace Torsalin.Exceptions
{
    [Serializable]
    public class ValidationException : TorsalinException
    {
        public ValidationErrorInfo ErrorInfo { get; set; }
        public override string ToString()
        {
            // The number is cast to long and grouped in blocks of three digits separated by
            // spaces.
            return UI_Messages.MSG_VALIDATION_EXCEPTION + "\r\n" + ErrorInfo.ErrorField + " - " + ((long)ErrorInfo.ErrorNumber).ToString("### ### ### ### ###");
        }
    }
}
