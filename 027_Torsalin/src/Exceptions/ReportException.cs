/*
 * Declares an exception type deriving from TorsalinException with no members of its own.
 */
using System;

namespace Torsalin.Exceptions
{
    [Serializable()]
    public class ReportException
        : TorsalinException
    {
    }
}
