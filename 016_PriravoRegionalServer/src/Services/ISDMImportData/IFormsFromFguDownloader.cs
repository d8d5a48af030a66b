/*
 * Declares a downloader that returns typed lists of entity records. Eight read-write string
 * properties hold its settings, named for client context types, remote WCF addresses, a host, a
 * login and a password. Each download method takes an optional expression that turns the entity's
 * ObjectQuery<T> into an IQueryable<T>, so the caller can narrow or shape the query. A null
 * expression is the default. The generic Download<T> accepts any class type, and the named methods
 * fix T to one entity each.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using Data.GalnoLin.Model.Old;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    internal interface IFormsFromFguDownloader
    {
        /// <summary>
        /// These settings can be written at any time, so an implementation may be reconfigured
        /// after it is created.
        /// </summary>
        string ClientContextClientType { get; set; }
        string ClientContextCallbackType { get; set; }
        string RemoteRootWcf { get; set; }
        string RemoteClientContextWcfAddress { get; set; }
        string RemoteAuthWcfAddress { get; set; }
        string FguHost { get; set; }
        string Login { get; set; }
        string Password { get; set; }

        /// <summary>
        /// The class constraint on T matches the constraint that ObjectQuery&lt;T&gt; places on its
        /// type argument.
        /// </summary>
        IList<T> Download<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query = null) where T : class;

        /// <summary>
        /// The number in these method names differs from the one in the entity type, so identify
        /// each method by its return type.
        /// </summary>
        IList<avia_21_day> Download28(Expression<Func<ObjectQuery<avia_21_day>, IQueryable<avia_21_day>>> query = null);
        IList<avia_21_Month> DownloadControlMessage(Expression<Func<ObjectQuery<avia_21_Month>, IQueryable<avia_21_Month>>> query = null);
        IList<Avia_23> Download27(Expression<Func<ObjectQuery<Avia_23>, IQueryable<Avia_23>>> query = null);
        IList<avia_22_KrupFire> Download29Fire(Expression<Func<ObjectQuery<avia_22_KrupFire>, IQueryable<avia_22_KrupFire>>> query = null);
        IList<avia_22_Dinamika> Download29Dinamika(Expression<Func<ObjectQuery<avia_22_Dinamika>, IQueryable<avia_22_Dinamika>>> query = null);
        /// <summary>
        /// DownloadOkrug through DownloadZona each return one entity type, and their query
        /// expression has the same shape as the one taken by Download&lt;T&gt;.
        /// </summary>
        IList<Okrug> DownloadOkrug(Expression<Func<ObjectQuery<Okrug>, IQueryable<Okrug>>> query = null);
        IList<Ter> DownloadTer(Expression<Func<ObjectQuery<Ter>, IQueryable<Ter>>> query = null);
        IList<Prinad> DownloadPrinad(Expression<Func<ObjectQuery<Prinad>, IQueryable<Prinad>>> query = null);
        IList<Pstate> DownloadPstate(Expression<Func<ObjectQuery<Pstate>, IQueryable<Pstate>>> query = null);
        IList<ALO> DownloadAlo(Expression<Func<ObjectQuery<ALO>, IQueryable<ALO>>> query = null);
        IList<Les> DownloadLes(Expression<Func<ObjectQuery<Les>, IQueryable<Les>>> query = null);
        IList<Lesnichestva> DownloadLesnichestva(Expression<Func<ObjectQuery<Lesnichestva>, IQueryable<Lesnichestva>>> query = null);
        IList<Pokrov> DownloadPokrov(Expression<Func<ObjectQuery<Pokrov>, IQueryable<Pokrov>>> query = null);
        IList<Poroda> DownloadPoroda(Expression<Func<ObjectQuery<Poroda>, IQueryable<Poroda>>> query = null);
        IList<Prich> DownloadPrich(Expression<Func<ObjectQuery<Prich>, IQueryable<Prich>>> query = null);
        IList<Spob> DownloadSpob(Expression<Func<ObjectQuery<Spob>, IQueryable<Spob>>> query = null);
        IList<Sr> DownloadSr(Expression<Func<ObjectQuery<Sr>, IQueryable<Sr>>> query = null);
        IList<Tip> DownloadTip(Expression<Func<ObjectQuery<Tip>, IQueryable<Tip>>> query = null);
        IList<Zem> DownloadZem(Expression<Func<ObjectQuery<Zem>, IQueryable<Zem>>> query = null);
        IList<Zona> DownloadZona(Expression<Func<ObjectQuery<Zona>, IQueryable<Zona>>> query = null);

        /// <summary>
        /// These methods return fires, their dynamics, settlements and zones, and take the same
        /// optional query expression as the others.
        /// </summary>
        IList<Org> DownloadOrg(Expression<Func<ObjectQuery<Org>, IQueryable<Org>>> query = null);
        IList<Fires> DownloadFires(Expression<Func<ObjectQuery<Fires>, IQueryable<Fires>>> query = null);
        IList<Dinamika> DownloadFireDynamics(Expression<Func<ObjectQuery<Dinamika>, IQueryable<Dinamika>>> query = null);
        IList<LesnichestvaLocal> DownloadLesnichestvaLocal(Expression<Func<ObjectQuery<LesnichestvaLocal>, IQueryable<LesnichestvaLocal>>> query = null);
        IList<Settlement> DownloadSettlement(Expression<Func<ObjectQuery<Settlement>, IQueryable<Settlement>>> query = null);
        IList<Zone> DownloadZone(Expression<Func<ObjectQuery<Zone>, IQueryable<Zone>>> query = null);
        IList<ZoneRegion> DownloadZoneRegion(Expression<Func<ObjectQuery<ZoneRegion>, IQueryable<ZoneRegion>>> query = null);
    }
}
