/*
 * Serves as the extra configurator for the bridge service, forwarding both loading and saving,
 * with the same target and XML element, to DoConfigure and DoSaveConfig.
 */
namespace Torsalin.Server.Services.Processing.Bridge
{
	#region Using Directives

	using System.Xml;
	using Torsalin.Server.Configuration;

	#endregion

	public class DataBridgeServiceConfigurator : IExtraServiceConfigurator
	{
		public void ConfigureExtraConfig(object target, XmlElement data)
		{
			this.DoConfigure(target, data);
		}

		public void SaveExtraConfig(object target, XmlElement data)
		{
			this.DoSaveConfig(target, data);
		}
	}
}
