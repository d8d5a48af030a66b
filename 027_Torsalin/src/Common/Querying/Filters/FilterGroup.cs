/*
 * Builds a tree of filter elements whose nodes join their children's predicates with And or Or.
 * Each child is turned into an expression through its own ToExpression, and the results are folded
 * pairwise with Combine. Implicit conversions let a list or array of descriptors be used directly
 * as an And group.
 */
namespace Torsalin.Common.Querying.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;

    [DataContract]
    public class FilterGroup : FilterElement
    {
        private ExpressionType operation;
        private List<FilterElement> children;

        public FilterGroup()
        {
            this.Children = new List<FilterElement>();
        }

        public FilterGroup(ExpressionType operation)
            : this()
        {
            this.BinaryOperation = operation;
        }

        /// <summary>
        /// Children are shared with the source group, not copied, and the operation is taken from
        /// the source group.
        /// </summary>
        public FilterGroup(FilterGroup group)
            : this()
        {
            // The field is assigned directly, which skips the And/Or check in the BinaryOperation
            // setter.
            this.operation = group.operation;
            this.AddRange(group);
        }

        [DataMember]
        public ExpressionType BinaryOperation
        {
            get
            {
                return this.operation;
            }
            private set
            {
                // Any other operation, for example ExpressionType.AndAlso, is rejected with
                // NotSupportedException.
                if (value == ExpressionType.And || value == ExpressionType.Or)
                {
                    this.operation = value;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        [DataMember]
        public List<FilterElement> Children
        {
            get
            {
                return this.children;
            }
            private set
            {
                this.children = value;
            }
        }

        public void AddRange(FilterGroup group)
        {
            this.Children.AddRange(group.Children);
        }

        public void Add(FilterElement elem)
        {
            this.Children.Add(elem);
        }

        public int Count
        {
            get
            {
                return this.Children.Count;
            }
        }

        /// <summary>
        /// Folding goes left to right: children a, b, c under Or give (a Or b) Or c. With no
        /// children, exList[0] throws ArgumentOutOfRangeException.
        /// </summary>
        public override Expression<Func<T, bool>> ToExpression<T>()
        {
            Expression<Func<T, bool>> result;
            List<Expression<Func<T, bool>>> exList = new List<Expression<Func<T, bool>>>();
            exList.AddRange(this.Children.ConvertAll<Expression<Func<T, bool>>>(x => x.ToExpression<T>()));
            result = exList[0];
            for (int i = 1; i < exList.Count; i++)
            {
                result = result.Combine(exList[i], this.BinaryOperation);
            }
            return result;
        }

        /// <summary>
        /// Descriptors are added in list order, so three filters give a three-child And group.
        /// </summary>
        public static implicit operator FilterGroup(List<FilterDescriptor> filterList)
        {
            FilterGroup group;
            group = new FilterGroup(ExpressionType.And);
            foreach (FilterDescriptor filterDescriptor in filterList)
            {
                group.Add(filterDescriptor);
            }
            return group;
        }

        /// <summary>
        /// Same as the list conversion, but for arrays.
        /// </summary>
        public static implicit operator FilterGroup(FilterDescriptor[] filterList)
        {
            FilterGroup group;
            group = new FilterGroup(ExpressionType.And);
            foreach (FilterDescriptor filterDescriptor in filterList)
            {
                group.Add(filterDescriptor);
            }
            return group;
        }
    }
}
