/*
 * Reads lists of typed records from a remote server over WCF. Every typed Download method passes
 * its optional query to the generic Download<T>. That method opens an authentication channel, then
 * builds a client context whose client type and optional callback type are resolved by name from
 * the string properties, and returns the context's list. Each call opens and disposes its own
 * authentication and context. The address, type-name and credential properties are the only state
 * the calls share, and they must be set before the first call.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using Data.GalnoLin.Model.Old;
using Data.Galretia.Client.WcfAuthenticationYasen;
using Torsalin.Common.Querying;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Fetches report forms and reference lists for the regional server from the forest-agency
    /// (FGU) server through its remote client context; each typed method reads its own table.
    /// </summary>
    internal class FormsFromFguDownloader : IFormsFromFguDownloader
    {
        /// <summary>
        /// Resolved on every call with Type.GetType(name, true), so a name that cannot be resolved
        /// throws there; a null name throws ArgumentNullException.
        /// </summary>
        public string ClientContextClientType { get; set; }
        /// <summary>
        /// Null or empty means no callback object; any other value must name a type with a public
        /// parameterless constructor, since Activator.CreateInstance(Type) builds it.
        /// </summary>
        public string ClientContextCallbackType { get; set; }
        /// <summary>
        /// Joined to both relative addresses below by plain string concatenation with no separator
        /// added, so the root must end where the relative part begins, e.g. "root/" + "auth" gives
        /// "root/auth".
        /// </summary>
        public string RemoteRootWcf { get; set; }
        public string RemoteClientContextWcfAddress { get; set; }
        public string RemoteAuthWcfAddress { get; set; }

        /// <summary>
        /// Host and credentials are plain settable strings with no checks on set; Login and
        /// Password sign in at the remote server.
        /// </summary>
        public string FguHost { get; set; }
        /// <summary>
        /// Read afresh in each Download call when the Authenticator is built, so a change takes
        /// effect on the next call.
        /// </summary>
        public string Login { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Reads the objects the query selects (all of them for a null query) from the remote
        /// server; a failed sign-in or call throws.
        /// </summary>
        public IList<T> Download<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query = null) where T : class
        {
            // Signs in at RemoteRootWcf + RemoteAuthWcfAddress with Login/Password and reads the
            // objects through the remote client context at RemoteRootWcf + RemoteClientContextWcfAddress.
            using (var authentication = new ClientAuthentication(typeof(WcfAuthenticationClient), RemoteRootWcf + RemoteAuthWcfAddress))
            {
                // The channel is opened before the context exists, so the Authenticator receives
                // an opened channel; if Open throws, the outer using disposes the authentication
                // and no context is built.
                authentication.Open();
                // A new callback instance is created per call; with throwOnError true an
                // unresolvable type name throws here, before any data is requested.
                var callback = string.IsNullOrEmpty(ClientContextCallbackType) ? null : Activator.CreateInstance(Type.GetType(ClientContextCallbackType, true));
                // The context sits inside the authentication's using, so it is disposed first and
                // the authentication channel last.
                using (var context = new ClientContext(Type.GetType(ClientContextClientType, true), RemoteRootWcf + RemoteClientContextWcfAddress,
                    new Authenticator(authentication, Login, Password), callback))
                {
                    // A null query takes the parameterless overload and reads every record of T;
                    // otherwise the expression tree is handed to the context as is, not compiled
                    // here.
                    return query == null ? context.GetList<T>() : context.GetList<T>(query);
                }
            }
        }

        /// <summary>
        /// Territories the query selects.
        /// </summary>
        public IList<Ter> DownloadTer(
            Expression<Func<ObjectQuery<Ter>, IQueryable<Ter>>> query =
                null)
        {
            // T is inferred from the parameter's static type, so even a null query still picks
            // Ter.
            return Download(query);
        }

        /// <summary>
        /// Same forwarding as above, with T fixed to avia_21_day.
        /// </summary>
        public IList<avia_21_day> Download28(
            Expression<Func<ObjectQuery<avia_21_day>, IQueryable<avia_21_day>>> query = null)
        {
            return Download(query);
        }

        /// <summary>
        /// Monthly control messages (form 21) the query selects.
        /// </summary>
        public IList<avia_21_Month> DownloadControlMessage(
            Expression<Func<ObjectQuery<avia_21_Month>, IQueryable<avia_21_Month>>> query = null)
        {
            return Download(query);
        }

        /// <summary>
        /// T is Avia_23 here.
        /// </summary>
        public IList<Avia_23> Download27(
            Expression<Func<ObjectQuery<Avia_23>, IQueryable<Avia_23>>> query = null)
        {
            return Download(query);
        }

        /// <summary>
        /// Large fires (form 29) the query selects.
        /// </summary>
        public IList<avia_22_KrupFire> Download29Fire(
            Expression<Func<ObjectQuery<avia_22_KrupFire>, IQueryable<avia_22_KrupFire>>> query = null)
        {
            return Download(query);
        }

        /// <summary>
        /// Forwards to the generic method with T fixed to avia_22_Dinamika, so a null query returns
        /// every such record.
        /// </summary>
        public IList<avia_22_Dinamika> Download29Dinamika(
            Expression<Func<ObjectQuery<avia_22_Dinamika>, IQueryable<avia_22_Dinamika>>> query = null)
        {
            return Download(query);
        }

        /// <summary>
        /// This method and the reference-list readers after it share one pattern, and each differs
        /// from the others only in T.
        /// </summary>
        public IList<Okrug> DownloadOkrug(Expression<Func<ObjectQuery<Okrug>, IQueryable<Okrug>>> query = null)
        {
            return Download(query);
        }

        public IList<Prinad> DownloadPrinad(Expression<Func<ObjectQuery<Prinad>, IQueryable<Prinad>>> query = null)
        {
            return Download(query);
        }

        public IList<ALO> DownloadAlo(Expression<Func<ObjectQuery<ALO>, IQueryable<ALO>>> query = null)
        {
            return Download(query);
        }

        public IList<Pstate> DownloadPstate(Expression<Func<ObjectQuery<Pstate>, IQueryable<Pstate>>> query = null)
        {
            return Download(query);
        }

        public IList<Les> DownloadLes(Expression<Func<ObjectQuery<Les>, IQueryable<Les>>> query = null)
        {
            return Download(query);
        }

        public IList<Lesnichestva> DownloadLesnichestva(
            Expression<Func<ObjectQuery<Lesnichestva>, IQueryable<Lesnichestva>>> query = null)
        {
            return Download(query);
        }

        public IList<Pokrov> DownloadPokrov(Expression<Func<ObjectQuery<Pokrov>, IQueryable<Pokrov>>> query = null)
        {
            return Download(query);
        }

        public IList<Poroda> DownloadPoroda(Expression<Func<ObjectQuery<Poroda>, IQueryable<Poroda>>> query = null)
        {
            return Download(query);
        }

        public IList<Prich> DownloadPrich(Expression<Func<ObjectQuery<Prich>, IQueryable<Prich>>> query = null)
        {
            return Download(query);
        }

        public IList<Spob> DownloadSpob(
            Expression<Func<ObjectQuery<Spob>, IQueryable<Spob>>> query = null)
        {
            return Download(query);
        }

        public IList<Sr> DownloadSr(Expression<Func<ObjectQuery<Sr>, IQueryable<Sr>>> query = null)
        {
            return Download(query);
        }

        public IList<Tip> DownloadTip(Expression<Func<ObjectQuery<Tip>, IQueryable<Tip>>> query = null)
        {
            return Download(query);
        }

        public IList<Zem> DownloadZem(Expression<Func<ObjectQuery<Zem>, IQueryable<Zem>>> query = null)
        {
            return Download(query);
        }

        public IList<Zona> DownloadZona(Expression<Func<ObjectQuery<Zona>, IQueryable<Zona>>> query = null)
        {
            return Download(query);
        }

        public IList<Org> DownloadOrg(Expression<Func<ObjectQuery<Org>, IQueryable<Org>>> query = null)
        {
            return Download(query);
        }

        /// <summary>
        /// Fire records the query selects; their dynamics come through DownloadFireDynamics.
        /// </summary>
        public IList<Fires> DownloadFires(Expression<Func<ObjectQuery<Fires>, IQueryable<Fires>>> query = null)
        {
            return Download(query);
        }

        /// <summary>
        /// Returns Dinamika records; no link to the Fires list is made here, so any matching
        /// between the two is up to the query and the caller.
        /// </summary>
        public IList<Dinamika> DownloadFireDynamics(
            Expression<Func<ObjectQuery<Dinamika>, IQueryable<Dinamika>>> query = null)
        {
            return Download(query);
        }

        /// <summary>
        /// T is LesnichestvaLocal, a type separate from the Lesnichestva read by
        /// DownloadLesnichestva.
        /// </summary>
        public IList<LesnichestvaLocal> DownloadLesnichestvaLocal(
            Expression<Func<ObjectQuery<LesnichestvaLocal>, IQueryable<LesnichestvaLocal>>> query = null)
        {
            return Download(query);
        }

        public IList<Settlement> DownloadSettlement(Expression<Func<ObjectQuery<Settlement>, IQueryable<Settlement>>> query = null)
        {
            return Download(query);
        }

        public IList<Zone> DownloadZone(Expression<Func<ObjectQuery<Zone>, IQueryable<Zone>>> query = null)
        {
            return Download(query);
        }

        public IList<ZoneRegion> DownloadZoneRegion(Expression<Func<ObjectQuery<ZoneRegion>, IQueryable<ZoneRegion>>> query = null)
        {
            // As with every method here, each call opens a new authentication and context, so
            // reading several lists means one sign-in per list.
            return Download(query);
        }
    }
}
