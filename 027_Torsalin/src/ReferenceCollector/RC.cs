using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torsalin.Common.ReferenceCollector.Configuration;

namespace Torsalin.ReferenceCollector
{
	/// <summary> Provides methods to get and set referenced types and instances. </summary>
	public static partial class RC
	{
		/// <summary>
		/// Runs once, before RC is first used. If it throws, the runtime wraps the error in a
		/// TypeInitializationException, and RC stays unusable for the rest of the AppDomain.
		/// </summary>
		static RC()
		{
			try
			{
				// When there is no configuration section, nothing is registered here and all
				// registrations must be made in code.
				if (RCConfigurationSection.Instance is RCConfigurationSection section)
				{
					foreach (TypeElement item in (RCConfigurationSectionAlternateElementCollection)section)
					{
						// Type.GetType returns null rather than throwing when a name is not found.
						// Without an assembly-qualified name it searches only the calling assembly
						// and mscorlib, so configured types from other assemblies need full names.
						Type interfaceType = Type.GetType(item.Interface);
						Type type = Type.GetType(item.Type);

						// Both types are checked before Register is called, so an entry is never
						// half registered. Entries read earlier in the loop are already registered
						// when a later entry fails.
						if (interfaceType == null)
						{
							throw new Exception($"Could not find type '{item.Interface}'. Please check configuration.");
						}

						if (type == null)
						{
							throw new Exception($"Could not find type '{item.Type}'. Please check configuration.");
						}

						// A null name makes this the unnamed registration for the interface.
						// Entries are registered in the order they appear in the configuration.
						Register(interfaceType, null, type);
					}
				}
			}
			catch (ThreadAbortException)
			{
				// Rethrown as is, without wrapping. The runtime raises ThreadAbortException again
				// at the end of the catch anyway, so wrapping it would only hide its type.
				throw;
			}
			catch (Exception ex)
			{
				// Also wraps the "Could not find type" exceptions thrown above. Callers see this
				// message, with the real cause kept in InnerException.
				throw new Exception($"Error registering by configuration", ex);
			}
		}

		/// <summary>Registers the specified instance of interface.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <param name="instance">The instance.</param>
		public static void Register<TInterface>(TInterface instance) where TInterface : class
		{
			Register(typeof(TInterface), null, instance);
		}

		/// <summary>Registers the specified interface.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <typeparam name="TClass">The class type which will be reference when a service of interface is requested.</typeparam>
		public static void Register<TInterface, TClass>() where TInterface : class where TClass : TInterface
		{
			Register(typeof(TInterface), null, typeof(TClass));
		}

		/// <summary>Registers the specified instance.</summary>
		/// <typeparam name="TInterface">The type of the interface.</typeparam>
		/// <param name="instance">The instance.</param>
		/// <param name="name">The name of registration.</param>
		public static void Register<TInterface>(TInterface instance, string name)
		{
			Register(typeof(TInterface), name, instance);
		}

		/// <summary>Unregisters the specified interface.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		public static void Unregister<TInterface>() where TInterface : class
		{
			Unregister<TInterface>(null);
		}

		/// <summary>Unregisters the specified interface.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		public static void Unregister<TInterface>(string name) where TInterface : class
		{
			lock (SyncRoot)
			{
				Dictionary<string, object> named;
				if (Registrations.TryGetValue(typeof(TInterface), out named))
				{
					named.Remove(name ?? string.Empty);
				}
			}
		}

		/// <summary>Unregisters all registered instances.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		public static TInterface[] UnregisterAll<TInterface>() where TInterface : class
		{
			lock (SyncRoot)
			{
				TInterface[] instances = FindAll<TInterface>().ToArray();
				Registrations.Remove(typeof(TInterface));
				return instances;
			}
		}

		/// <summary>Disposes all registered instances and clears the container.</summary>
		public static void DisposeAll()
		{
			lock (SyncRoot)
			{
				foreach (Dictionary<string, object> named in Registrations.Values)
				{
					foreach (object instance in named.Values)
					{
						if (instance is IDisposable disposable)
						{
							disposable.Dispose();
						}
					}
				}

				// Contexts registered only as contexts are disposed here; the others were above.
				lock (Contexts)
				{
					foreach (var context in Contexts.Values.Distinct())
					{
						if (!Registrations.Values.Any(named => named.Values.Contains(context)))
						{
							context.Dispose();
						}
					}

					Contexts.Clear();
				}

				Registrations.Clear();
				Generics.Clear();
			}
		}

		/// <summary>Unregisters all the instances that registered with the specified interface. An exception is thrown if any of them does not implement System.IDisposable.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		public static void UnregisterAndDispose<TInterface>() where TInterface : class
		{
			foreach (TInterface instance in UnregisterAll<TInterface>())
			{
				if (!(instance is IDisposable disposable))
				{
					throw new InvalidOperationException($"Instance of '{instance.GetType()}' registered as '{typeof(TInterface)}' does not implement IDisposable.");
				}

				disposable.Dispose();
			}
		}

		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static TInterface Get<TInterface>()
		{
			return (TInterface)Get(typeof(TInterface), null);
		}


		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <param name="name">The name of registration.</param>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static TInterface Get<TInterface>(string name)
		{
			return (TInterface)Get(typeof(TInterface), name);
		}

		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static TInterface GetUnsafe<TInterface>() where TInterface : class
		{
			return (TInterface)Get(typeof(TInterface), null);
		}

		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <param name="name">The name of registration.</param>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static TInterface GetUnsafe<TInterface>(string name) where TInterface : class
		{
			return (TInterface)Get(typeof(TInterface), name);
		}

		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static object Get(Type interfaceType)
		{
			return Get(interfaceType, null);
		}

