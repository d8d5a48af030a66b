using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Torsalin.Common.Querying.Filters;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.GenUI.Services
{
    /// <summary>
    /// Every member of this provider returns null or does nothing, so callers must handle null
    /// results and expect saves to have no effect.
    /// </summary>
    public class ClientContextObjectProvider<T> : IObjectProvider<T>, IObjectProvider where T : class
    {


        /// <summary>
        /// Virtual, like New, SaveObject and the filtered GetList, so subclasses can override it;
        /// the expression-based GetList cannot be overridden.
        /// </summary>
        public virtual T ReadObjectById(object id, string[] includes = null)
        {
            return null;
        }

        public virtual void SaveObject(object obj)
        {
        }

        public virtual T New()
        {
            return null;
        }

        public virtual IList<T> GetList(IList<FilterDescriptor> filterDescriptors, string[] includes = null)
        {
            return null;
        }


        public IList<T> GetList(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query)
        {
            return null;
        }

        /// <summary>
        /// The non-generic interface members also return null, so typed and untyped callers get the
        /// same result.
        /// </summary>
        object IObjectProvider.ReadObjectById(object id, string[] includes)
        {
            return null;
        }

        object IObjectProvider.New()
        {
            return null;
        }

        IList IObjectProvider.GetList(IList<FilterDescriptor> filterDescriptors, string[] includes)
        {
            return null;
        }

        public object GetDataByDefinition(IDataDefinition dataDef, object dataObject)
        {
            return null;
        }
    }
}
