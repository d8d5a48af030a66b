/*
 * Tracks one client's subscription to entity changes and decides which change entries reach its
 * listener. Setup starts with the type constructor or a Set*Query method, which stores a raw
 * entity type and a compiled query and then calls PrepareQueryMethod to choose the method Update
 * uses to test each entity. SetObjectQuery instead builds a long-lived condition by reflection,
 * and while that condition exists Update forwards every entry that is not a delete without testing
 * it. A failure inside SetTypeQuery sets broken, after which Update rejects every entry. Equality,
 * hashing and text come only from the id field.
 */
using Torsalin.Common.Querying.Condition;
using Torsalin.Common.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;

namespace Torsalin.Common.Querying
{
    [DataContract]
    public class ClientSubscription
    {
        [DataMember]
        Guid id;

        [DataMember]
        string typeString;

        Type cachedParentType;

        [DataMember]
        object expression;
        [DataMember]
        String conditionTypeName;
        [DataMember]
        Hashtable conditionParameters;

        protected bool notCheckOnUpdate = false;

        /// <summary>
        /// Both public constructors set this to true; the internal parameterless constructor leaves
        /// it false.
        /// </summary>
        protected bool owner;

        #region service

        /// <summary>
        /// Generic argument that PrepareQueryMethod uses for QueryableExtensions, so it must be
        /// assigned before that call.
        /// </summary>
        Type rawType;

        Assembly typeAssembly;

        /// <summary>
        /// Either the table of rawType or a compiled expression; when it is null, Update forwards
        /// every entry unfiltered.
        /// </summary>
        object compiledQuery;

        /// <summary>
        /// Resolved by PrepareQueryMethod and called by Update with the compiled query, the entity
        /// and true; the result is cast to bool.
        /// </summary>
        MethodInfo invokeQueryMethod;

        MethodInfo toListMethod;

        #endregion

        #region clientSide

        protected IContextListener listener;

        #endregion

        Expression exp;

        /// <summary>
        /// Once true, Update returns false for every entry and sends nothing.
        /// </summary>
        protected bool broken;

        /// <summary>
        /// Built by SetObjectQuery; while non-null, Update skips the query test, and a Deleted
        /// entry disposes and clears it.
        /// </summary>
        Condition.IConditionWithMemory longLiveCondition;

