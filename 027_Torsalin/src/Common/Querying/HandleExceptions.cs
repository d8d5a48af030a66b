/*
 * Fault detail types for context, authentication, authorisation and validation errors. Only
 * ValidateFault carries more than ExceptionDetail: a list of validation errors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Torsalin.Common.Querying
{
    [DataContract]
    [Serializable]
    public class ServerContextFault : ExceptionDetail
    {
        public ServerContextFault(Exception ex) : base(ex)
        {
        }
    }

    [Serializable]
    [DataContract]
    public class AuthenticationFault : ExceptionDetail
    {
        public AuthenticationFault(Exception ex) : base(ex)
        {
        }
    }

    [DataContract]
    public class AuthorisationFault : ExceptionDetail
    {
        public AuthorisationFault(Exception ex) : base(ex)
        {
        }
    }

    [DataContract]
    public class ValidateFault : ExceptionDetail
    {
        public ValidateFault(Exception ex) : base(ex)
        {
            // A list exception gives its entries; a validation exception gives its entry, or one
            // holding its message when the rule gave only a message.
            ErrorList = ex is Exceptions.ValidationListException ? ((Exceptions.ValidationListException)ex).ErrorList : new List<Exceptions.ValidationErrorInfo>();
            // This runs after the list is set, so an exception of both kinds has its entry
            // appended. Any other exception leaves ErrorList empty.
            if (ex is Exceptions.ValidationException)
                ErrorList.Add(((Exceptions.ValidationException)ex).ErrorInfo ?? new Exceptions.ValidationErrorInfo { Message = ex.Message });
        }

        /// <summary>
        /// DataMember sends the errors with the fault. The private setter leaves filling the list
        /// to the constructor.
        /// </summary>
        [DataMember]
        public List<Exceptions.ValidationErrorInfo> ErrorList {get; private set;} 
    }

}
