/*
 * Request contract with no members of its own beyond those of Request.
 */
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario
{
    [DataContract]
    public class GetRegionsRequest : Request
    { 
    }
}
