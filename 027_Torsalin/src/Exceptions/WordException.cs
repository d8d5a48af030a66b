/*
 * A UIException subtype with no members beyond its implicit parameterless constructor.
 */
using System;

namespace Torsalin.Exceptions
{
    [Serializable]
    public class WordException : UIException
    {
    }
}
