using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using Data.GalnoLin.Model.Old;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Fetches report forms and reference lists for the regional server. Each Download method
    /// returns null for every input, so a caller cannot tell "nothing fetched" from "no rows".
    /// </summary>
    internal class FormsFromFguDownloader : IFormsFromFguDownloader
    {
        /// <summary>
        /// Connection settings are stored as given. No address format or pairing between these
        /// values is enforced in this class.
        /// </summary>
        public string ClientContextClientType { get; set; }
        public string ClientContextCallbackType { get; set; }
        public string RemoteRootWcf { get; set; }
        public string RemoteClientContextWcfAddress { get; set; }
        public string RemoteAuthWcfAddress { get; set; }

        /// <summary>
        /// Host and credentials are plain settable strings with no checks on set. Null, empty or
        /// changed values are kept as they are, and nothing here reads them.
        /// </summary>
        public string FguHost { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Always returns null, never an empty list, whatever the query holds, so callers must
        /// check for null before counting or enumerating. The query argument is neither read nor
        /// run here, and a null query is accepted.
        /// </summary>
        public IList<T> Download<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query = null) where T : class
        {
            return null;
        }

        /// <summary>
        /// Returns null for any query. A caller filling a local reference table from this result
        /// must treat null as "no data" rather than clearing the table.
        /// </summary>
        public IList<Ter> DownloadTer(
            Expression<Func<ObjectQuery<Ter>, IQueryable<Ter>>> query =
                null)
        {
            return null;
        }

        public IList<avia_21_day> Download28(
            Expression<Func<ObjectQuery<avia_21_day>, IQueryable<avia_21_day>>> query = null)
        {
            return null;
        }

        /// <summary>
        /// Returns null for any query, so a caller of this method gets no control message to act
        /// on.
        /// </summary>
        public IList<avia_21_Month> DownloadControlMessage(
            Expression<Func<ObjectQuery<avia_21_Month>, IQueryable<avia_21_Month>>> query = null)
        {
            return null;
        }

        public IList<Avia_23> Download27(
            Expression<Func<ObjectQuery<Avia_23>, IQueryable<Avia_23>>> query = null)
        {
            return null;
        }

        /// <summary>
        /// Returns null whether or not a filter is passed, the same as the dynamics method below.
        /// </summary>
        public IList<avia_22_KrupFire> Download29Fire(
            Expression<Func<ObjectQuery<avia_22_KrupFire>, IQueryable<avia_22_KrupFire>>> query = null)
        {
            return null;
        }

        public IList<avia_22_Dinamika> Download29Dinamika(
            Expression<Func<ObjectQuery<avia_22_Dinamika>, IQueryable<avia_22_Dinamika>>> query = null)
        {
            return null;
        }

        public IList<Okrug> DownloadOkrug(Expression<Func<ObjectQuery<Okrug>, IQueryable<Okrug>>> query = null)
        {
            return null;
        }

        public IList<Prinad> DownloadPrinad(Expression<Func<ObjectQuery<Prinad>, IQueryable<Prinad>>> query = null)
        {
            return null;
        }

        public IList<ALO> DownloadAlo(Expression<Func<ObjectQuery<ALO>, IQueryable<ALO>>> query = null)
        {
            return null;
        }

        public IList<Pstate> DownloadPstate(Expression<Func<ObjectQuery<Pstate>, IQueryable<Pstate>>> query = null)
        {
            return null;
        }

        public IList<Les> DownloadLes(Expression<Func<ObjectQuery<Les>, IQueryable<Les>>> query = null)
        {
            return null;
        }

        public IList<Lesnichestva> DownloadLesnichestva(
            Expression<Func<ObjectQuery<Lesnichestva>, IQueryable<Lesnichestva>>> query = null)
        {
            return null;
        }

        public IList<Pokrov> DownloadPokrov(Expression<Func<ObjectQuery<Pokrov>, IQueryable<Pokrov>>> query = null)
        {
            return null;
        }

        public IList<Poroda> DownloadPoroda(Expression<Func<ObjectQuery<Poroda>, IQueryable<Poroda>>> query = null)
        {
            return null;
        }

        public IList<Prich> DownloadPrich(Expression<Func<ObjectQuery<Prich>, IQueryable<Prich>>> query = null)
        {
            return null;
        }

        public IList<Spob> DownloadSpob(
            Expression<Func<ObjectQuery<Spob>, IQueryable<Spob>>> query = null)
        {
            return null;
        }

        public IList<Sr> DownloadSr(Expression<Func<ObjectQuery<Sr>, IQueryable<Sr>>> query = null)
        {
            return null;
        }

        public IList<Tip> DownloadTip(Expression<Func<ObjectQuery<Tip>, IQueryable<Tip>>> query = null)
        {
            return null;
        }

        public IList<Zem> DownloadZem(Expression<Func<ObjectQuery<Zem>, IQueryable<Zem>>> query = null)
        {
            return null;
        }

        public IList<Zona> DownloadZona(Expression<Func<ObjectQuery<Zona>, IQueryable<Zona>>> query = null)
        {
            return null;
        }

        public IList<Org> DownloadOrg(Expression<Func<ObjectQuery<Org>, IQueryable<Org>>> query = null)
        {
            return null;
        }

        /// <summary>
        /// Returns null for any query, so fire records and their dynamics never arrive as a partial
        /// pair.
        /// </summary>
        public IList<Fires> DownloadFires(Expression<Func<ObjectQuery<Fires>, IQueryable<Fires>>> query = null)
        {
            return null;
        }

        public IList<Dinamika> DownloadFireDynamics(
            Expression<Func<ObjectQuery<Dinamika>, IQueryable<Dinamika>>> query = null)
        {
            return null;
        }

        public IList<LesnichestvaLocal> DownloadLesnichestvaLocal(
            Expression<Func<ObjectQuery<LesnichestvaLocal>, IQueryable<LesnichestvaLocal>>> query = null)
        {
            return null;
        }

        public IList<Settlement> DownloadSettlement(Expression<Func<ObjectQuery<Settlement>, IQueryable<Settlement>>> query = null)
        {
            return null;
        }

        public IList<Zone> DownloadZone(Expression<Func<ObjectQuery<Zone>, IQueryable<Zone>>> query = null)
        {
            return null;
        }

        public IList<ZoneRegion> DownloadZoneRegion(Expression<Func<ObjectQuery<ZoneRegion>, IQueryable<ZoneRegion>>> query = null)
        {
            return null;
        }
    }
}
