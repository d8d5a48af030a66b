/*
 * Fault detail for the application's own errors, built from the exception by ExceptionDetail.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Torsalin.Exceptions
{
    [DataContract]
    public class TorsalinExceptionFault : ExceptionDetail
    {
        public TorsalinExceptionFault(Exception ex) : base(ex)
        {
        }
    }
}
