/*
 * Sorts an ObservableCollection in place by a property key using one Move call per item, so the
 * collection stays the same instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Extensions
{
    public static class ObservableCollectionExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReorderBy<T, TKey>(this ObservableCollection<T> collection, Expression<Func<T, TKey>> selector)
        {
            var expression = selector.Body as MemberExpression;
            var property = expression?.Member as PropertyInfo;
            // Only a selector whose body is a property access, such as x => x.Name, passes; a
            // field or method call throws.
            if(property == null) throw new Exception("selector в данном случае - это всегда конкретное PropertyInfo из T");
            var index = 0;
            // OrderBy buffers every item before yielding, so moving items inside the loop does not
            // disturb the enumeration; the k-th sorted item lands at index k.
            foreach(var item in collection.OrderBy(selector.Compile()))
                collection.Move(collection.IndexOf(item), index++);

        }
    }
}
