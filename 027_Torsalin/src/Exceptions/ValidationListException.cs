/*
 * Holds a list of validation errors and renders it as text. ToString writes one "field : message"
 * line per error, while UIMessage writes "field - message" lines.
 */
using System;
using System.Collections.Generic;

namespace Torsalin.Exceptions
{
    [Serializable]
    public class ValidationListException : TorsalinException
    {
        public List<ValidationErrorInfo> ErrorList { get; private set; }

        public ValidationListException(List<ValidationErrorInfo> errorList)
        {
            // A null list becomes an empty one, so the loops below run zero times.
            ErrorList = errorList ?? new List<ValidationErrorInfo>();
        }

        public override string ToString()
        {
            // With an empty list, both renderings return null, not an empty string.
            string result = null;
            for (int idx = 0; idx < ErrorList.Count; idx++)
            {
                // Each line ends with "\r\n", including the last.
                result = result + ErrorList[idx].NativePropertyName + " : " + ErrorList[idx].Message + "\r\n";
            }
            return result;
        }

        public string UIMessage
        {
            get
            {
                string result = null;
                for (int idx = 0; idx < ErrorList.Count; idx++)
                {
                    result = result + ErrorList[idx].NativePropertyName + " - " + ErrorList[idx].Message + "\r\n";
                }
                return result;
            }
        }
    }


}
