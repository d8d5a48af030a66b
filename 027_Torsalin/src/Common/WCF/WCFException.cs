/*
 * Exception type marked serializable, adding no members of its own.
 */
using System;

namespace Torsalin.Common.WCF
{
    [Serializable]
    public class WCFException : Exception
    {


    }
}
