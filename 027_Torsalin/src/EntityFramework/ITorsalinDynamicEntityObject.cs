namespace Torsalin.EntityFramework.DynamicProxies
{
    /// <summary>
    /// Marks an entity built as a dynamic proxy: it carries OriginalObjectType and IMDataObject,
    /// which ClientContext.DeleteObject reads.
    /// </summary>
    public interface ITorsalinDynamicEntityObject
    {
    }
}
