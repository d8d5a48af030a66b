using Data.Galretia.Model.Old;
using System.Collections.Generic;

namespace Priravo.Common.Helpers
{
    public class UIAccessHelper
    {
        /// <summary>
        /// Always returns null whatever objectTypeName is passed; callers must handle null.
        /// </summary>
        public static List<AccessList> GetAccessListTypes(string objectTypeName)
        {
            return null;
        }
    }
}
