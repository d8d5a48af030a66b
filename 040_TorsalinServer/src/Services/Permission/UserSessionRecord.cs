#region Using directives

using System;
using System.ServiceModel;
using Torsalin.Interfaces.Environment;
using Torsalin.Common.Environment;
using Torsalin.Common.Communication;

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
	}

}
