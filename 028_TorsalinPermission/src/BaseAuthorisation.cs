/*
 * Implements the authorisation and authorised-read interfaces with a fully permissive outcome.
 * Every create, read, update, delete and generic action check returns true. Every out context or
 * pattern is set to null, read preparation yields a null query, and NewObject does nothing. The
 * private lookup helpers return null, and the cache-refresh methods leave their caches untouched.
 * The constructor stores the data source and a logger, and no call order is required between
 * members.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;

using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Interfaces.Environment;
using Torsalin.Server;
using Torsalin.Server.Services.Permission;

using Data.Common.Model;
using System.Runtime.CompilerServices;


namespace Torsalin.Permission
{
    public class BaseAuthorisation : IAuthorisation, IAuthorizedRead, IDisposable
    {
        /// <summary>
        /// Each cache is declared as a trio: the list, a dedicated lock object and the time of its
        /// last refresh, which starts at DateTime.MinValue, the earliest representable time.
        /// </summary>
        private List<AccessListType> accessListTypeHash;
        private readonly object accessListTypeHashLock = new object();
        private DateTime lastUpdateAccessListTypeHash = DateTime.MinValue;

        private List<UserGroup> userGroupHash;
        private readonly object userGroupHashLock = new object();
        private DateTime lastUpdateUserGroupHash = DateTime.MinValue;

        private List<AccessList> accessListHash;
        private readonly object accessListHashLock = new object();
        private DateTime lastUpdateAccessListHash = DateTime.MinValue;

        /// <summary>
        /// Each instance starts from the constant 60. Because the field is public, callers can
        /// change it per instance without affecting cashUpdateTimeoutDef.
        /// </summary>
        public long cashUpdateTimeout = cashUpdateTimeoutDef;
        public const long cashUpdateTimeoutDef = 60;

        private string dataSource;

        private Logger log;

        

        /// <summary>
        /// Stores the data source string exactly as given, null included. GetType returns the
        /// runtime type, so a subclass logs under its own type name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseAuthorisation(string dataSource)
        {
            this.dataSource = dataSource;

            log = LogManager.GetLogger(this.GetType());
        }



        #region IDisposable

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }

        /// <summary>
        /// Starts false, and neither Dispose method changes it.
        /// </summary>
        private bool disposed = false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dispose(bool disposing)
        {
        }

        #endregion IDisposable


        /// <summary>
        /// The getter returns 0 regardless of cashUpdateTimeout and the setter discards its value,
        /// so assigning 120 and then reading still gives 0.
        /// </summary>
        public long CashUpdateTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {

                return 0L;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }


        /// <summary>
        /// 
        /// Проверка, разрешено ли пользователю создавать объекты переданного типа.
        /// 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanCreate(object obj, string objType, IUser user, string contextDataSource, out AccesssContext accesssContext)
        {
            // The out parameter must be assigned on every path. Null here means the caller
            // receives no access context alongside the true result.
            accesssContext = null;

            return true;
        }

        /// <summary>
        /// 
        /// Проверка, разрешено ли пользователю читать указанный объект.
        /// 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanRead(object obj, string objType, IUser user, string contextDataSource, out AccesssContext accesssContext)
        {
            accesssContext = null;

            return true;
        }


        /// <summary>
        /// Returns true for any object, type, user and data source, including null arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanUpdate(object obj, string objType, IUser user, string contextDataSource)
        {                        
            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanDelete(object obj, string objType, IUser user, string contextDataSource)
        {
            return true;
        }




		[MethodImpl(MethodImplOptions.NoInlining)]
        public void NewObject(object obj, IUser user, string contextDataSource, AccesssContext accesssContext2)
        {
		}




        /// <summary>
        /// The base expression, object context and user are not consulted. Callers always receive a
        /// null modifyedExpression rather than a filtered query.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrepareRead(ObjectContext objectContext, object objectSetPropertyValue, IUser user, AccesssContext pattern, Expression baseExpression, out IQueryable modifyedExpression)
        {

            modifyedExpression = null;
        }
            
        



        #region private


        /// <summary>
        /// Grants every AccessActionType and hands back no matching AccessListType pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanDo(object obj, string objType, IUser user, AccessActionType actionType, string contextDataSource, out AccessListType pattern)
        {

            

            pattern = null;

            return true;
        }

        /// <summary>
        /// Returns null for every object type and user.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool? BaseCheck(string objectType, IUser user)
        {            
			return null;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private AccessListType GetObjectAccessListType(string objectType, IUser user, AccessActionType actionType)
        {

            return null; 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<AccessListType> GetAccessListTypesWithPattern(String objectType)
        {
           
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<AccessListType> GetAllObjectAccessListTypes(string objectType, IUser user)
        {
         
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty list, so a caller iterating the result would need a
        /// null check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<AccessList> GetAllObjectAccessLists(string objectType, string objectId, Guid? objectGuid)
        {
          
            return null;
        }

        /// <summary>
        /// Returns without reading or rebuilding accessListHash, and without updating its
        /// timestamp.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckAccessListHash()
        {
          
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckAccessListTypeHash()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckUserGroupHash()
        {
           
        }

        /// <summary>
        /// Treats any object type string, null or empty included, as an ACL system type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsACLSystemType(string objectType)
        {           
            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private Expression ModifyReadExpression(object objectSetPropertyValue, IUser user, Expression baseExpression, Expression joinExpression)
        {

            return null;
		}

        /// <summary>
        /// Returns null for every object and data source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetObjectId(Object obj, string contextDataSource)
        {
           
			return null;
		}




        /// <summary>
        /// Always yields null.
        /// </summary>
        private string EfFactoryName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {

                return null;
            }
        }

        #endregion






    }
}
