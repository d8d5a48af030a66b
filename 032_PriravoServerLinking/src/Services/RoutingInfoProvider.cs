/*
 * Answers routing questions for abonent numbers using the linking database. Numbers are turned
 * into five-digit strings, e.g. 42 into 00042, and matched by IsMaskOk against the source and
 * destination masks of AbonentRouting rules. Matches are ordered by nOrder, so callers that take
 * the first result get the rule with the lowest order. GetShortestRouting and
 * GetAbonentRetranslator build on GetAbonentRouting to choose a source variant or a relay abonent,
 * and each query opens and disposes its own context.
 */
using Priravo.Server.Linking.Interfaces;
using Data.Linking.Model.Old;
using Torsalin.Server.Services.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Interfaces.Logging;
using Torsalin;
using Torsalin.Periphery.Com;
using Torsalin.ReferenceCollector;

namespace Priravo.Server.Linking.Services
{
    public class RoutingInfoProvider : IRoutingInfoProvider
    {
        string linkingContextName;
        public RoutingInfoProvider(string linkingDCName)
        {
            linkingContextName = linkingDCName;
        }

        private LinkingEntities CreateContext()
        {
            LinkingEntities context = RC.Get<IContextDataService>(linkingContextName).EfContextFactory.GetContext<LinkingEntities>();
            return context;
        }

        public IList<AbonentChannel> GetAbonentChannels(int AbonentNumber)
        {
            using (var context = CreateContext())
            {
                {
                    // The number is formatted to five digits to match cVip; the list is
                    // materialized before the context is disposed.
                    string vip = AbonentNumber.ToString("00000");
                    var ss = (from a in context.Abonent
                              join ac in context.AbonentChannel
                              on a.id equals ac.idAbonent
                              where a.cVip == vip
                              select ac).ToList<AbonentChannel>();

                    return ss;
                }
            }
        }

        public IList<AbonentRouting> GetAbonentRouting(int Source, int? Dest)
        {
            using (var context = CreateContext())
            {
                string source = Source.ToString().PadLeft(5, '0');
                if (Dest.HasValue)
                {
                    string dest = Dest.ToString().PadLeft(5, '0');
                    // All rules are loaded first because IsMaskOk is plain C# and must run in
                    // memory; both the source mask cMyMaskVip and the destination mask cMaskVip
                    // must accept.
                    return context.AbonentRouting.ToList().Where(x => IsMaskOk(source, x.cMyMaskVip) &&
                                                                      IsMaskOk(dest, x.cMaskVip)).OrderBy(x => x.nOrder).ToList();
                }
                else 
                {
                    // With no destination, only the source mask is checked.
                    return context.AbonentRouting.ToList().Where(x => IsMaskOk(source, x.cMyMaskVip)).OrderBy(x => x.nOrder).ToList();
                }
            }
        }

        public int GetShortestRouting(int[] variants, int dest)
        {
            // vL keeps the variants in the destination's thousand group, e.g. 12345 and 12001 for
            // dest 12999; it is evaluated lazily when Count runs.
            IEnumerable<int> vL = from x in variants
                                  where x / 1000 == dest / 1000
                                  select x;

            // Значит нужно искать прямой маршрут
            foreach (int source in variants.Where(x=>x%1000 != 0))
            {
                // Variants that are multiples of 1000 are skipped; the first remaining variant
                // whose best rule needs no retranslator and whose source mask is not the
                // all-wildcard ????? is returned.
                AbonentRouting r = GetAbonentRouting(source, dest).FirstOrDefault();
                if (r != null && string.IsNullOrEmpty(r.cRetranslateVip)&&r.cMyMaskVip!="?????") return source;
            }

            // Fallbacks: the first variant in the same group, else the first variant, or 0 for an
            // empty array.
            if (vL.Count() > 0) return vL.FirstOrDefault();
            else return variants.FirstOrDefault();
        }


        public int GetAbonentRetranslator(int source, int dest)
        {
            AbonentRouting r = GetAbonentRouting(source, dest).FirstOrDefault();
            // No matching rule, or an empty relay field, means a direct route, so dest itself is
            // returned; otherwise cRetranslateVip must parse as an integer.
            if (r == null || string.IsNullOrEmpty(r.cRetranslateVip)) return dest;
            return int.Parse(r.cRetranslateVip);
        }


        /// <summary>
        /// Terms are separated by spaces. Every plain term must accept cText, and a matching ban
        /// term starting with ! sets bFind and rejects; e.g. "0???? !00042" accepts 00041 but
        /// rejects 00042. cMaskText must not be null, and an empty mask accepts any non-empty
        /// cText.
        /// </summary>
        bool IsMaskOk(string cText, string cMaskText)
        {
            string[] ArrBody = cMaskText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            bool bFind = false;      // флаг - есть запрет
            bool bRet = true;        // возвращаемый результат

            if (string.IsNullOrEmpty(cText)) return false;

            foreach (string cMaskTextOne in ArrBody)
            {
                try
                {
                    string MaskBody = cMaskTextOne;  // маска абонента
                    bool bBan = false;               // запрет этого терма
                    // Проверка на ! - запрет
                    if (MaskBody[0] == '!')
                    {
                        MaskBody = MaskBody.Substring(1);
                        bBan = true;
                    }

                    // The range is parsed without the leading "!".
                    if (cMaskTextOne.Contains("-"))
                    {
                        // A range needs exactly two bounds, and other splits are ignored. A value
                        // inside the range, e.g. 00042 in 00001-00100, clears bFind and so
                        // overrides any earlier matching ban. The bounds and cText must parse as
                        // integers, or the exception propagates.
                        string[] ArrInterval = MaskBody.Split('-');
                        if (ArrInterval.Length == 2)
                        {
                            int cTextInt = int.Parse(cText);
                            int ArrInterval_0 = int.Parse(ArrInterval[0]);
                            int ArrInterval_1 = int.Parse(ArrInterval[1]);
                            if ((cTextInt >= ArrInterval_0) && (cTextInt <= ArrInterval_1))
                            {
                                bFind = false;
                            }
                            else if (bBan)
                            {
                                bBan = false;
                            }
                            else
                            {
                                bRet = false;
                            }
                        }
                    }
                    else
                    {
                        // Значит это маска
                        for (int i = 0; i < cText.Length && i < MaskBody.Length; i++)
                        {
                            // Characters are compared up to the shorter length, and ? matches
                            // anything; a mismatch fails a plain term or disarms a ban term. After
                            // the loop, a length difference fails the whole check, even for ban
                            // terms.
                            if ((cText[i] != MaskBody[i]) && (MaskBody[i] != '?'))
                            {
                                if (cMaskTextOne[0] != '!') // не запрет
                                {
                                    bRet = false;
                                }
                                else
                                {
                                    bBan = false;
                                }
                            }
                        }

                        // МАСКА длиннее ВИЗИРУЕМ
                        if (cText.Length != MaskBody.Trim().Length) bRet = false;
                    }

                    // A ban term that is still armed after its checks has matched cText.
                    if (bBan) bFind = true;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            return (bRet && !bFind);
        }
    }
}
