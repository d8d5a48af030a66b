using System;
using System.Collections.Generic;
using System.Threading;
using Torsalin.Common.Querying;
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
		}

		/// <summary>Registers the specified interface.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <typeparam name="TClass">The class type which will be reference when a service of interface is requested.</typeparam>
		public static void Register<TInterface, TClass>() where TInterface : class where TClass : TInterface
		{
		}

		/// <summary>Registers the context.</summary>
		/// <typeparam name="TContext">The type of the context.</typeparam>
		/// <param name="context">The context.</param>
		public static void RegisterContext<TContext>(IClientContext context) where TContext : class
		{
		}

		/// <summary>Registers the specified instance.</summary>
		/// <typeparam name="TInterface">The type of the interface.</typeparam>
		/// <param name="instance">The instance.</param>
		/// <param name="name">The name of registration.</param>
		public static void Register<TInterface>(TInterface instance, string name)
		{
		}

		/// <summary>Unregisters the specified interface.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		public static void Unregister<TInterface>() where TInterface : class
		{
		}

		/// <summary>Unregisters the context.</summary>
		/// <typeparam name="TContext">The type of the context.</typeparam>
		public static void UnregisterContext<TContext>() where TContext : class
		{
		}

		/// <summary>Unregisters the specified interface.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		public static void Unregister<TInterface>(string name) where TInterface : class
		{
		}

		/// <summary>Unregisters all registered instances.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		public static TInterface[] UnregisterAll<TInterface>() where TInterface : class
		{
			return null;
		}

		/// <summary>Disposes all registered instances and clears the container.</summary>
		public static void DisposeAll()
		{
		}

		/// <summary>Unregisters all the instances that registered with the specified interface. An exception is thrown if any of them does not implement System.IDisposable.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		public static void UnregisterAndDispose<TInterface>() where TInterface : class
		{
		}

		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static TInterface Get<TInterface>()
		{
			return default(TInterface);
		}

		/// <summary> Gets the registered context. </summary>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static IClientContext GetContext<TContext>() where TContext : class
		{
			return null;
		}

		/// <summary> Gets the registered context. </summary>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static IClientContext GetContext(Type contextOrObjectType)
		{
			return null;
		}

		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <param name="name">The name of registration.</param>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static TInterface Get<TInterface>(string name)
		{
			return default(TInterface);
		}

		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static TInterface GetUnsafe<TInterface>() where TInterface : class
		{
			return null;
		}

		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <param name="name">The name of registration.</param>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static TInterface GetUnsafe<TInterface>(string name) where TInterface : class
		{
			return null;
		}

		/// <summary>Gets registered instance by the specified interface type.</summary>
		/// <returns> Registered Instance if found; otherwise null.</returns>
		public static object Get(Type interfaceType)
		{
			return null;
		}

		/// <summary>Finds all registrations and instances by the specified interface type.</summary>
		/// <typeparam name="TInterface">The interface type.</typeparam>
		/// <returns>Registered Instances of found; otherwise empty collection.</returns>
		public static List<TInterface> FindAll<TInterface>() where TInterface : class
		{
			return null;
		}

		/// <summary>Determines whether the specified interface is registered.</summary>
		/// <typeparam name="TInterface">The interface.</typeparam>
		/// <param name="name">The name of registration.</param>
		/// <returns>	<c>true</c> if the specified interface is registered; otherwise, <c>false</c>.</returns>
		public static bool IsRegistered<TInterface>(string name)
		{
			return true;
		}

		/// <summary>Determines whether the specified interface is registered.</summary>
		/// <typeparam name="TInterface">The interface.</typeparam>
		/// <returns>	<c>true</c> if the specified interface is registered; otherwise, <c>false</c>.</returns>
		public static bool IsRegistered<TInterface>()
		{
			return true;
		}

		/// <summary>Determines whether the specified interface is registered.</summary>
		/// <returns>	<c>true</c> if the specified interface is registered; otherwise, <c>false</c>.</returns>
		public static bool IsRegisteredContext<TContext>() where TContext : class
		{
			return true;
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
			return null;
		}
	}
}
