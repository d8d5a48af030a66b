using Data.Galretia.Model.Old;
using System.Collections.Generic;
using System.Linq;
using Torsalin.ReferenceCollector;

namespace Priravo.Common.Helpers
{
    public class UIAccessHelper
    {
        /// <summary>
        /// The access list entries of the object type, as the server lets the current user read
        /// them (the server's permission logic filters what a user reads).
        /// </summary>
        public static List<AccessList> GetAccessListTypes(string objectTypeName)
        {
            return RC.GetContext<YasenOldEntities>().GetList<AccessList>(q => q.Where(x => x.ObjectType == objectTypeName)).ToList();
        }
    }
}
