/*
 * Declares a converter type with no state or behavior of its own.
 */
namespace Torsalin.Common.Querying
{
    public class ObjectIdConverter
    {
    }
}
