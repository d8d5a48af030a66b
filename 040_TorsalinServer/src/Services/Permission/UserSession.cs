/*
 * Keeps an in-memory map from session Guid to a record holding the user, optional user info, a
 * token and a last activity time, all guarded by one ReaderWriterLockSlim. Lookups take a read
 * lock. Methods that search and then change the map hold an upgradeable read lock while searching
 * and enter the write lock only to modify, so no other writer or upgrader gets in between.
 * RegisterUser keeps at most one session per user id, and ClearExpiredUsers drops records idle
 * longer than a timeout and returns them to the caller.
 */
namespace Torsalin.Server.Services.Permission
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ServiceModel;
	using System.Threading;

	using Torsalin.Common.Environment;
	using Torsalin.Interfaces.Environment;

	public class UserSession : IUserSession
	{
		#region Fields

		private ReaderWriterLockSlim userSessionsLocker = new ReaderWriterLockSlim();

		private readonly Dictionary<Guid, UserSessionRecord> userSessions = new Dictionary<Guid, UserSessionRecord>();

		#endregion Fields

		#region Constructors

		public UserSession()
		{
		}

		#endregion Constructors

		#region Methods

		public Guid RegisterUser(IUser user, UserInfo userInfo = null)
		{
			this.userSessionsLocker.EnterUpgradeableReadLock();

			try
			{
				var record = this.userSessions.FirstOrDefault(x => x.Value.User.Id == user.Id);

				this.userSessionsLocker.EnterWriteLock();

				try
				{
					// FirstOrDefault yields the default pair (Guid.Empty, null) when no record has
					// this user id, so inequality means an earlier session exists; it is removed
					// and its Guid stops resolving.
					if (!record.Equals(default(KeyValuePair<Guid, UserSessionRecord>)))
					{
						this.userSessions.Remove(record.Key);
					}

					var session = Guid.NewGuid();

					this.userSessions.Add(
						session,
						new UserSessionRecord(user, userInfo));

					return session;
				}
				finally
				{
					this.userSessionsLocker.ExitWriteLock();
				}
			}
			finally
			{
				this.userSessionsLocker.ExitUpgradeableReadLock();
			}
		}

		public IUser TryGetUser(Guid guid)
		{
			this.userSessionsLocker.EnterReadLock();
			try
			{
				UserSessionRecord value;
				return this.userSessions.TryGetValue(guid, out value) ? value.User : null;
			}
			finally
			{
				this.userSessionsLocker.ExitReadLock();
			}
		}

		public UserSessionRecord TryGetUser2(Guid guid)
		{
			this.userSessionsLocker.EnterReadLock();
			try
			{
				UserSessionRecord value;
				return this.userSessions.TryGetValue(guid, out value) ? value : null;
			}
			finally
			{
				this.userSessionsLocker.ExitReadLock();
			}
		}

		public UserSessionRecord TryGetUserByUserId(Guid userId)
		{
			this.userSessionsLocker.EnterReadLock();
			try
			{
				var record = this.userSessions.Select(x => x.Value).FirstOrDefault(x => x.User.Id == userId);

				// Comparing with the default value is comparing with null, so the first matching
				// record or null is returned.
				return record != default(UserSessionRecord) ? record : null;
			}
			finally
			{
				this.userSessionsLocker.ExitReadLock();
			}
		}

		public UserSessionRecord TryGetUserByToken(string token)
		{
			this.userSessionsLocker.EnterReadLock();
			try
			{
				var record = this.userSessions.Select(x => x.Value).FirstOrDefault(x => x.Token == token);

				return record != default(UserSessionRecord) ? record : null;
			}
			finally
			{
				this.userSessionsLocker.ExitReadLock();
			}
		}

		public IList<UserSessionRecord> ClearExpiredUsers(TimeSpan userActivityTimeoutInterval)
		{
			this.userSessionsLocker.EnterUpgradeableReadLock();

			try
			{
				// One timestamp serves both passes, so the records returned are the ones whose
				// keys are removed. For example, with a 30-minute timeout, a record last active at
				// 10:00 is expired at 10:31 (31 > 30) but not at exactly 10:30.
				var nowDate = DateTime.Now;
				var expiredUsers =
					this.userSessions.Where(x => nowDate - x.Value.LastActivityTime > userActivityTimeoutInterval)
					.Select(x => x.Value)
					.ToList();

				if (expiredUsers.Any())
				{
					this.userSessionsLocker.EnterWriteLock();
					try
					{
						// Keys are copied with ToList before removal because a Dictionary cannot
						// be changed while it is being enumerated.
						this
							.userSessions
							.Where(x => nowDate - x.Value.LastActivityTime > userActivityTimeoutInterval)
							.Select(x => x.Key)
							.ToList()
							.ForEach(item => this.userSessions.Remove(item));
					}
					finally
					{
						this.userSessionsLocker.ExitWriteLock();
					}
				}

				return expiredUsers;
			}
			finally
			{
				this.userSessionsLocker.ExitUpgradeableReadLock();
			}
		}

		public void UpdateUserLastActivityTime(Guid userId, DateTime lastActivityTime)
		{
			this.userSessionsLocker.EnterUpgradeableReadLock();

			try
			{
				var record = this.userSessions.FirstOrDefault(x => x.Value.User.Id == userId);

				this.userSessionsLocker.EnterWriteLock();

				try
				{
					// With no match the default pair has a null Value, so an unknown user id
					// changes nothing.
					if (record.Value != null)
					{
						record.Value.LastActivityTime = lastActivityTime;
					}
				}
				finally
				{
					this.userSessionsLocker.ExitWriteLock();
				}
			}
			finally
			{
				this.userSessionsLocker.ExitUpgradeableReadLock();
			}
		}

		public void UnregisterUser(Guid guid)
		{
			this.userSessionsLocker.EnterWriteLock();
			try
			{
				this.userSessions.Remove(guid);
			}
			finally
			{
				this.userSessionsLocker.ExitWriteLock();
			}
		}

		public void Clear()
		{
			this.userSessionsLocker.EnterWriteLock();
			try
			{
				this.userSessions.Clear();
			}
			finally
			{
				this.userSessionsLocker.ExitWriteLock();
			}
		}

		/// <summary>
		/// Reads the session guid from the incoming WCF message header the management client sends
		/// ("Guid", "ns"); GetHeader throws if the header is missing.
		/// </summary>
		public IUser TryGetUser(OperationContext context)
		{
			// Without a context no header can be read, so null is returned instead.
			if (context == null)
			{
				return null;
			}

			var session = context.IncomingMessageHeaders.GetHeader<Guid>("Guid", "ns");

			return this.TryGetUser(session);
		}

		#endregion Methods
	}
}
