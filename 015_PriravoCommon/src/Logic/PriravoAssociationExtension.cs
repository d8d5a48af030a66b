/*
 * Adds branch-type checks to associations; a null association gives false, since the
 * null-conditional comparison against a branch type fails.
 */
using Priravo.Common.Interfaces;
using Priravo.Common.Model;

namespace Priravo.Common.Logic
{
    public static class PriravoAssociationExtension
    {
        public static bool IsDepartment(this IPriravoAssociation assoc) => assoc?.BranchType == PriravoBranchType.Department;
        public static bool IsForestry(this IPriravoAssociation assoc) => assoc?.BranchType == PriravoBranchType.Forestry;
    }
}
