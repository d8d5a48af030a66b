/*
 * Works out which abonents should receive data of a given table type for the current login.
 * GetAbonentsForSendSpecificDataRecursive walks the login's abonent group and its ancestors,
 * yielding the send rules stored for that table. GetAbonentsForSendSpecificData expands those
 * rules: it resolves the $parent, $all and $childs tokens into abonent codes, drops codes negated
 * with a leading '!', and loads the matching C_Abonent records. GetAbonents wraps that result,
 * sorting it by name and replacing null with an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Querying;
using Data.Linking.Model.Old;
using Priravo.Client.Linking;

namespace Priravo.Client.Helpers
{
    public class AbonentHelper
    {
        /// <summary>
        /// Callers always get a list, never null; an empty list also covers the C_Message type and
        /// the cases where no rules resolve.
        /// </summary>
        public static IList<C_Abonent> GetAbonents(Type sendDataType)
        {
            var abonentCollection = GetAbonentsForSendSpecificData(sendDataType);

            if (abonentCollection == null)
                return new List<C_Abonent>();

            return abonentCollection.OrderBy(x => x.cName).ToList();
        }

        /// <summary>
        /// This is a lazy iterator, so no query runs until it is enumerated. It first yields
        /// cSendParent for rules bound to groupId, then the rules of each ancestor. For example,
        /// group 5 with parent 2, whose parent is null, yields the rules of 5 and then those of 2.
        /// Values can repeat across levels.
        /// </summary>
        public static IEnumerable<string> GetAbonentsForSendSpecificDataRecursive(string tableName, byte? groupId)
        {
            IClientContext context = RC.GetContext<LinkingEntities>();

            var messageTypes =
                context.GetList<MessageTypeAbonent>(
                    q =>
                        q.Include("AbonentGroup")
                            .Where(x =>
                                x.nAbonentGroup == groupId && x.MessageType.cTable == tableName));
            foreach (var messageType in messageTypes)
            {
                yield return messageType.cSendParent;
            }

            // With no group, only the rules whose nAbonentGroup is null are yielded, and there is
            // no hierarchy to climb.
            if (groupId == null)
                yield break;
            else
            {
                IClientContext context1 = RC.GetContext<LinkingEntities>();
                var @group =
                    context1.GetList<AbonentGroup>(
                        q => q.Where(x => x.id == groupId)).FirstOrDefault();

                // The loop stops at a group with no ParentId, or when the next group id matches no
                // row.
                while (@group != null && @group.ParentId != null)
                {
                    // The parent id is copied into a local so the query lambdas use this level's
                    // id, not a value reassigned later.
                    byte? grp = @group.ParentId;
                    IClientContext context2 = RC.GetContext<LinkingEntities>();
                    messageTypes =
                        context2.GetList<MessageTypeAbonent>(
                            q =>
                                q.Include("AbonentGroup")
                                    .Where(x =>
                                        x.nAbonentGroup == grp && x.MessageType.cTable == tableName));
                    foreach (var messageType in messageTypes)
                    {
                        yield return messageType.cSendParent;
                    }
                    IClientContext context3 = RC.GetContext<LinkingEntities>();
                    @group =
                        context3.GetList<AbonentGroup>(
                            q => q.Where(x => x.id == grp)).FirstOrDefault();
                }
            }

        }

        /// <summary>
        /// Returns null instead of an empty sequence in several cases: for C_Message, when every
        /// code is removed, and when there are no rules and no usable default parent.
        /// </summary>
        public static IEnumerable<C_Abonent> GetAbonentsForSendSpecificData(Type tableName,
                                                                            IList<string> forceDestinations = null)
        {
            var loginService = RC.Get<ILinkingClient>();
            string groupIdentity = loginService.AbonentGroupId;
            // byte.Parse throws if the stored group id is not a number from 0 to 255.
            byte? groupId = !string.IsNullOrEmpty(groupIdentity)
                               ? (byte?)byte.Parse(  groupIdentity)
                               : null;

            var sendAbonents =
                GetAbonentsForSendSpecificDataRecursive(tableName.Name, groupId).ToList();

            if (forceDestinations != null)
            {
                // Union also removes duplicate rules coming from different hierarchy levels.
                sendAbonents = sendAbonents.Union(forceDestinations).ToList();
            }

            if (tableName != typeof(C_Message))
            {
                if (sendAbonents.Count > 0)
                {
                    List<string> Abonents = new List<string>();

                    bool noSelfMsg = false;

                    foreach (var a in sendAbonents)
                    {
                        // Tokens are matched after ToLower, but the negation checks below use an
                        // exact-case Contains on the raw rules.
                        switch (a.ToLower())
                        {
                            // This only sets a flag. The default parent is removed after all rules
                            // are processed, whichever rule added it.
                            case "!$parent":
                                {
                                    noSelfMsg = true;
                                    break;
                                }
                            case "$parent":
                                {
                                    if (sendAbonents.Contains("!$parent"))
                                    {
                                        break;
                                    }

                                    // Abonent codes are five-digit strings, so 42 becomes "00042".
                                    // A value of 0 means there is no default parent, and nothing
                                    // is added.
                                    var parentAbonent = loginService.DefaultParentAbonentNumber.ToString("00000");
                                    if (loginService.DefaultParentAbonentNumber != 0 && !Abonents.Contains(parentAbonent))
                                        Abonents.Add(parentAbonent);
                                    break;
                                }
                            case "$all":
                                {
                                    if (sendAbonents.Contains("!$all"))
                                    {
                                        break;
                                    }

                                    string myLoginId = loginService.LoginNumber;

                                    // Adds the cVip of every abonent linked to the current server
                                    // login whose link has lState set.
                                    Abonents =
                                        Abonents.Union(
                                            RC.GetContext<YasenOldEntities>().
                                                GetList<C_Abonent>(
                                                    q => q.Where(x => x.C_ServerLoginAbonent.Any(s=>s.cServerLoginID == myLoginId && s.lState))).Select(x => x.cVip)).ToList();
                                    break;
                                }
                            case "$childs":
                                {
                                    if (sendAbonents.Contains("!$childs"))
                                    {
                                        break;
                                    }

                                    // Adds the cVip of every abonent whose idParent equals the
                                    // current abonent's id.
                                    string myId = loginService.AbonentId;
                                    var childs = RC.GetContext<YasenOldEntities>().GetList<C_Abonent>(
                                            q => q.Where(x => x.idParent == myId));
                                    Abonents =
                                        Abonents.Union(childs.Select(x => x.cVip)).ToList();
                                        break;
                                }
                            default:
                                {
                                    // A plain code is added once. An entry starting with '!' is a
                                    // negation and is handled by the removal step below.
                                    if (a.Length > 0)
                                        if (a[0] != '!')
                                        {
                                            if (!Abonents.Contains(a))
                                            {
                                                Abonents.Add(a);
                                            }
                                        }
                                    break;
                                }
                        }
                    }

                    // A rule such as "!00042" removes "00042" even when it came from $all or
                    // $childs.
                    var removes = Abonents.Where(x => sendAbonents.Contains("!" + x)).ToList();
                    Abonents = Abonents.Except(removes).ToList();

                    if (Abonents.Count > 0)
                    {
                        var defParentAbonent = loginService.DefaultParentAbonentNumber.ToString("00000");
                        // When "!$parent" is present, the default parent is removed here, even if
                        // it was listed explicitly.
                        if (loginService.DefaultParentAbonentNumber != 0 && noSelfMsg && Abonents.Contains(defParentAbonent))
                            Abonents.Remove(defParentAbonent);

                        IClientContext context1 = RC.GetContext<YasenOldEntities>();

                        // Combines the database abonents whose cVip is in the list with stub
                        // C_Abonent objects for codes that do not start with a digit. The stubs
                        // carry only cVip and have no database row. An empty code would throw at
                        // x[0], but the default branch never adds one.
                        return context1.GetList<C_Abonent>(q => q.Include("C_AbonentGroup").Where(x => Abonents.Contains(x.cVip)))
                                .Union(Abonents.Where(x => !Char.IsNumber(x[0])).Select(x => new C_Abonent() { cVip = x}))
                                .OrderBy(x => x.cName)
                                .ToList();
                    }

                    return null;
                }
                else
                {
                    // With no rules at all, the fallback is the default parent abonent. The
                    // exception is these branch types when the default parent number is 3033,
                    // which yields null.
                    if (loginService.DefaultParentAbonentNumber != 0)
                    {
                        var branchType = RC.Get<Priravo.Common.Interfaces.IPriravoAssociation>().BranchType;
                        if (branchType == Priravo.Common.Model.PriravoBranchType.TPO || branchType == Priravo.Common.Model.PriravoBranchType.Head || branchType == Priravo.Common.Model.PriravoBranchType.TPLO)
                        {
                            if (loginService.DefaultParentAbonentNumber == 3033)
                            {
                                return null;
                            }
                        }
                        string defParent = loginService.DefaultParentAbonentNumber.ToString("00000");
                        IClientContext context1 = RC.GetContext<YasenOldEntities>();

                        // This returns the query result unsorted; GetAbonents is where ordering
                        // happens.
                        return context1.GetList<C_Abonent>(q => q.Where(x => x.cVip == defParent));
                    }

                    return null;
                }
            }

            return null;
        }


    }
}
