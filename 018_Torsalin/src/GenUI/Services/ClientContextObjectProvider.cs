using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Filters;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;

namespace Torsalin.GenUI.Services
{
    /// <summary>
    /// Reads, creates and saves the objects of type T through the client context registered for
    /// that type (RC.GetContext), e.g. Fires through the context of YasenOldEntities.
    /// </summary>
    public class ClientContextObjectProvider<T> : IObjectProvider<T>, IObjectProvider where T : class
    {
        /// <summary>
        /// The context is looked up on each call, so a context registered again (another login)
        /// is the one used.
        /// </summary>
        protected IClientContext Context
        {
            get { return RC.GetContext(typeof(T)); }
        }

        /// <summary>
        /// Virtual, like New, SaveObject and the filtered GetList, so subclasses can override it;
        /// the expression-based GetList cannot be overridden. The key is the primary key of the
        /// type's object definition.
        /// </summary>
        public virtual T ReadObjectById(object id, string[] includes = null)
        {
            var key = Context.GetDOD(typeof(T).Name).PrimaryKeyProperty.Name;
            return GetList(new List<FilterDescriptor> { new FilterDescriptor(key, FilterCondition.Equal, id) }, includes).FirstOrDefault();
        }

        /// <summary>
        /// Saves any object of the context, e.g. a fire's log beside the fire.
        /// </summary>
        public virtual void SaveObject(object obj)
        {
            Context.SaveObject(obj);
        }

        public virtual T New()
        {
            return Context.New<T>();
        }

        public virtual IList<T> GetList(IList<FilterDescriptor> filterDescriptors, string[] includes = null)
        {
            return Context.GetList<T>(filterDescriptors.ToList(), includes);
        }


        public IList<T> GetList(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query)
        {
            return Context.GetList<T>(query);
        }

        /// <summary>
        /// The non-generic interface members hand on to the typed ones, so typed and untyped
        /// callers get the same result.
        /// </summary>
        object IObjectProvider.ReadObjectById(object id, string[] includes)
        {
            return ReadObjectById(id, includes);
        }

        object IObjectProvider.New()
        {
            return New();
        }

        IList IObjectProvider.GetList(IList<FilterDescriptor> filterDescriptors, string[] includes)
        {
            return (IList)GetList(filterDescriptors, includes);
        }

        public object GetDataByDefinition(IDataDefinition dataDef, object dataObject)
        {
            return Context.GetDataByDefinition(dataDef, dataObject);
        }
    }
}
