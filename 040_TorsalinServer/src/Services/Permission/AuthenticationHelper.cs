#region Using directives

using System;
using System.Collections.Generic;
using System.ServiceModel;
using Torsalin.Common.SerializationHelper;
using Torsalin.Common.Logging;
using System.Reflection;
using System.ServiceModel.Channels;

#endregion

namespace Torsalin.Server.Services.Permission
{
	public static class AuthenticationHelper
	{
		private static Type nowLoadingType = null;
		public static Type NowLoadingType
		{
			get { return nowLoadingType; }
			set { nowLoadingType = value; }
		}

		static AuthenticationHelper()
		{
			SerializationHelper.SerializationHelper.GetKnownTypes -= RegisterKnownTypes;
			SerializationHelper.SerializationHelper.GetKnownTypes += RegisterKnownTypes;
		}

		public static IEnumerable<Type> RegisterKnownTypes(ICustomAttributeProvider provider)
		{
			// checking type
			if (nowLoadingType == null)
				return null;

			return null;
		}
	}
}
