/*
 * Keeps a registry of IAuthorisation objects keyed by data source name, and answers the
 * IAuthorisation checks itself. Add, remove and the list snapshot all take one lock, and keys are
 * lower-cased on the way in, so lookups ignore case. The check methods here grant every operation
 * without looking at the object, user or data source. PrepareRead hands the query back unfiltered.
 */
#region Using directives

using System;
using System.Collections.Generic;
using Torsalin.Common.Data;
using Torsalin.Common.Querying;
using IUser = Torsalin.Interfaces.Environment.IUser;
using System.Data.Objects;
using System.Linq.Expressions;
using System.Linq;
using ExpressionBuilder;
using ExpressionBuilder.Common;

#endregion

namespace Torsalin.Server.Services.Permission
{
    public class AuthorisationManager : IAuthorisationManager, IAuthorisation, IAuthorizedRead
    {
        /// <summary>
        /// Keys are data source names in lower case. Every mutation and the AuthorisationsList
        /// snapshot run under authorisationsLock.
        /// </summary>
        Dictionary<string, IAuthorisation> authorisations;
        object authorisationsLock = new object();

        #region ctor

        public AuthorisationManager()
        {
            authorisations = new Dictionary<string, IAuthorisation>();
        }

        #endregion

        #region create, read, update, delete

        public void AddIAuthorisation(string dataSource, IAuthorisation authorisation)
        {
            lock (authorisationsLock)
            {

                // Lower-casing makes "Orders" and "orders" the same key, so the second of them
                // throws here. A null dataSource fails at ToLower with NullReferenceException.
                if (authorisations.ContainsKey(dataSource.ToLower()))
                    throw new Exception("Элемент с идентификатором {0} уже существует в кэше управляющих доступом.".HLPformat(dataSource));


                authorisations.Add(dataSource.ToLower(), authorisation);
            }
        }

        public void RemoveIAuthorisation(string dataSource)
        {
            lock (authorisationsLock)
            {
                // Removing a name that was never added throws instead of being ignored.
                if (!authorisations.ContainsKey(dataSource.ToLower()))
                    throw new Exception("Элемент с идентификатором {0} отсутствует в кэше управляющих доступом.".HLPformat(dataSource));

                authorisations.Remove(dataSource.ToLower());
            }

        }


        #endregion

        #region public properties

        /// <summary>
        /// Returns the live dictionary itself, not a copy, and takes no lock.
        /// </summary>
        public Dictionary<string, IAuthorisation> Authorisations
        {
            get
            {
                return authorisations;
            }
        }

        public List<IAuthorisation> AuthorisationsList
        {
            get
            {
                // Copies the values under the lock, so callers can enumerate the result while
                // other threads add or remove entries.
                List<IAuthorisation> tempList = new List<IAuthorisation>();
                lock (authorisationsLock)
                {
                    foreach (IAuthorisation item in authorisations.Values)
                        tempList.Add(item);
                }
                return tempList;
            }
        }

        #endregion

        #region public methods


        /// <summary>
        /// Always grants the operation and sets accesssContext to null, so callers receive no
        /// access context.
        /// </summary>
        public bool CanCreate(object obj, string objType, IUser user, string contextDataSource, out AccesssContext accesssContext)
        {
            accesssContext = null;
            return true;
        }

        public bool CanRead(object obj, string objType, IUser user, string contextDataSource, out AccesssContext accesssContext)
        {
            accesssContext = null;
            return true;
        }

        public bool CanUpdate(object obj, string objType, IUser user, string contextDataSource)
        {
            return true;
        }

        public bool CanDelete(object obj, string objType, IUser user, string contextDataSource)
        {
            return true;
        }


        public void NewObject(object obj, IUser user, string contextDataSource, AccesssContext accesssContext)
        {
        }

        public void PrepareRead(
			ObjectContext objectContext,
			object objectSetPropertyValue,
			IUser user,
			AccesssContext pattern,
			Expression baseExpression,
			out IQueryable modifyedExpression)
        {
            // No filter is applied; the base expression is returned as the query. The cast needs
            // baseExpression's runtime type to implement IQueryable, or it throws
            // InvalidCastException.
            modifyedExpression = (IQueryable)baseExpression;

        }

        #endregion

        private bool UserIsGod(IUser user)
        {
            return true;
        }

    }

}
