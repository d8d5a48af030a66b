using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Querying;

namespace Torsalin.ReferenceCollector
{
	/// <summary> The client contexts part of RC: one context per context type. </summary>
	public static partial class RC
	{
		private static readonly Dictionary<Type, IClientContext> Contexts = new Dictionary<Type, IClientContext>();

		/// <summary>Registers the context.</summary>
		/// <typeparam name="TContext">The type of the context.</typeparam>
		/// <param name="context">The context.</param>
		public static void RegisterContext<TContext>(IClientContext context) where TContext : class
		{
			lock (Contexts)
			{
				Contexts[typeof(TContext)] = context;
			}
		}

		/// <summary>Unregisters the context.</summary>
		/// <typeparam name="TContext">The type of the context.</typeparam>
		public static void UnregisterContext<TContext>() where TContext : class
		{
			lock (Contexts)
			{
				Contexts.Remove(typeof(TContext));
			}
		}

		/// <summary> Gets the registered context. </summary>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static IClientContext GetContext<TContext>() where TContext : class
		{
			return GetContext(typeof(TContext));
		}

		/// <summary> Gets the registered context. </summary>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static IClientContext GetContext(Type contextOrObjectType)
		{
			lock (Contexts)
			{
				IClientContext context;
				if (Contexts.TryGetValue(contextOrObjectType, out context))
				{
					return context;
				}

				// An object type finds the context whose type holds a set of that object type.
				return Contexts.Where(c => c.Key.GetProperties().Any(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericArguments().Contains(contextOrObjectType)))
					.Select(c => c.Value).FirstOrDefault();
			}
		}

		/// <summary>Determines whether the specified interface is registered.</summary>
		/// <returns>	<c>true</c> if the specified interface is registered; otherwise, <c>false</c>.</returns>
		public static bool IsRegisteredContext<TContext>() where TContext : class
		{
			lock (Contexts)
			{
				return Contexts.ContainsKey(typeof(TContext));
			}
		}
	}
}
