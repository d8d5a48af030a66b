/*
 * Per-object create, read, update and delete checks for a user within a context data source,
 * extending IAuthorizedRead.
 */
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.Common.Environment;

namespace Torsalin.Server.Services.Permission {
    public interface IAuthorisation : IAuthorizedRead  {
        /// <summary>
        /// CanCreate and CanRead also output an AccesssContext. CanCreate's output has the same
        /// type that NewObject takes back.
        /// </summary>
        bool CanCreate(object obj, string objType, IUser user, string contextDataSource, out AccesssContext accesssContext);
        bool CanRead(object obj, string objType, IUser user, string contextDataSource, out AccesssContext accesssContext);
        bool CanUpdate(object obj, string objType, IUser user, string contextDataSource);
        bool CanDelete(object obj, string objType, IUser user, string contextDataSource);
        void NewObject(object obj, IUser user, string contextDataSource, AccesssContext accesssContext);
    }
}
