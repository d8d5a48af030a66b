namespace Torsalin.Common.WCF
{
    /// <summary>
    /// Entity of a data context: ContextKnownTypes registers every type implementing it as a WCF known type.
    /// </summary>
    public interface IEntity
    {
    }

    /// <summary>
    /// Base of the service-side entities: ContextKnownTypes registers every type deriving from it as a WCF known type.
    /// </summary>
    public abstract class ServiceEntity
    {
    }
}
