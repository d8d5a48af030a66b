/*
 * Declares a contract for fetching fire records, optionally through a caller-supplied query, and
 * for saving a list of them with an optional territory argument.
 */
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;

namespace Priravo.Regional.Server.Services.FireDownloader
{
    public interface IFireCardDownloader
    {
        /// <summary>
        /// The expression turns an ObjectQuery of Fires into an IQueryable of Fires, so callers can
        /// add filters or ordering; leaving it null is allowed.
        /// </summary>
        IList<Fires> Download(Expression<Func<ObjectQuery<Fires>, IQueryable<Fires>>> query = null);
        int Save(IList<Fires> fires, string terCod = null);
    }
}
