/*
 * Rewrites LINQ expression trees by swapping chosen nodes for replacements, and carries key/value
 * payloads that can cross a data-contract boundary. ExpressionRewriter first collects node-to-node
 * mappings. Apply then locks it and walks the tree, rebuilding arithmetic, logical, conditional,
 * call and member-access nodes around the substituted children. MessageDrivenDictionary stores
 * each value in a TypedObject, which keeps the value as bytes plus its assembly-qualified type
 * name so it can be rebuilt after deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace Torsalin.Common.Querying
{
	public class ExpressionRewriter
	{
		private bool isLocked;
		/// <summary>
		/// Keys are matched by reference, because Expression does not override equality, so only
		/// the exact node instance that was registered gets replaced.
		/// </summary>
		private readonly Dictionary<Expression, Expression> parameterMap =
			new Dictionary<Expression, Expression>();

		private void CheckLocked()
		{
			if (isLocked)
				throw new InvalidOperationException("You cannot change any configurations in the Expression Writer as it was already set as locked, and is not allowed generating rewritten expression.");

		}

		/// <summary>
		/// Must be called before Apply. Registering the same node twice throws ArgumentException
		/// from Dictionary.Add. Returns this so mappings can be chained.
		/// </summary>
		public ExpressionRewriter SetParameterMap(Expression from, Expression to)
		{
			CheckLocked();
			parameterMap.Add(from, to);
			return this;
		}

		public Expression Apply(Expression expression)
		{
			// Locking happens on the first Apply, so any later SetParameterMap throws, while Apply
			// itself can still run again with the same map.
			isLocked = true;
			return Walk(expression);
		}

		/// <summary>
		/// Fills each null in the source with the next replacement in order and keeps non-null
		/// terms. Replacements advance only on nulls, so [a, null, c] with [x, y] yields [a, x, c].
		/// A null met after the replacements run out stays null.
		/// </summary>
		private static IEnumerable<Expression> CoalesceTerms(IEnumerable<Expression> sourceWithNulls, IEnumerable<Expression> replacements)
		{
			var sourceEnumerator = sourceWithNulls.GetEnumerator();
			var replacementEnumerator = replacements.GetEnumerator();

			while (sourceEnumerator.MoveNext())
				yield return sourceEnumerator.Current == null ? (replacementEnumerator.MoveNext() ? replacementEnumerator.Current : null) : sourceEnumerator.Current;
		}

		/// <summary>
		/// A null sequence gives null rather than an empty array, and null entries stay null in
		/// their positions.
		/// </summary>
		private Expression[] Walk(IEnumerable<Expression> expressions) 
			=> expressions?.Select(it => it == null ? null : Walk(it)).ToArray();

		/// <summary>
		/// True only for a non-empty array that holds no null entries.
		/// </summary>
		private static bool HasValue(Expression[] expressions) 
			=> expressions != null && expressions.Length != 0 && !expressions.Any(it => it == null);

		// If parameterMap is set with your passed parameter value, it returns the mapped value.
		private Expression Walk(Expression expression)
		{
			if (expression == null)
				return null;

			if (parameterMap.TryGetValue(expression, out Expression result))
				return result;

			// The listed binary nodes are always rebuilt, even when neither side changed, and the
			// original operator method is passed through. Node types not listed, such as
			// comparisons or lambdas, are returned as they are without visiting their children, so
			// a mapped node inside them is not replaced.
			switch (expression.NodeType)
			{
				case ExpressionType.Add:
					return Expression.Add(Walk(((BinaryExpression)expression).Left), Walk(((BinaryExpression)expression).Right), ((BinaryExpression)expression).Method);
				case ExpressionType.AddChecked:
					return Expression.AddChecked(Walk(((BinaryExpression)expression).Left), Walk(((BinaryExpression)expression).Right), ((BinaryExpression)expression).Method);
				case ExpressionType.And:
					return Expression.And(Walk(((BinaryExpression)expression).Left), Walk(((BinaryExpression)expression).Right), ((BinaryExpression)expression).Method);
				case ExpressionType.AndAlso:
					return Expression.AndAlso(Walk(((BinaryExpression)expression).Left), Walk(((BinaryExpression)expression).Right), ((BinaryExpression)expression).Method);
				case ExpressionType.ArrayLength:
					return Expression.ArrayLength(Walk(((UnaryExpression)expression).Operand));
				case ExpressionType.Call:
					var call = (MethodCallExpression)expression;
					var callObject = Walk(call.Object);
					var callArgs = Walk(call.Arguments);
					// The call's Object and each walked argument are compared by reference with the
					// originals.
					var callChanged = callObject != call.Object || callArgs != null && call.Arguments != null && !callArgs.SequenceEqual(call.Arguments);
					// The original call is reused when nothing changed. Otherwise the walked
					// arguments are preferred, falling back to the original arguments and then to
					// an empty array.
					return callChanged ? Expression.Call(callObject, call.Method, callArgs ?? call.Arguments ?? (IEnumerable<Expression>)new Expression[0]) : call;
				case ExpressionType.Conditional:
					return Expression.Condition(Walk(((ConditionalExpression)expression).Test), Walk(((ConditionalExpression)expression).IfTrue), Walk(((ConditionalExpression)expression).IfFalse));
				case ExpressionType.Constant:
					return expression;
				case ExpressionType.MemberAccess:
					return WalkMember(expression);
				default:
					return expression;
			}
		}

		private Expression WalkMember(Expression expr)
		{
			var node = (MemberExpression)expr;
			var expression = Walk(node.Expression);
			// Keeps the original node when the walked target is the same instance, for example a
			// static member whose Expression is null.
			return expression == node.Expression ? node : Expression.MakeMemberAccess(expression, node.Member);
		}

		private KeyValuePair<ElementInit, Expression[]> WalkElementInit(ElementInit init)
		{
			var walkedArgs = Walk(init.Arguments);
			return HasValue(walkedArgs) && CoalesceTerms(walkedArgs, init.Arguments).Any(it => it == null)
				? new KeyValuePair<ElementInit, Expression[]>(init, walkedArgs)
				: default(KeyValuePair<ElementInit, Expression[]>);
		}
	}

	[System.Runtime.Serialization.DataContract]
	public class MessageDrivenDictionary
	{
		/// <summary>
		/// ExtraData
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private Dictionary<string, TypedObject> extraData = new Dictionary<string, TypedObject>();
		/// <summary>
		/// Returns the serialized field itself, so callers change the stored entries directly.
		/// </summary>
		public Dictionary<string, TypedObject> ExtraData { get { return extraData; } }

		[System.Runtime.Serialization.DataMember]
		public string PacketUniqName { get; set; }

		/// <summary>
		/// A repeated key throws ArgumentException, and so does a value whose type fails
		/// TypedObject's wrappable check.
		/// </summary>
		public void Add(string key, object value) => ExtraData.Add(key, new TypedObject(value));

		public bool TryGetValue<T>(string key, out T result, T defaultValue)
		{
			// A missing key yields defaultValue, and a stored value of another type makes the cast
			// throw InvalidCastException.
			result = ExtraData.TryGetValue(key, out TypedObject typedObject) ? (T)typedObject.Value : defaultValue;
			return true;
		}

		/// <summary>
		/// ToString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The data-contract serializer does not run field initializers, so after
			// deserialization this field can be null.
			if (extraData == null)
				return "MessageDrivenDictionary is Null";

			if (extraData.Count == 0)
				return "MessageDrivenDictionary is Empty";

			// Each entry is placed in front of the text built so far, so entries appear in reverse
			// enumeration order with a trailing separator: a=1 then b=2 gives "K: b  T: 2 - K: a
			// T: 1 - ".
			return extraData.Aggregate(string.Empty, (current, typedObject) => $"K: {typedObject.Key}  T: {typedObject.Value.Value} - {current}");
		}
	}

	[RegisterAsKnownType]
	[System.Runtime.Serialization.DataContract]
	public class TypedObject
	{
		/// <summary>
		/// Cache of the live value. It is not a data member, so it starts null after
		/// deserialization and the getter fills it lazily.
		/// </summary>
		private object obj;

		/// <summary>
		/// The ObjectAs byte array.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private byte[] objectAsByteArray;

		/// <summary>
		/// The Assembly Qualified Name
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private string assemblyQualifiedNameObjectType;

		public TypedObject() { }

		public TypedObject(object value) => Value = value;

		public object Value
		{
			get
			{
				var t = GetObjectType();

				// After deserialization only the byte array and type name are members, so a double
				// is rebuilt from its eight bytes and other types from their data-contract form.
				if (t == typeof(double))
					return BitConverter.ToDouble(objectAsByteArray, 0);

				// The bytes are deserialized once and then cached in obj. An array of length 0 or
				// 1 is never read and leaves obj null.
				if (obj == null && objectAsByteArray != null && objectAsByteArray.Length > 1)
					using (var stream = new System.IO.MemoryStream(objectAsByteArray))
						obj = new System.Runtime.Serialization.DataContractSerializer(t).ReadObject(stream);

				if (IsWrappable(t))
					return obj;

				return null;
			}
			set
			{
				// Null clears the cached value, the bytes and the type name together, so the
				// getter afterwards resolves the type as object and finds no bytes.
				if (value == null)
				{
					obj = null;
					objectAsByteArray = null;
					assemblyQualifiedNameObjectType = null;
					return;
				}

				var t = value.GetType();

				if (!IsWrappable(t))
					throw new ArgumentException($"Only serializable object types should be wrapped with a Typed class. The type '{t.FullName}' is not serializable");

				obj = value;
				assemblyQualifiedNameObjectType = value.GetType().AssemblyQualifiedName;
				// Doubles are stored as their BitConverter bytes, other types as their data-contract
				// form, so the value is read back on the other side of a WCF call.
				if (value is double)
					objectAsByteArray = BitConverter.GetBytes((double)value);
				else
					using (var stream = new System.IO.MemoryStream())
					{
						new System.Runtime.Serialization.DataContractSerializer(t).WriteObject(stream, value);
						objectAsByteArray = stream.ToArray();
					}
			}
		}

		/// <summary>
		/// Serializable and data-contract types (and XML elements) can be wrapped.
		/// </summary>
		private static bool IsWrappable(Type t) => t == typeof(string) || t == typeof(bool) || t == typeof(char) || t == typeof(decimal) || t.IsSerializable
			|| t.IsDefined(typeof(System.Runtime.Serialization.DataContractAttribute), false) || typeof(System.Xml.Serialization.IXmlSerializable).IsAssignableFrom(t);

		/// <summary>
		/// With no stored type name this falls back to object. Otherwise an unresolvable name
		/// throws, because throwOnError is true.
		/// </summary>
		private Type GetObjectType() => !string.IsNullOrEmpty(assemblyQualifiedNameObjectType) ? Type.GetType(assemblyQualifiedNameObjectType, true) : typeof(object);

		/// <summary>
		/// Ensures that the wrapped object is of the given type.
		/// </summary>
		/// <param name="typeToCheck"></param>
		private void CheckObjectType(Type typeToCheck)
		{
			var t = GetObjectType();

			// Types are compared exactly, so a wrapped value of a derived type fails a check
			// against its base type.
			if (t != typeToCheck)
				throw new InvalidCastException($"The type wraped by this TypedObject is '{t}', thus it cannot be cast to '{typeToCheck}'");
		}

		
	}
}
