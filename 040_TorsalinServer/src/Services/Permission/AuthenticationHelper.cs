/*
 * Adds the common User class to the known types that SerializationHelper collects, so users
 * returned by authentication operations serialize as that concrete type. The static constructor
 * does the registration, so it runs the first time any static member of this class is touched.
 */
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
			// Removing the handler before adding it leaves exactly one subscription, even if
			// RegisterKnownTypes was already attached.
			SerializationHelper.GetKnownTypes -= RegisterKnownTypes;
			SerializationHelper.GetKnownTypes += RegisterKnownTypes;
		}

		public static IEnumerable<Type> RegisterKnownTypes(ICustomAttributeProvider provider)
		{
			// the users the authentication operations return travel as their IUser implementation
			return new[] { typeof(Torsalin.Common.Environment.User) };
		}
	}
}
