/*
 * Builds the lists that fill filter controls in report windows: territories, districts, ALO
 * records, forestry records, fires, RNK records, vehicle and LS pick lists, work types, states,
 * contracts and zones. Most methods fetch their own client context. Where the result depends on
 * the user's scope, they read the IPriravoAssociation and narrow the query by okrug, subject,
 * aviabase or forestry code. Optional filters start as always-true expressions and are swapped for
 * real predicates only when the matching argument is present and of an accepted type, then chained
 * with Where so absent filters add nothing. Several pick lists put a "(Все)" entry first so the
 * control can offer an unfiltered choice; the static class holds no fields, so calls need no
 * particular order.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;

using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Extensions;


namespace Priravo.Client.Logic
{
    /// <summary>
    /// Класс с методами для получения списков(типа словаря) для фильтров в окнах отчетов
    /// </summary>
    public static class ReportFiltersDataProvider
    {
        /// <summary>
        /// Получить все объекты типа Ter по годовому года
        /// </summary>
        /// <param name="oyear"></param>
        /// <returns></returns>
        public static IList<Ter> GetTers(object oyear)
        {
            // Scope is chosen in priority order: an okrug code wins, then a central branch sees
            // every territory, then a subject code limits the list to one territory. With none of
            // these the result is empty. Convert.ToInt16 returns 0 for a null year and throws for
            // values outside the short range, so 2023 passes as 2023 but 40000 fails.
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            short? year = Convert.ToInt16(oyear);
            List<Ter> tresult;
            IPriravoAssociation ass = RC.Get<IPriravoAssociation>();

            if (!string.IsNullOrEmpty(ass.OkrugCode))
            {
                string idOkrug = ass.OkrugCode;


                tresult = _client.GetList<Ter>(q => q.Where(x => x.Year == year && x.Okrug.cod == idOkrug)).OrderBy(x => x.name_ter).ToList();
            }
            else if (ass.BranchType == PriravoBranchType.Central)
            {

                tresult = _client.GetList<Ter>(q => q.Where(x => x.Year == year)).OrderBy(x => x.name_ter).ToList();
            }
            else if (!string.IsNullOrWhiteSpace(ass.SubjectCode))
            {
                string terId = ass.SubjectCode.Trim();

                // Both sides are trimmed, so a padded ter1 such as "12  " still matches a subject
                // code "12".
                tresult = _client.GetList<Ter>(q => q.Where(x => x.Year == year && x.ter1.Trim() == terId)).OrderBy(x => x.name_ter).ToList();
            }
            else
            {
                tresult = new List<Ter>();
            }
            return tresult;
        }

        /// <summary>
        /// Получить все объекты типа Okrug по годовому года
        /// </summary>
        /// <param name="oyear"></param>
        /// <returns></returns>
        public static IList<Okrug> GetOkrugs(object oyear)
        {
            // Only users bound to an okrug get a result, holding the district records with that
            // code for the given year; every other user gets an empty list.
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            var listResult = new List<Okrug>();
            short? year = Convert.ToInt16(oyear);

            IPriravoAssociation ass = RC.Get<IPriravoAssociation>();
            if (!string.IsNullOrEmpty(ass.OkrugCode))
            {
                string idOkrug = ass.OkrugCode;
                listResult = _client.GetList<Okrug>(q => q.Where(x => x.year == year && x.cod == idOkrug)).ToList();

            }
            return listResult;
        }

        /// <summary>
        /// Получить список объектов ALO по
        /// </summary>
        /// <param name="ter"></param>
        /// <param name="oyear"></param>
        /// <returns></returns>
        public static IList<ALO> GeAloListByTerYear(object ter, object oyear)
        {
            // ter must be null or a boxed Guid, and a null or empty Guid leaves the territory
            // unfiltered. The ALO list is built from the year, territory and aviabase filters. For
            // a user with a forestry code it is then replaced by the ALO of the main forestry
            // record and extended with the ALOs of its subordinate records.
            IPriravoAssociation ass = RC.Get<IPriravoAssociation>();
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            List<ALO> lResult = new List<ALO>();
            Guid? terId;
            short? year;
            // The always-true expressions keep each later Where call harmless when its argument is
            // missing, so the final query can chain every filter unconditionally.
            Expression<Func<ALO, bool>> terWhere = x => true;
            Expression<Func<Leshoz, bool>> terLeshozWhere = x => true;
            Expression<Func<ALO, bool>> yearWhere = x => true;
            Expression<Func<Leshoz, bool>> yearLeshozWhere = x => true;
            Expression<Func<ALO, bool>> aloWhere = x => true;
            if (ter != null)
            {
                terId = (Guid)ter;
            }
            else
            {
                terId = Guid.Empty;
            }

            if (terId != Guid.Empty)
            {
                terWhere = x => x.TerId == terId;
                terLeshozWhere = x => x.Ter.ter1 == ass.SubjectCode;
            }

            if (oyear != null)
            {
                year = Convert.ToInt16(oyear);
                yearWhere = x => x.Year == year;
                yearLeshozWhere = x => x.Year == year;
            }


            if (!string.IsNullOrEmpty(ass.AviabaseCode))
            {
                // The aviabase code must be at least six characters long. When its fifth and sixth
                // characters are "00", only the first two characters are used as the prefix, so
                // "120000" matches every alo_bzo starting with "12", while "120305" is used whole
                // as the prefix.
                var aoCode = ass.AviabaseCode.Substring(4,2)=="00" ?  ass.AviabaseCode.Substring(0,2) : ass.AviabaseCode;
                aloWhere = x => x.alo_bzo.StartsWith(aoCode);

            }

            // Besides the optional filters, records whose alo_bzo has "00" in the fifth and sixth
            // positions are dropped, and the rest are sorted by alo_sokr.
            lResult = _client.PreQuery<ALO>().GetListExt<ALO>(q => q.Where(yearWhere).Where(terWhere).Where(aloWhere).Where(a => a.alo_bzo.Substring(4,2) != "00"), -1).OrderBy(ao => ao.alo_sokr).ToList();

            if (!string.IsNullOrEmpty(ass.LhCode))
            {

                // The main forestry record is the one with cod_lesvo "00". If it has an AloId, the
                // earlier list is discarded and only that single ALO is kept, unsorted.
                var leshoz = _client.PreQuery<Leshoz>().GetListExt<Leshoz>(q => q.Where(l => l.cod_leshoz == ass.LhCode && l.cod_lesvo == "00").Where(terLeshozWhere).Where(yearLeshozWhere), -1).FirstOrDefault();
                if (leshoz != null)
                {
                    if (leshoz.AloId != null)
                    {
                        lResult = _client.PreQuery<ALO>().GetListExt<ALO>(q => q.Where(a => a.AloId == leshoz.AloId), -1).ToList();
                    }

                }

                // Subordinate records (cod_lesvo other than "00") of the same forestry are loaded
                // with their ALO included, so each l.ALO below is available from the same result.
                var leslist =
                    _client.PreQuery<Leshoz>().GetListExt<Leshoz>(
                        q => q.Include("ALO").Where(l => l.cod_leshoz == ass.LhCode && l.cod_lesvo!="00")
                            .Where(terLeshozWhere)
                            .Where(yearLeshozWhere), -1).ToList();

                // ALOs already in the list are skipped, so several subordinate records sharing one
                // ALO add it once; a record without an ALO adds nothing.
                foreach (var l in leslist)
                {
                    if (l.ALO != null)
                    {
                        if (!lResult.Contains(l.ALO))
                        {
                            lResult.Add(l.ALO);
                        }
                    }
                }
            }

            return lResult;
        }

        /// <summary>
        /// Все авиаотделения в субъекте
        /// </summary>
        /// <param name="ter"></param>
        /// <param name="oyear"></param>
        /// <returns></returns>
        public static IList<ALO> GetAllAloByTerYear(object ter, object oyear)
        {
            // Works like GeAloListByTerYear with two differences. It keeps ALO records whose
            // alo_bzo has "00" in the fifth and sixth positions. It also adds no ALOs from
            // subordinate forestry records, so for a forestry user the result is only the ALO of
            // the main record when that record has one.
            IPriravoAssociation ass = RC.Get<IPriravoAssociation>();
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            List<ALO> lResult = new List<ALO>();
            Guid? terId;
            short? year;
            Expression<Func<ALO, bool>> terWhere = x => true;
            Expression<Func<ALO, bool>> yearWhere = x => true;
            Expression<Func<ALO, bool>> aloWhere = x => true;
            Expression<Func<Leshoz, bool>> terLeshozWhere = x => true;
            Expression<Func<Leshoz, bool>> yearLeshozWhere = x => true;
            if (ter != null)
            {
                terId = (Guid)ter;
            }
            else
            {
                terId = Guid.Empty;
            }

            if (terId != Guid.Empty)
            {
                terWhere = x => x.TerId == terId;
                terLeshozWhere = x => x.Ter.ter1 == ass.SubjectCode;
            }

            if (oyear != null)
            {
                year = Convert.ToInt16(oyear);
                yearWhere = x => x.Year == year;
                yearLeshozWhere = x => x.Year == year;
            }

            if (!string.IsNullOrEmpty(ass.AviabaseCode))
            {
                // Same prefix rule as above: a code whose fifth and sixth characters are "00" is
                // cut to its first two characters, and any other code is used whole.
                var aoCode = ass.AviabaseCode.Substring(4, 2) == "00" ? ass.AviabaseCode.Substring(0, 2) : ass.AviabaseCode;
                aloWhere = x => x.alo_bzo.StartsWith(aoCode);
            }
            lResult =
                _client.PreQuery<ALO>().GetListExt<ALO>(q => q.Where(yearWhere).Where(terWhere).Where(aloWhere), -1).OrderBy(
                    ao => ao.alo_sokr).ToList();




            if (!string.IsNullOrEmpty(ass.LhCode))
            {

                var leshoz = _client.PreQuery<Leshoz>().GetListExt<Leshoz>(q => q.Where(l => l.cod_leshoz == ass.LhCode && l.cod_lesvo == "00").Where(terLeshozWhere).Where(yearLeshozWhere), -1).FirstOrDefault();
                if (leshoz != null)
                {
                    if (leshoz.AloId != null)
                    {
                        lResult = _client.PreQuery<ALO>().GetListExt<ALO>(q => q.Where(a => a.AloId == leshoz.AloId), -1).ToList();
                    }

                }
            }
            return lResult;
        }




        /// <summary>
        /// Получить сисок лесничеств по территории, лесопожарному, территориальному КИ и лесопожарному центру
        /// Имеется ввиду только те обекты которые являются КИ, т.е. cod_lesvo == 00
        /// </summary>
        /// <param name="ter"></param>
        /// <param name="oyear"></param>
        /// <param name="alo"></param>
        /// <returns></returns>
        public static IList<Leshoz> GetLeshozListByTerYearAlo(object ter, object oyear, object alo)
        {
            // ter and alo may each be a Guid, matched by id, or a string, matched by code. Any
            // other type, including null, leaves that filter off, and an empty alo Guid is
            // ignored. The year filter applies only to boxed int, short or decimal values.
            IPriravoAssociation ass = RC.Get<IPriravoAssociation>();
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            Expression<Func<Leshoz, bool>> terWhere = x => true;
            Expression<Func<Leshoz, bool>> yearWhere = x => true;
            Expression<Func<Leshoz, bool>> aloWhere = x => true;
            Expression<Func<Leshoz, bool>> lhWhere = x => true;
            if (ter is Guid)
            {
                var terId = (Guid)ter;
                terWhere = x => x.TerId == terId;
            }
            else if (ter is string)
            {
                string terCode = ter.ToString();
                terWhere = x => x.Ter.ter1 == terCode;
            }

            if (alo is Guid)
            {
                Guid? aloId = (Guid)alo;
                if (aloId != Guid.Empty)
                {
                    aloWhere = x => x.AloId == aloId;
                }
            }
            else if (alo is string)
            {
                string aloCode = alo.ToString();
                aloWhere = x => x.ALO.alo_bzo == aloCode;
            }

            if (oyear is int || oyear is short || oyear is decimal)
            {
                var year = Convert.ToInt16(oyear);
                yearWhere = x => x.Year == year;
            }

            if (!string.IsNullOrEmpty(ass.LhCode))
            {
                var lhCode = ass.LhCode;
                // The forestry prefix restricts the main list and the subordinate lookup below.
                lhWhere = x => x.cod_leshoz.StartsWith(lhCode);
            }
            // Main forestry records (cod_lesvo "00") that pass every filter form the base of the
            // result.
            List<Leshoz> listKi = _client.PreQuery<Leshoz>().GetListExt<Leshoz>(q => q.Where(l => l.cod_lesvo == "00").Where(terWhere).Where(aloWhere).Where(yearWhere).Where(lhWhere), -1).ToList();

            List<string> listLesvaCodTMP;
           
                // Codes of subordinate records passing the same filters are collected so that
                // their main records can be pulled in even when those main records fail the ALO or
                // forestry-prefix filter.
                listLesvaCodTMP = _client.PreQuery<Leshoz>().GetListExt<Leshoz>(q => q.Where(l => l.cod_lesvo != "00").Where(terWhere).Where(aloWhere).Where(yearWhere).Where(lhWhere), -1).Select(s => s.cod_leshoz).ToList();
            



            
            // The code list becomes part of the query, and only territory and year are reapplied
            // here. For example, a subordinate record with code "0415" brings in the main record
            // "0415" of that territory and year, whatever that main record's ALO is.
            var lesvaList = _client.PreQuery<Leshoz>()
                .GetListExt<Leshoz>(q => q.Where(l => l.cod_lesvo == "00" && listLesvaCodTMP.Contains(l.cod_leshoz))
                .Where(terWhere)
                .Where(yearWhere), -1);

            foreach (var leshoz in lesvaList)
            {
                // Records already present are skipped, and the combined list is then sorted by
                // name_lesh.
                if (!listKi.Contains(leshoz))
                {
                    listKi.Add(leshoz);
                }
            }

            listKi = listKi.OrderBy(s => s.name_lesh).ToList();
            return listKi;
        }

        /// <summary>
        /// Получить список пожаров по принадлежности, году и лесничеству
        /// </summary>
        /// <param name="prinad"></param>
        /// <param name="oyear"></param>
        /// <param name="leshoz"></param>
        /// <returns></returns>
        public static IList<Fires> GetFireListByTerYearLeshoz(object prinad, object oyear, object leshoz)
        {
            // prinad is converted with Convert.ToDecimal and filters only when greater than zero,
            // so 0 leaves it unfiltered. leshoz may be a non-empty Guid or a code string. The year
            // stays 0 unless oyear is a boxed int, short or decimal, and it is passed to
            // QueryExpressions.SelectFiresForYear, which forms the base query; results are ordered
            // by nNumberLes.
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            Expression<Func<Fires, bool>> prinadWhere = x => true;
            Expression<Func<Fires, bool>> leshozWhere = x => true;
            
            if (prinad != null)
            {
                decimal prinadId = default(decimal);
                prinadId = Convert.ToDecimal(prinad);
                if(prinadId > default(decimal))
                    prinadWhere = x => x.pri_kpri == prinadId;
            }

            if (leshoz is Guid)
            {
                Guid leshozId = (Guid)leshoz;
                if (leshozId != Guid.Empty)
                {
                    leshozWhere = x => x.LeshozId == leshozId;
                }
            }
            else if (leshoz is string)
            {
                string leshozCode = leshoz.ToString();
                leshozWhere = x => x.Leshoz.cod_leshoz == leshozCode;
            }

            int year = 0;
            if (oyear is int || oyear is short || oyear is decimal)
            {
                year = Convert.ToInt16(oyear);
            }

            return _client.PreQuery<Fires>().GetListExt<Fires>(q => QueryExpressions.SelectFiresForYear(q, year)
                .Where(leshozWhere)
                .Where(prinadWhere)
                .OrderBy(f => f.nNumberLes), -1);
        }



        //Методы для работы с фильтрами отчета список лесничеств-----------------------------------------------


        /// <summary>
        /// Получить сисок лесничеств по территории
        /// </summary>
        /// <param name="ter"></param>
        /// <param name="oyear"></param>
        /// <returns></returns>
        public static IList<Leshoz> GetLeshozListByTerYear(object ter, object oyear)
        {
            // Returns main forestry records (cod_lesvo "00") filtered by territory (a Guid id or a
            // code string) and by year (a boxed int, short or decimal), sorted by name_lesh inside
            // the query.
            IPriravoAssociation ass = RC.Get<IPriravoAssociation>();
            IClientContext _client = RC.GetContext<YasenOldEntities>();

            Expression<Func<Leshoz, bool>> terWhere = x => true;
            Expression<Func<Leshoz, bool>> yearWhere = x => true;
            Expression<Func<Leshoz, bool>> lhWhere = x => true;
            if (ter is Guid)
            {
                var terId = (Guid)ter;
                terWhere = x => x.TerId == terId;
            }
            else if (ter is string)
            {
                string terCode = ter.ToString();
                terWhere = x => x.Ter.ter1 == terCode;
            }

            if (oyear is int || oyear is short || oyear is decimal)
            {
                var year = Convert.ToInt16(oyear);
                yearWhere = x => x.Year == year;
            }



            if (!string.IsNullOrEmpty(ass.LhCode))
            {
                var lhCode = ass.LhCode;
                // For a forestry user a record is kept when its own code or its parent's code
                // starts with the user's prefix. A record placed under a matching parent is
                // therefore included even if its own code does not match.
                lhWhere = x => x.cod_leshoz.StartsWith(lhCode) || (x.ParentId != null && x.Parent != null && x.Parent.cod_leshoz.StartsWith(lhCode));
            }
            return
                _client.PreQuery<Leshoz>().GetListExt<Leshoz>(q => q.Where(l => l.cod_lesvo == "00").Where(terWhere).Where(yearWhere).Where(lhWhere).OrderBy(s => s.name_lesh),
                                                              -1);
        }

        /// <summary>
        /// Получить все объекты типа РНК по территории и году
        /// </summary>
        /// <param name="ter"></param>
        /// <param name="oyear"></param>
        /// <returns></returns>
        public static IList<RNK> GeRnkListByTerYear(object ter, object oyear)
        {
            // ter must be null or a boxed Guid, and without a year the list is empty. With a
            // territory, the Ter for that id and year supplies ter1, and active RNK records (act
            // 1) with that TerCode are returned; if no such Ter exists, the list is empty. Without
            // a territory, all active RNK records are returned, and the year itself never filters
            // RNK.
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            List<RNK> listResult = new List<RNK>();
            Guid? terId;
            short? year;
            if (ter != null)
            {
                terId = (Guid)ter;
            }
            else
            {
                terId = Guid.Empty;
            }
            if (oyear != null)
            {
                year = Convert.ToInt16(oyear);

                if (terId != Guid.Empty)
                {
                    var currentTer =
                        _client.GetList<Ter>(
                            t => t.Where(x => x.TerId == terId && x.Year == year))
                        .FirstOrDefault();
                    if (currentTer != null)
                    {
                        listResult =
                            _client.GetList<RNK>(
                                q =>
                                q.Where(l => l.TerCode == currentTer.ter1 && l.act == 1)).OrderBy(d=>d.rn_name)
                            .ToList();

                    }
                }
                else
                {
                    listResult =
                        _client.GetList<RNK>(
                            q =>
                            q.Where(l => l.act == 1)).OrderBy(d => d.rn_name)
                        .ToList();
                }
            }

            return listResult;
        }

        /// <summary>
        /// Получить все объекты типа РНК по территории и году
        /// </summary>
        /// <param name="ter1"></param>
        /// <param name="oyear"></param>
        /// <returns></returns>
        public static IList<RNK> GeRnkListByTer1Year(object ter1, object oyear)
        {
            // Same as GeRnkListByTerYear, but the territory is given as a ter1 value, which must
            // be null or a string. A blank code means no territory filter, and the Ter lookup only
            // confirms that the code exists for that year.
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            List<RNK> listResult = new List<RNK>();
            string terCode;
            short? year;
            if (ter1 != null)
            {
                terCode = (string)ter1;
            }
            else
            {
                terCode = string.Empty;
            }
            if (oyear != null)
            {
                year = Convert.ToInt16(oyear);

                if (!string.IsNullOrWhiteSpace(terCode))
                {
                    var currentTer =
                        _client.GetList<Ter>(
                            t => t.Where(x => x.ter1 == terCode && x.Year == year))
                        .FirstOrDefault();

                    if (currentTer != null)
                    {
                        listResult =
                            _client.GetList<RNK>(
                                q =>
                                q.Where(l => l.TerCode == currentTer.ter1 && l.act == 1)).OrderBy(d => d.rn_name)
                            .ToList();

                    }
                }
                else
                {
                    listResult =
                        _client.GetList<RNK>(
                            q =>
                            q.Where(l => l.act == 1)).OrderBy(d => d.rn_name)
                        .ToList();
                }
            }

            return listResult;
        }


        /// <summary>
        /// Получить все объекты типа Fires для отчета STAT_PRI_7_8_DAY
        /// </summary>
        /// <param name="oyear"></param>
        /// <param name="leshoz"></param>
        /// <param name="prinad"></param>
        /// <returns></returns>
        public static IList<Fires> GeLiquidFireListByYearLeshozPrinad(object oyear, object leshoz, object prinad)
        {
            // The prinad filter applies only to a boxed decimal, so an int argument is ignored.
            // The year is compared with nYear directly rather than passed to SelectFiresForYear.
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            Expression<Func<Fires, bool>> leshozWhere = x => true;
            Expression<Func<Fires, bool>> yearWhere = x => true;
            Expression<Func<Fires, bool>> prinadWhere = x => true;
            if (leshoz is Guid)
            {
                Guid leshozId = (Guid)leshoz;
                leshozWhere = x => x.LeshozId == leshozId;
            }
            else if (leshoz is string)
            {
                string leshozCode = leshoz.ToString();
                leshozWhere = x => x.Leshoz.cod_leshoz == leshozCode;
            }

            if (prinad is decimal)
            {
                decimal prinadCode = Convert.ToDecimal(prinad);
                prinadWhere = x => x.pri_kpri == prinadCode;
            }

            if (oyear is int || oyear is short || oyear is decimal)
            {
                var year = Convert.ToInt16(oyear);
                yearWhere = x => x.nYear == year;
            }

            // QueryExpressions.LastDinamic is applied to each fire inside the filter, and only
            // fires whose result has kod 7 are returned.
            IEnumerable<Fires> firelist = _client.PreQuery<Fires>().GetListExt<Fires>(q => q
                .Where(leshozWhere)
                .Where(prinadWhere)
                .Where(yearWhere)
                .Where(f => QueryExpressions.LastDinamic(f).kod == 7M), -1);


            return firelist.ToList();
        }
        /// <summary>
        /// Получить код ОЗОЛРАНС
        /// </summary>
        /// <returns></returns>
        public static string GetOkrugCode()
        {
            // Returns an empty string when no association is available; otherwise it returns
            // OkrugCode as stored, which may itself be null or empty.
            string retString = string.Empty;
            var ass = RC.Get<IPriravoAssociation>();
            if (ass != null)
                retString = ass.OkrugCode;
            return retString;
        }

        public static List<KeyValuePair<string, string>> GetMarkaAndNumVsList()
        {
            var _client = RC.GetContext<YasenOldEntities>();

            // Each VS record is reduced to its mark name, trimmed cNum and mark code, with empty
            // or zero values when Marka or cNum is missing. Distinct then merges records that
            // share all three, and the result is sorted by mark, then by number.
            var list = _client.PreQuery<VS>()
                .GetListExt<VS>(q => q.Include(nameof(VS.Marka)), -1).Select(x => new {
                    marka = x.Marka != null ? x.Marka.Marka1 : string.Empty
                , cNum = x.cNum != null ? x.cNum.Trim() : string.Empty
                , markaCode = x.Marka != null ? x.Marka.MarkaCode : 0m
                }).Distinct().OrderBy(x => x.marka).ThenBy(x=>x.cNum).ToList();
            List<KeyValuePair<string, string>> _markaVsList = new List<KeyValuePair<string, string>>();

            _markaVsList.Add(new KeyValuePair<string, string>("(Все)", "(Все)"));

            // The key joins mark code and number with a comma, and the label joins them with a
            // comma and space; for example, markaCode 12 and cNum "345" give key "12,345". The
            // "(Все)" entry added above uses the same text for key and label.
            _markaVsList.AddRange(list.Select(vs => new KeyValuePair<string, string>(vs.markaCode + "," + vs.cNum, vs.marka + ", " + vs.cNum)));

            return _markaVsList;
        }


        public static List<Tuple<string, string, int>> GetLsWithActivityList()
        {
            var _client = RC.GetContext<YasenOldEntities>();

            // Each LS record gets its trimmed name with an activity suffix and a flag of 1 when
            // lAct is true, or 0 when it is false or null. Active entries come first, then entries
            // are sorted by name.
            var list = _client.PreQuery<LS>()
                .GetListExt<LS>(q => q, -1).Select(x=>new {
                id = x.id,
                NameWAct = x.cName.Trim() + (x.lAct == true ? " (акт.)" : " (неакт.)")
                , cName = x.cName
                , act = (x.lAct==null || x.lAct==false ? 0 : 1)
                }).OrderByDescending(x=>x.act).ThenBy(x=>x.cName).ToList();

            List<Tuple<string, string, int>> _lsList = new List<Tuple<string, string, int>>();

            // The "(Все)" entry carries a null id and flag 1, so it can be told apart from real
            // entries by its id.
            _lsList.Add(new Tuple<string, string, int>(null, "(Все)", 1));

            _lsList.AddRange(list.Select(ls => new Tuple<string, string, int>(ls.id, ls.NameWAct, ls.act)));

            return _lsList;
        }


        /// <summary>
        /// Получить список типов работ
        /// </summary>
        /// <returns></returns>
        public static List<Vrem> GetWorkTypeList()
        {
            var _client = RC.GetContext<YasenOldEntities>();
            // Ordering uses the numeric value of Id_vrem obtained through Convert.ToInt32, so the
            // list follows number order.
            List<Vrem> _workTypeList = _client.GetList<Vrem>(q => q)
                                    .OrderBy(x => Convert.ToInt32(x.Id_vrem))
                                    .ToList();

            return _workTypeList;
        }


        /// <summary>
        /// Список активных состояний
        /// </summary>
        /// <returns></returns>
        public static List<Pstate> GetActiveStateFires()
        {
            var _client = RC.GetContext<YasenOldEntities>();
            // States with a nonzero act are kept and sorted by short_name.
            var f = _client.GetList<Pstate>(gl => gl.Where(w => w.act != 0)).OrderBy(ob => ob.short_name).ToList();

            return f;
        }


        public static List<Dogovor> GetDogovors(object oyear)
        {
            // Active contracts (lAct true) dated in the given year become new Dogovor objects that
            // carry only id and a display text in cNum. The text is "№", the number, " от ", the
            // date as dd.MM.yyyy and, when the With chain reaches a Podr name, that name in square
            // brackets; otherwise the Return fallback adds an empty string.
            List<Dogovor> result = new List<Dogovor>();
            IClientContext _client = RC.GetContext<YasenOldEntities>();
            short? year = Convert.ToInt16(oyear);
            result.AddRange(_client.GetList<Dogovor>(q => q.Include("Podr").Where(w => w.lAct == true && w.dDate.Year == year)).OrderBy(ob => ob.dDate).Select(s => { 
                Dogovor d = new Dogovor();
                d.id = s.id;
                d.cNum = @"№" + s.cNum + @" от " + s.dDate.ToString(@"dd.MM.yyyy") + (s.With(w => w.Podr).With(r => r.cName).Return(r => string.Format(@" [{0}]", r), ""));
                return d;
            }));

            // The "(Все)" entry is inserted at index 0 after the contracts are sorted by dDate, so
            // it always comes first.
            result.Insert(0, new Dogovor() { id = "(Все)", cNum = "(Все)" });

            return result;
        }

        /// <summary>
        /// Активные зоны
        /// </summary>
        /// <returns></returns>
        public static IList<Zona> GetActiveZons()
        {
            // Zones with act equal to 1 are returned sorted by zon_sokr.
            var ctx = RC.GetContext<YasenOldEntities>();
            var zl = ctx.GetList<Zona>(q => q.Where(w => w.act == 1)).OrderBy(o => o.zon_sokr).ToList();
            return zl;
        }

    }
}
