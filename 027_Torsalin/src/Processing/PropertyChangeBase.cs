/*
 * Base for all property change entries, carrying the property name, the declaring type and a UI
 * visibility configuration. Setting the configuration decides its UIVisible flag from view
 * definitions pulled through ScriptableConfigurationManager. Those definitions are cached in a
 * static dictionary shared by every instance. GetValueForUI turns a compared value into the text
 * shown for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData.Configuration.UI;

namespace Torsalin.Processing
{
	public abstract class PropertyChangeBase
	{
		private static object lockObject = new object();
		/// <summary>
		/// Keyed by "PropertyChangeBase" for the base view and by a configuration type's full name
		/// for type-specific views, and each key is filled once under lockObject.
		/// </summary>
		private static Dictionary<string, ViewDefinition> views = new Dictionary<string, ViewDefinition>();

		private IUIVisibleConfiguration properyConfiguration;

		/// <summary>
		/// Returns Name of the property
		/// </summary>
		public string PropertyName { get; internal set; }

		/// <summary>
		/// Returns Type of the object which property is declared in.
		/// </summary>
		public Type DeclaringType { get; internal set; }
		public IUIVisibleConfiguration ProperyConfiguration
		{
			get => properyConfiguration;

			internal set
			{
				properyConfiguration = value;

				if (properyConfiguration != null)
				{
					// The key is checked once outside the lock and again inside it, so only one
					// thread pulls and adds the base view. The base view keeps only its properties
					// mapped to PropertyName.
					if (!views.ContainsKey("PropertyChangeBase"))
						lock (lockObject)
                        {
							if (!views.ContainsKey("PropertyChangeBase"))
							{
                                var uiConfig = ScriptableConfigurationManager.GetClassConverter(typeof(PropertyChangeBase).Namespace).PullConfig(typeof(PropertyChangeBase));
								var uiList = uiConfig.UIConfiguration.FirstOrDefault(x => x.Name == $"{nameof(PropertyChangeBase.UIPropertyName)}List");
								var viewDefinition = uiList.ViewDefinitionContainerList.FirstOrDefault(x => x.Name == "ViewDefinition").ViewDefinition[0];
								viewDefinition.ViewDefinitionProperty.RemoveAll(x => x.MappedProperty != "PropertyName");

								views.Add("PropertyChangeBase", viewDefinition);
							}
                        }


					// A configuration that arrives visible stays visible only if the base view
					// shows PropertyName. Any configuration that is then not visible, whether it
					// came in that way or was just turned off, becomes visible again if the view
					// for its own type shows PropertyName.
					if (properyConfiguration.UIVisible)
					{
						properyConfiguration.UIVisible = views["PropertyChangeBase"].ViewDefinitionProperty.Any(x => x.IsShown && x.MappedProperty == "PropertyName");
					}

					if (!properyConfiguration.UIVisible)
					{
						if (!views.TryGetValue(properyConfiguration.GetType().FullName, out var viewDefinition))
							lock (lockObject)
                            {
							    if (!views.TryGetValue(properyConfiguration.GetType().FullName, out viewDefinition))
							    {
                                    var uiConfig = ScriptableConfigurationManager.GetClassConverter(properyConfiguration.GetType().Namespace).PullConfig(
                                            properyConfiguration.GetType());

								    var uiList = uiConfig.UIConfiguration.FirstOrDefault(x => x.Name == $"{nameof(PropertyChangeBase.UIPropertyName)}List");
								    viewDefinition = uiList.ViewDefinitionContainerList.FirstOrDefault(x => x.Name == "ViewDefinition").ViewDefinition[0];

								    views.Add(properyConfiguration.GetType().FullName, viewDefinition);
							    }
                            }


						if (viewDefinition.ViewDefinitionProperty.Any(x => x.IsShown && x.MappedProperty == "PropertyName"))
							properyConfiguration.UIVisible = true;
					}
				}
            }
        }

		/// <summary>
		/// Returns Name of the property as shown in UI
		/// </summary>
		public virtual string UIPropertyName
		{
			get { return this.PropertyName; }
		}

		public virtual string UIPropertyName1
		{
			get { return null; }
		}

		public virtual string UIPropertyName2
		{
			get { return null; }
		}

		public virtual string UIPropertyName3
		{
			get { return null; }
		}

		/// <summary>
		/// Gets Value in UI representation (e.g. String.Empty if null etc.)
		/// </summary>
		/// <param name="obj"></param> Object whose property is derefenced to UI representation
		/// <param name="config"></param> UI Configuration for each type
		/// <returns></returns>
		internal static string GetValueForUI(object obj, object config)
		{
			string val = string.Empty;
			// Null gives an empty string while an empty string gives "{Empty}", so the UI can tell
			// the two apart.
			if (obj == null)
			{
				val = String.Empty;
			}
			else if (obj is string)
			{
				if (String.IsNullOrEmpty(obj.ToString()))
					val = "{Empty}";
				else
					val = obj.ToString();
			}
			else if (obj is DateTime)
			{
				// default value is UTC time
				val = ((DateTime)obj).ToLocalTime().ToString("G");
			}
			else if (!(obj is PropertyDescriptor) && obj is IDescriptorHolder)
			{
				// Descriptor holders that are not a PropertyDescriptor show their enum constant
				// value when they hold an enum, and otherwise show their UI name.
				if (((IDescriptorHolder)obj).IsEnumHolder)
					val = ((IDescriptorHolder)obj).EnumConstantValue;
				else
					val = ((IDescriptorHolder)obj).UIPropertyName;
			}
			else
			{
				// Any other enumerable is fully iterated and counted, but only to choose between
				// "{Collection}" and "{EmptyCollection}"; its items are never shown.
				bool isCollection = obj.GetType().GetInterface("System.Collections.IEnumerable") != null;
				if (isCollection)
				{
					int count = 0;
					System.Collections.IEnumerable collection = (System.Collections.IEnumerable)obj;
					foreach (object element in collection)
					{
						count++;
					}
					if (count > 0)
						val = "{Collection}";
					else
						val = "{EmptyCollection}";
				}
				else
				{
					// Other objects are wrapped in braces. With a configuration whose type name
					// starts with UISimple, the value's type name is put in front, so a value Red
					// of type Color gives "{Color.Red}" instead of "{Red}".
					if (config != null && config.GetType().Name.StartsWith("UISimple"))
						val = "{" + obj.GetType().Name + "." + obj.ToString() + "}";
					else
						val = "{" + obj.ToString() + "}";
				}
			}
			return val;
		}
	}
}
