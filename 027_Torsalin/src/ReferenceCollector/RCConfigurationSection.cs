using System.Configuration;

namespace Torsalin.Common.ReferenceCollector.Configuration
{
	/// <summary>
	/// The "referenceCollector" section of the application config: &lt;add interface="..." type="..."/&gt; entries
	/// that RC registers when it is first used.
	/// </summary>
	public class RCConfigurationSection : ConfigurationSection
	{
		public const string SectionName = "referenceCollector";

		/// <summary>The section from the application config, or null when it has none.</summary>
		public static RCConfigurationSection Instance
		{
			get { return ConfigurationManager.GetSection(SectionName) as RCConfigurationSection; }
		}

		[ConfigurationProperty("", IsDefaultCollection = true)]
		public RCConfigurationSectionAlternateElementCollection Types
		{
			get { return (RCConfigurationSectionAlternateElementCollection)base[""]; }
		}

		public static explicit operator RCConfigurationSectionAlternateElementCollection(RCConfigurationSection section)
		{
			return section.Types;
		}
	}

	/// <summary>The registrations of the section, in the order they are written.</summary>
	public class RCConfigurationSectionAlternateElementCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new TypeElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((TypeElement)element).Interface;
		}
	}

	/// <summary>One registration: the interface and the class registered for it.</summary>
	public class TypeElement : ConfigurationElement
	{
		[ConfigurationProperty("interface", IsRequired = true)]
		public string Interface
		{
			get { return (string)this["interface"]; }
		}

		[ConfigurationProperty("type", IsRequired = true)]
		public string Type
		{
			get { return (string)this["type"]; }
		}
	}
}
