/*
 * Pairs a session's user object with its connection info and a last-activity time. That time is
 * set at construction and changes only through its setter. Token reads through to the current
 * user, so assigning a new User also changes the token.
 */
#region Using directives

using System;
using System.ServiceModel;
using Torsalin.Interfaces.Environment;
using Torsalin.Common.Environment;

#endregion

namespace Torsalin.Server.Services.Permission
{

	public class UserSessionRecord
	{
		#region private Fields

		/// <summary>
		/// Текущий объект пользователя
		/// </summary>
		private IUser user;

		/// <summary>
		/// Информация о подключении
		/// </summary>
		private UserInfo userInfo;

		/// <summary>
		/// Последняя активность сессии(кэширован)
		/// </summary>
		private DateTime lastActivityTime;
		#endregion

		public UserSessionRecord(IUser user, UserInfo userInfo)
		{
			this.user = user;
			this.userInfo = userInfo;
			// DateTime.Now is local time, so anything comparing against LastActivityTime must use
			// local time too.
			this.lastActivityTime = DateTime.Now;
		}

		public IUser User
		{
			get { return user; }
			set { user = value; }
		}

		public UserInfo UserInfo
		{
			get { return userInfo; }
			set { userInfo = value; }
		}

		public DateTime LastActivityTime
		{
			get { return lastActivityTime; }
			set { lastActivityTime = value; }
		}

		/// <summary>
		/// Токен доступа пользователя сессии
		/// </summary>
		public string Token
		{
			// With no user set this returns null instead of throwing.
			get { return user == null ? null : user.Token; }
		}
	}

}
