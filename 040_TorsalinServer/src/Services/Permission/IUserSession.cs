/*
 * Store of registered users. RegisterUser returns a Guid that TryGetUser, TryGetUser2 and
 * UnregisterUser take. Records can also be found by user id, token or operation context.
 * ClearExpiredUsers takes an inactivity interval and returns records.
 */
using System;
using System.Collections.Generic;
using Torsalin.Interfaces.Environment;
using Torsalin.Common.Environment;
using Torsalin.Common;
using System.ServiceModel;

namespace Torsalin.Server.Services.Permission {
    public interface IUserSession {
        Guid RegisterUser(IUser user, UserInfo userInfo = null);
        IUser TryGetUser(Guid guid);
        IUser TryGetUser(OperationContext context);
        void UnregisterUser(Guid guid);
        void Clear();
        UserSessionRecord TryGetUser2(Guid guid);
        UserSessionRecord TryGetUserByUserId(Guid userId);
        UserSessionRecord TryGetUserByToken(string token);
        IList<UserSessionRecord> ClearExpiredUsers(TimeSpan userActivityTimeoutInterval);
        void UpdateUserLastActivityTime(Guid userId, DateTime lastActivityTime);
    }

}
