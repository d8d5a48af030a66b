/*
 * Fault detail types for management and data-access errors. Each one passes the exception to
 * ExceptionDetail, which records its message, type and stack trace.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Torsalin.Common.Management
{
    [DataContract]
    public class ManagementExceptionFault : ExceptionDetail
    {
        public ManagementExceptionFault(Exception ex) : base(ex)
        {
        }
    }

    [DataContract]
    public class DataAccessExceptionFault : ExceptionDetail
    {
        public DataAccessExceptionFault(Exception ex) : base(ex)
        {
        }
    }
}
