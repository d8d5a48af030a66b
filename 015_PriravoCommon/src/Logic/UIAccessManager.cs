using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Priravo.Common.Logic;
using System.Runtime.CompilerServices;

namespace Priravo.Common.Logic
{
	public partial class UIAccessManager
	{
	    /// <summary>
	    /// Keys are entity type names in lower case, so lookups must lower the name first to match.
	    /// </summary>
	    private Dictionary<string, List<AccessList>> accessListDictionary = new Dictionary<string, List<AccessList>>();

	    [MethodImpl(MethodImplOptions.NoInlining)]
	    public bool IsHasRight(string entityTypeName, AccessActionType accessActionType)
	    {
	        // A null list ends as an empty list, so the check returns false.
	        List<AccessList> list = null;
	        string key = "";
	        // A null type name is looked up under the empty key rather than failing in ToLower.
	        if (entityTypeName == null)
	            key = string.Empty;
	        else
	            key = entityTypeName.ToLower();
	        // The entries of a type are read from the server on its first check and kept.
	        if (!accessListDictionary.ContainsKey(key))
	            accessListDictionary[key] = Priravo.Common.Helpers.UIAccessHelper.GetAccessListTypes(entityTypeName);
	        list = accessListDictionary[key];

	        list = list ?? new List<AccessList>();
	        // The right is granted if any entry for the type allows the action.
	        return list.Any(x => IsActionAllowed(x, accessActionType));

	    }

	    /// <summary>
	    /// Запись списка доступа разрешает действие, если её код действия совпадает с запрошенным.
	    /// </summary>
	    private static bool IsActionAllowed(AccessList accessList, AccessActionType accessActionType)
	    {
	        return accessList.AccessActionId == (int)accessActionType;
	    }
	}
}
