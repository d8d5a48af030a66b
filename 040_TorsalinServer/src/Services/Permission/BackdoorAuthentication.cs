/*
 * Implements IAuthentication with every member inert: Authenticate, AuthenticateByHash,
 * DongleAuthenticate and GetUsers return null, and DonglesPath ignores writes. Deriving from
 * MarshalByRefObject lets instances be used by reference across AppDomain boundaries. Disposal
 * only records a flag.
 */
#region Using directives

using System;
using ExpressionBuilder;
using Torsalin.Enums;
using Torsalin.Interfaces.Environment;
using System.Collections.Generic;
using Torsalin.Common.Logging;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Torsalin.Common.Querying;
using Torsalin.Common.Data;
using Torsalin.Server.Management;



#endregion

namespace Torsalin.Server.Services.Permission
{
	[Serializable()]
	public class BackdoorAuthentication : MarshalByRefObject, IAuthentication, IDisposable
	{
		private string donglesPath = "";
		private Logger log = LogManager.GetLogger(typeof(BackdoorAuthentication));
		private bool disposed;

		/// <summary>
		/// Maps strings to BDUser records; the constructor starts it empty.
		/// </summary>
		Dictionary<string, BDUser> usersHash;

		private string systemDiskDriveID = "";

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// Repeated calls, and calls with disposing false, return before doing anything.
			if (!disposing || disposed)
				return;

			disposed = true;
		}


		#endregion

		public BackdoorAuthentication()
		{
			usersHash = new Dictionary<string, BDUser>();
		}

		/// <summary>
		/// Marked as a data contract so that its login, password and description properties take
		/// part in data contract serialization.
		/// </summary>
		[DataContract()]
		private class BDUser
		{
			private string login;
			[System.Runtime.Serialization.DataMemberAttribute()] public string Login { get { return login; } set { login = value; } }
			private string password;
			[System.Runtime.Serialization.DataMemberAttribute()] public string Password { get { return password; } set { password = value; } }
			private string description;
			[System.Runtime.Serialization.DataMemberAttribute()] public string Description { get { return description; } set { description = value; } }
		}


		#region IAuthentication Members

		/// <summary>
		/// Returns null for any credentials, so callers never get a user from this class.
		/// </summary>
		public IUser Authenticate(string login, string password)
		{
			return (IUser)null;
		}

		public IUser AuthenticateByHash(string login, string password)
		{
			return (IUser)null;
		}

		public string DongleAuthenticate(byte[] data)
		{
			return null;
		}

		/// <summary>
		/// The getter always returns null and the setter discards the value.
		/// </summary>
		public string DonglesPath
		{
			get { return null; }
			set { }
		}

		public IList<IUser> GetUsers()
		{ return (IList<IUser>)null; }

		private void LoadBackdoorUsers()
		{ }


		private void SaveServicesState()
		{ }
		#endregion
	}
}
