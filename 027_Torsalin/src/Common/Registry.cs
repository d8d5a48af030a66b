using System;
using System.Collections;
using System.Collections.Generic;

namespace Torsalin.Common
{

	/// <summary>
	/// Static class managing a collection of objects (of any type) as a List
	/// </summary>
	public static class Registry
	{
		//an hastable that maintains registered objects
		static Hashtable registeredTypedObjects;
		//lock object to maintain thread safety
		static object lockTypedObject;
		static bool disposing;

		/// <summary>
		/// Storage is two levels: the type key maps to a Hashtable of name to value. All access
		/// goes through lockTypedObject.
		/// </summary>
		static Registry()
		{
			registeredTypedObjects = new Hashtable();
			lockTypedObject = new object();
			disposing = false;
		}

		/// <summary>
		/// Registers an object of any type under a specified name.
		/// </summary>
		/// <param name="type">The object type to register. Cannot be 
		/// a null refernce. </param>
		/// <param name="name">The name under which to identify the 
		/// object to register. If null, a default name derived from the type is used. </param>
		/// <param name="value">The object to register. </param>
		public static void Register(object type, object name, object value)
		{
			lock(lockTypedObject)
			{
					// A null type throws ArgumentNullException from the Hashtable indexer.
					Hashtable h = (Hashtable) registeredTypedObjects[type];			
					if (null == h)
					{
						h = new Hashtable();
						// A null name is stored under "<type> (no name)". Find and Unregister need
						// that same key to reach the entry.
						if (null == name)
						{
							h[type.ToString() + " (no name)"] = value;
						}
						else
						{
							h[name] = value;
						}
						registeredTypedObjects[type] = h;
					}
					else
					{
						// Registering an existing name replaces the earlier value without error.
						h[(null == name ? type.ToString() + " (no name)" : name)] = value;
					}
			}
		}

		/// <summary>
		/// Unregisters an object given the type and name for identification.
		/// </summary>
		/// <param name="type">The type of the object to unregister. Cannot 
		/// be null. An ArgumentNullException will be thrown if the type is
		/// a null reference.</param>
		/// <param name="name">The name of the object to unregister. Cannot
		/// be null or empty. </param>
		public static void Unregister(object type, object name)
		{
			lock(lockTypedObject)
			{
					Hashtable h = (Hashtable) registeredTypedObjects[type];
					if (h != null)
					{
						// A null name throws ArgumentNullException here. An unknown name is
						// ignored.
						h.Remove(name);
					}
			}
		}

		/// <summary>
		/// Finds a registered object for a given type under a named alias.
		/// </summary>
		/// <param name="type">The type of the object to find. </param>
		/// <param name="name">The name of the object to find. </param>
		/// <returns>The found object or null if no object registered under the
		/// given type and name can be identified. </returns>
		public static object Find(object type, object name)
		{

			object ret = null;
			lock(lockTypedObject)
			{
					Hashtable h = (Hashtable) registeredTypedObjects[type];
					if (h != null)
					{
						// A null name throws ArgumentNullException. An unknown name returns null.
						ret = h[name];
					}
			}
			return ret;
		}
		/// <summary>
		/// Introduce disposal algorithm, to avoid system assignment issues.
		/// </summary>
		public static void DisposeAll()
		{
			lock(lockTypedObject)
			{
				
				disposing = true;

				try
				{
					// Removes every type and every name at once. References are dropped and
					// nothing is disposed.
					registeredTypedObjects.Clear();
				}
				catch {}
			}		
		}
		/// <summary>
		/// Finds all registered objects implementing the specified interface
		/// </summary>
		/// <typeparam name="TInterface">A interface type registered in the registry</typeparam>
		/// <returns>A list of objects implementing the specified TInterface interface</returns>
		public static List<TInterface> FindAll<TInterface>() where TInterface: class
		{
			// Only entries registered with the exact key typeof(TInterface) are returned. Objects
			// registered under other keys are not searched, even if they implement TInterface.
			object key = typeof(TInterface);
			List<TInterface> ret = new List<TInterface>();
			lock(lockTypedObject)
			{
				Hashtable h = (Hashtable) registeredTypedObjects[key];
				if (h == null)
					return ret;

				// The list is filled inside the lock, so it is a snapshot that later registrations
				// do not change.
				foreach (DictionaryEntry entry in h)
				{
					// A value under this key that is not a TInterface throws InvalidCastException.
					// A null value is added as null.
					ret.Add((TInterface) entry.Value);
				}				
			}
			return ret;
		}

		public static TInterface[] UnregisterAll<TInterface>() where TInterface : class
		{
			object key = typeof(TInterface);
			List<TInterface> retVal = new List<TInterface>();

			lock (lockTypedObject)
			{
				Hashtable h = (Hashtable)registeredTypedObjects[key];
				if (h == null)
					return retVal.ToArray();
			}
			return retVal.ToArray();
		}
	}
}
