/*
 * Holds one user's read, write and delete flags plus an application-specific access string, as
 * plain properties with no validation.
 */
#region Using directives


#endregion

namespace Torsalin.Server.Services.Permission
{
	public class UserPermission
	{
		private bool canRead;
		private bool canWrite;
		private bool canDelete;
		/// <summary>
		/// Stored as the raw encoded string; nothing here parses it.
		/// </summary>
		private string customAccess;

		public bool CanRead { get { return canRead; } set { canRead = value; } }

		public bool CanWrite { get { return canWrite; } set { canWrite = value; } }

        public bool CanDelete { get { return canDelete; } set { canDelete = value; } }

        /// <summary>
        /// Кастомные права доступа для приложений. Кодируются так: Quote#1,Quote#2,
        /// </summary>
		public string CustomAccess { get { return customAccess; } set { customAccess = value; } }
	}
}
