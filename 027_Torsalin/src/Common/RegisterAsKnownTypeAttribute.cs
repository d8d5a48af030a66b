using System;

namespace Torsalin.Common
{
	
	/// <summary>
	/// Attribute interpreted by the custom config section factory
	/// </summary>
	/// <remarks>
	/// Any class that will be instantiated through the Common.Configuration.CustomConfigurationSectionHandler
	/// must be decorated with this attribute
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RegisterAsKnownTypeAttribute : System.Attribute
	{
	}
}
