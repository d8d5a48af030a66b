namespace Torsalin.Common.Caching
{
    using global::Torsalin.Common.Querying;
    using System;

    /// <summary>
    /// Cache of reference-type objects looked up by a reference-type key. It also listens for
    /// context changes and must be disposed.
    /// </summary>
    public interface IObjectCache<T, K> : IContextListener, IDisposable where T: class where  K: class
    {
        T Find(K id);
        void Add(T obj);
    }
}