        bool disposed;
        /// <summary>
        /// Runs at most once because the flag is set first; the condition is disposed only if it
        /// implements IDisposable, and the disposing argument is not read.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
                var needDispose = this.longLiveCondition as IDisposable;
                if (needDispose != null)
                    needDispose.Dispose();
            }
        }

        internal ClientSubscription() { }

        public ClientSubscription(IContextListener listener)
        {
            this.listener = listener;
            owner = true;
        }

        public ClientSubscription(IContextListener listener, Type type)
        {
            this.listener = listener;
            this.rawType = type;
            // Unlike SetTypeQuery, this path has no catch, so a failure in GetTable or
            // PrepareQueryMethod escapes the constructor.
            compiledQuery = type.GetTable();
            PrepareQueryMethod();
            owner = true;
        }

        public void DisposeLongLiveCondition()
        {
            Dispose();
        }

        public void Dispose()
        {
             if (!this.disposed)
             {
                 GC.SuppressFinalize(this);
                 Dispose(true);
             }
        }

        public void UpdateForReSubscribe()
        {
        }

        /// <summary>
        /// Subscriptions with matching ids are equal whatever their listener or query; GetHashCode
        /// uses the same id, so both agree in hash-based collections.
        /// </summary>
        public override bool Equals(object obj)
        {
            var sub = obj as ClientSubscription;
            if (sub == null)
                return false;
            if (this.id == sub.id)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return this.id.GetHashCode();
        }

        public override string ToString()
        {
            return this.id.ToString("B");
        }
        /// <summary>
        /// Example: for "Ns.Mod.Item, Asm.Mod.Data" the second comma part gives splitString "Mod"
        /// and tail ".Data"; the text after the first "Mod" is ".Item, Asm.Mod.Data", cut before
        /// ".Data" to ".Item, Asm.Mod", giving "Torsalin.Bank.Item, Asm.Mod.Entities". A value
        /// without a comma, or whose second part has no dot, throws an index exception, as does a
        /// tail that is not found.
        /// </summary>
        public string TypeString
        {
            get 
            {
                string tmpTypeString = (string)typeString.Clone();
                string splitString = tmpTypeString.Split(new char[] { ',' })[1];
                splitString = splitString.Split(new char[] { '.' })[1];
                tmpTypeString = tmpTypeString.Substring(tmpTypeString.LastIndexOf(',') + 1);
                tmpTypeString = tmpTypeString.Substring(tmpTypeString.LastIndexOf('.'));
                tmpTypeString = typeString.Substring(typeString.IndexOf(splitString) + splitString.Length).Remove(typeString.Substring(typeString.IndexOf(splitString) + splitString.Length).IndexOf(tmpTypeString));
                tmpTypeString = "Torsalin.Bank" + tmpTypeString + ".Entities";
                return tmpTypeString;
            }
        }

        /// <summary>
        /// Pings that failed minus pings that answered for this subscription (ClientContext).
        /// </summary>
        public int AliveCheckCount { get; set; }

        public object Expression
        {
            get { return expression; }
        }

        public IContextListener Listener
        {
            get
            {
                return this.listener;
            }
            set
            {
                this.listener = value;
            }
        }

        public Assembly TypeAssembly
        {
            get{
            return typeAssembly;
                }
            set{
                    typeAssembly = value;
                }
        }

        public bool Update(EntityStateEntry entry)
        {
            if (this.broken)
                return false;
            // A Deleted entry with a condition only ends that condition and sends nothing, and
            // later entries go through the query test again. Otherwise an entry is sent when a
            // condition exists, when no query is compiled, or when the invoked query returns true;
            // the result is true whenever the subscription isn't broken, sent or not.
            if (entry.State == System.Data.EntityState.Deleted && this.longLiveCondition != null)
            {
                this.longLiveCondition.Dispose();
                this.longLiveCondition = null;
            }
            else if (this.longLiveCondition != null || compiledQuery == null || (bool)this.invokeQueryMethod.Invoke(null, new object[] { this.compiledQuery, entry.Entity, true }))
            {
                SendToListener(entry);
            }
            return true;
        }

        /// <summary>
        /// Subclasses can override this to deliver entries differently; the base version needs
        /// listener to be set.
        /// </summary>
        protected virtual void SendToListener(EntityStateEntry entry)
        {
            this.listener.Update(entry);
        }

        public void SetTypeQuery(Type type)
        {
            try
            {
                // rawType is assigned before PrepareQueryMethod, which reads it.
                this.rawType = type;
                this.compiledQuery = type.GetTable();
                this.PrepareQueryMethod();
            }
            catch { this.broken = true; }
        }

        public void SetObjectQuery(String conditionTypeNameArg, Hashtable conditionParametersArg, bool notCheckOnUpdateArg = false)
        {
            try
            {
                // A call that finds an existing condition only disposes and clears it and ignores
                // its arguments, so a second call is needed to install the new condition.
                if (this.longLiveCondition != null)
                {
                    this.longLiveCondition.Dispose();
                    this.longLiveCondition = null;
                }
                else
                {
                    this.conditionTypeName = conditionTypeNameArg;
                    this.conditionParameters = conditionParametersArg;
                    this.notCheckOnUpdate = notCheckOnUpdateArg;
                    // Type.GetType returns null for a name it cannot resolve, and that case
                    // becomes the ArgumentException below.
                    Type conditionType = Type.GetType(conditionTypeName);
                    if (conditionType == null || !typeof(Condition.IConditionWithMemory).IsAssignableFrom(conditionType))
                        throw new ArgumentException("Condition type does not implement IConditionWithMemory", "conditionTypeNameArg");
                    this.longLiveCondition = (Condition.IConditionWithMemory)Activator.CreateInstance(conditionType);
                    // Dictionary conditions receive every key of the parameters. Other conditions
                    // get each public property set from the parameter with the same name, so a
                    // missing name assigns null.
                    if (typeof(System.Collections.IDictionary).IsAssignableFrom(conditionType))
                    {
                        var dic = (System.Collections.IDictionary)this.longLiveCondition;
                        foreach (var k in this.conditionParameters.Keys)
                        {
                            dic[k] = this.conditionParameters[k];
                        }
                    }
                    else
                    {
                        foreach (var p in conditionType.GetProperties())
                        {
                            p.SetValue(this.longLiveCondition, this.conditionParameters[p.Name], null);
                        }
                    }
                    // The condition supplies the type name; SetTypeQuery handles its own failures
                    // by setting broken rather than throwing.
                    this.typeString = this.longLiveCondition.TypeString;
                    this.SetTypeQuery(Type.GetType(typeString));
                }
            }
            catch(Exception ex)
            {
                // Every failure above, including a null parameters table, reaches the caller
                // wrapped in this exception.
                throw new Exception("Error in long live condition", ex);
            }

        }

        /// <summary>
        /// A null query (the default) is the whole table of the type, as for a subscription made
        /// with a type.
        /// </summary>
        public void SetQuery<T>(Expression<Func<List<T>, IEnumerable<T>>> query = null) where T : class
        {
            var local = default(T); 
            var type = typeof(T).GetTableType(out local);
            if (query == null)
            {
                this.SetTypeQuery(type);
                return;
            }
            var exp = query.CreateExpression();
            typeString = type.FullName + ": " + exp.ToString();
            this.rawType = type;
            // Only this method stores the query in the serialized expression field; SetLambdaQuery
            // leaves that field unchanged.
            this.expression = query;
            this.exp = exp;
            compiledQuery = exp.CompileExpression(type);
            PrepareQueryMethod();
        }

        public void SetLambdaQuery<T>(LambdaExpression query = null) where T: class
        {
            var local = default(T);
            var type = typeof(T).GetTableType(out local);
            // The lambda goes through InlineEvaluator and is then compiled with
            // LambdaExpression.Compile, not CompileExpression as in SetQuery.
            var exp = InlineEvaluator.Evaluate(query);
            typeString = type.FullName + ": " + exp.ToString();
            this.rawType = type;
            this.exp = exp;
            compiledQuery = exp.Compile();
            PrepareQueryMethod();
        }

        private void PrepareQueryMethod()
        {
            var args = new[] { this.rawType };
            var m = this.compiledQuery.GetType().GetMethod("Invoke");
            // The return type of the compiled object's Invoke decides the path. A bool means it is
            // already a predicate, so its own Invoke is used and toListMethod keeps its earlier
            // value. Any other return type is paired with the static IncludeEntity and ToIList of
            // QueryableExtensions over rawType.
            if (m.ReturnType != typeof(bool))
            {
                var queryExtension = typeof(QueryableExtensions<>).MakeGenericType(args);
                this.invokeQueryMethod = queryExtension.GetMethod("IncludeEntity", BindingFlags.Static | BindingFlags.Public);
                this.toListMethod = queryExtension.GetMethod("ToIList", BindingFlags.Static | BindingFlags.Public);
            }
            else
            {
                this.invokeQueryMethod = this.compiledQuery.GetType().GetMethod("Invoke");
            }
        }
    }
}