		/// <summary>Finds all registrations and instances by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <returns>Registered Instances of found; otherwise empty collection.</returns>
		public static List<TInterface> FindAll<TInterface>() where TInterface : class
		{
			lock (SyncRoot)
			{
				List<TInterface> result = new List<TInterface>();
				Dictionary<string, object> named;
				if (Registrations.TryGetValue(typeof(TInterface), out named))
				{
					foreach (string key in named.Keys.ToArray())
					{
						result.Add((TInterface)Get(typeof(TInterface), key));
					}
				}

				return result;
			}
		}

		/// <summary>Determines whether the specified interface is registered.</summary>
		/// <typeparam name="TInterface">The interface.</typeparam>
		/// <param name="name">The name of registration.</param>
		/// <returns>	<c>true</c> if the specified interface is registered; otherwise, <c>false</c>.</returns>
		public static bool IsRegistered<TInterface>(string name)
		{
			lock (SyncRoot)
			{
				Dictionary<string, object> named;
				return Registrations.TryGetValue(typeof(TInterface), out named) && named.ContainsKey(name ?? string.Empty);
			}
		}

		/// <summary>Determines whether the specified interface is registered.</summary>
		/// <typeparam name="TInterface">The interface.</typeparam>
		/// <returns>	<c>true</c> if the specified interface is registered; otherwise, <c>false</c>.</returns>
		public static bool IsRegistered<TInterface>()
		{
			return IsRegistered<TInterface>(null);
		}


		/// <summary>Registers generic type.</summary>
		/// <param name="interfaceType">Type of the interface generic type.</param>
		/// <param name="implType">Type of the impl generic type.</param>
		/// <example>
		/// The interfaceType and the implType must be an open-generic type. Example:
		/// 
		/// RC.RegisterGeneric(typeof(IServiceContainer&lt;&gt;), typeof(ServiceContainnerImpl&lt;&gt;));
		/// 
		/// In code you can use RC.GetGeneric to get the actual service type:
		/// 
		/// RC.GetGeneric(typeof(IServiceContainer&lt;&gt;), passengerType);
		/// </example>
		public static void RegisterGeneric(Type interfaceType, Type implType)
		{
			lock (SyncRoot)
			{
				Generics[interfaceType] = implType;
			}
		}

		/// <summary>Gets the generic registered service.</summary>
		/// <param name="genericInterfaceType">Type of the generic interface.</param>
		/// <param name="genericArgument">The generic argument of generic type.</param>
		/// <returns>Resolved object instance is found.</returns>
		/// <example>
		/// The interfaceType and the implType must be an open-generic type. Example:
		/// 
		/// RC.RegisterGeneric(typeof(IServiceContainer&lt;&gt;), typeof(ServiceContainnerImpl&lt;&gt;));
		/// 
		/// In code you can use RC.GetGeneric to get the actual service type:
		/// 
		/// RC.GetGeneric(typeof(IServiceContainer&lt;&gt;), passengerType);
		/// </example>
		public static object GetGeneric(Type genericInterfaceType, params Type[] genericArgument)
		{
			Type implType;
			lock (SyncRoot)
			{
				if (!Generics.TryGetValue(genericInterfaceType, out implType))
				{
					return null;
				}
			}

			// Each closed interface gets one instance, registered like any other on first use.
			Type closedInterface = genericInterfaceType.MakeGenericType(genericArgument);
			lock (SyncRoot)
			{
				if (!IsRegistered(closedInterface, null))
				{
					Register(closedInterface, null, implType.MakeGenericType(genericArgument));
				}
			}

			return Get(closedInterface, null);
		}

		/// <summary>Registrations by interface type, then by name ("" for the unnamed one); a value is an instance or the class to create on first use.</summary>
		private static readonly Dictionary<Type, Dictionary<string, object>> Registrations = new Dictionary<Type, Dictionary<string, object>>();

		/// <summary>Open generic interfaces and their open generic implementations.</summary>
		private static readonly Dictionary<Type, Type> Generics = new Dictionary<Type, Type>();

		private static readonly object SyncRoot = new object();

		/// <summary>Registers an instance or a class (a Type created on first Get) under the interface and name; a later registration replaces an earlier one.</summary>
		private static void Register(Type interfaceType, string name, object instanceOrClass)
		{
			lock (SyncRoot)
			{
				Dictionary<string, object> named;
				if (!Registrations.TryGetValue(interfaceType, out named))
				{
					named = new Dictionary<string, object>();
					Registrations.Add(interfaceType, named);
				}

				named[name ?? string.Empty] = instanceOrClass;
			}
		}

		private static bool IsRegistered(Type interfaceType, string name)
		{
			lock (SyncRoot)
			{
				Dictionary<string, object> named;
				return Registrations.TryGetValue(interfaceType, out named) && named.ContainsKey(name ?? string.Empty);
			}
		}

		private static object Get(Type interfaceType, string name)
		{
			lock (SyncRoot)
			{
				Dictionary<string, object> named;
				object value;
				if (!Registrations.TryGetValue(interfaceType, out named) || !named.TryGetValue(name ?? string.Empty, out value))
				{
					// A closed generic interface registered only as an open one (RegisterGeneric) is made on first use.
					return name == null && interfaceType.IsGenericType && Generics.ContainsKey(interfaceType.GetGenericTypeDefinition())
						? GetGeneric(interfaceType.GetGenericTypeDefinition(), interfaceType.GetGenericArguments())
						: null;
				}

				// A class registration is created once and then kept as the instance.
				if (value is Type type && !interfaceType.IsInstanceOfType(value))
				{
					value = Activator.CreateInstance(type);
					named[name ?? string.Empty] = value;
				}

				return value;
			}
		}
	}
}
