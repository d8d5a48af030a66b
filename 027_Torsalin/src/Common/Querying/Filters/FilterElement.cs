/*
 * Abstract base of the serializable filter tree. KnownType lets the data-contract serializer
 * handle descriptors and groups wherever FilterElement is declared, and ToExpression defaults to
 * null.
 */
namespace Torsalin.Common.Querying.Filters
{
    using System;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;

    [KnownType(typeof(FilterDescriptor))]
    [KnownType(typeof(FilterGroup))]
    [DataContract]
    public abstract class FilterElement
    {
        public virtual Expression<Func<T, bool>> ToExpression<T>() where T : class
        {
            return null;
        }

        protected FilterElement()
        {
        }
    }
}
