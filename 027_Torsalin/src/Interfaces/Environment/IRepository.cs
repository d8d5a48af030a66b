namespace Torsalin.Interfaces.Environment
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    /// <summary>
    /// Data access in which callers pass a query expression; each operation has a blocking form and
    /// an async form.
    /// </summary>
    public interface IRepository
    {
        IList<T> GetList<T>(Expression<System.Func<IQueryable<T>, IQueryable<T>>> query) where T: class;
        Task<IList<T>> GetListAsync<T>(Expression<System.Func<IQueryable<T>, IQueryable<T>>> query) where T: class;

        void SaveObject(object obj);
        Task SaveObjectAsync(object obj);
        /// <summary>
        /// Deletes every object of type T that matches the predicate.
        /// </summary>
        void DeleteObjects<T>(Expression<System.Func<T, bool>> query) where T: class;
        Task DeleteObjectsAsync<T>(Expression<System.Func<T, bool>> query) where T: class;
    }
}
