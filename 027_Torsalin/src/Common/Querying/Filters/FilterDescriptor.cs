/*
 * Turns one serialized filter rule into a predicate expression for a given element type. The
 * property is matched by name ignoring case, the first value is converted to that property's type,
 * and ExpressionExtensions.CreateRuleExpression builds the rule. It is called directly when the
 * element type is a generic argument, and through reflection when only a Type object is at hand.
 * FilterDescriptorLinqToSql adds a stored typed predicate.
 */
namespace Torsalin.Common.Querying.Filters
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.Serialization;

    [DataContract]
    public class FilterDescriptor : FilterElement
    {
        private string name;
        private FilterCondition condition;
        private object[] values;

        public FilterDescriptor(string Name, FilterCondition Condition)
        {
            this.Property = Name;
            this.Condition = Condition;
        }

        public FilterDescriptor(string Name, FilterCondition Condition, params object[] Values)
            : this(Name, Condition)
        {
            this.Values = Values;
        }

        [DataMember]
        public string Property
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        [DataMember]
        public FilterCondition Condition
        {
            get
            {
                return this.condition;
            }
            set
            {
                this.condition = value;
            }
        }

        [DataMember]
        public object[] Values
        {
            get
            {
                return this.values;
            }
            set
            {
                this.values = value;
            }
        }

        public override Expression<Func<T, bool>> ToExpression<T>()
        {
            // Names match ignoring case, so "price" finds a property called Price; the first match
            // in GetProperties order wins.
            PropertyInfo prop = typeof(T).GetProperties().FirstOrDefault(x => x.Name.ToLower() == this.Property.ToLower());
            Type t = prop.PropertyType;
            // For a Nullable property such as int?, conversion targets the underlying int, because
            // Convert.ChangeType cannot produce a Nullable type.
            if (t.IsValueType && Nullable.GetUnderlyingType(t) != null)
            {
                t = Nullable.GetUnderlyingType(t);
            }
            // Only Values[0] is used. A null value stays null only for Nullable properties;
            // otherwise it goes through Convert.ChangeType, so "5" for an int? property becomes
            // the int 5.
            object val = this.Values[0] == null && t != prop.PropertyType ? null : Convert.ChangeType(this.Values[0], t);
            // True only when the converted value is the string "null". Then a two-argument rule is
            // built with int.MinValue for int properties and 1 for any other, and the condition is
            // not passed.
            if ((val as string) == "null")
            {
                var rr = ExpressionExtensions.CreateRuleExpression<T>(this.Property, prop.PropertyType == typeof(int) ? int.MinValue : 1);
                return rr;
            }
            // The converted value is written back into the descriptor's own Values array, so a
            // later call starts from the already converted value.
            values[0] = val;
            Expression<Func<T, bool>> result = ExpressionExtensions.CreateRuleExpression<T>(this.Property,values[0],condition);
            return result;
        }

        public LambdaExpression ToExpression(Type parameterType)
        {
            LambdaExpression result;
            try
            {
                PropertyInfo prop = parameterType.GetProperties().FirstOrDefault(x => x.Name.ToLower() == this.Property.ToLower());
                Type t = prop.PropertyType;
                if (t.IsValueType && Nullable.GetUnderlyingType(t) != null)
                {
                    t = Nullable.GetUnderlyingType(t);
                }
                object val = this.Values[0] == null && t != prop.PropertyType ? null : Convert.ChangeType(this.Values[0], t);
                object[] valList = new object[1];
                valList[0] = val;


                // Here the element type is known only at run time, so reflection finds the generic
                // three-parameter overload whose first parameter is a string and closes it over
                // parameterType.
                MethodInfo method =
                    (from m in typeof(ExpressionExtensions).GetMethods()
                        where
                        m.IsStatic &&
                        m.IsGenericMethod &&
                        m.Name == "CreateRuleExpression" &&
                        m.GetParameters().Count() == 3 &&
                        m.GetParameters()[0].ParameterType == typeof(string)
                        select m.MakeGenericMethod(parameterType)).FirstOrDefault();
                object[] args = new object[]
                    {
                        this.Property, valList[0], this.Condition
                    };
                result = (LambdaExpression)method.Invoke(null, args);
            }
            catch
            {
                throw;
            }
            return result;
        }
    }

    /// <summary>
    /// The generic conversion is overridden to yield null; the typed predicate for T is kept in
    /// SelectFunction instead.
    /// </summary>
    public class FilterDescriptorLinqToSql<T> : FilterDescriptor where T : class
    {
        private Expression<Func<T, bool>> ex;

        public FilterDescriptorLinqToSql(string Name, FilterCondition Condition)
            : base(Name, Condition)
        {
        }

        public Expression<Func<T, bool>> SelectFunction
        {
            get
            {
                return this.ex;
            }
            set
            {
                this.ex = value;
            }
        }

        public override Expression<Func<G, bool>> ToExpression<G>()
        {
            return null;
        }
    }
}
