/*
 * Serializable exception for ETL task failures, derived from TorsalinException.
 */
namespace Torsalin.Common.Data.ETL
{
    using Torsalin.Exceptions;
    using System;

    [Serializable]
    public class ETLException : TorsalinException
    {
    }
}
