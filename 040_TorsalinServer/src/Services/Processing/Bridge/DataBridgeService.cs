/*
 * Wraps a DataBridge in the ServiceBasis lifecycle. Source, authentication, destination,
 * save-flag, credential and XML configuration settings are held on this service and handed to a
 * new DataBridgeClass when InitializeService runs. Each of the four lifecycle overrides forwards
 * to the matching bridge call, so the bridge object is the state they share. Assigning a setting
 * after InitializeService does not change the existing bridge.
 */
namespace Torsalin.Server.Services.Processing.Bridge
{
	#region Using Directives

	using System.Xml;
	using Torsalin.Common.Logging;

	#endregion

	public class DataBridgeService : ServiceBasis
	{
		string sourceContextDataTypeName;
		public string SourceContextDataTypeName
		{
			get
			{
				return sourceContextDataTypeName;
			}
			set
			{
				sourceContextDataTypeName = value;
			}
		}

		string sourceContextCallbackTypeName;
		public string SourceContextCallbackTypeName
		{
			get
			{
				return sourceContextCallbackTypeName;
			}
			set
			{
				sourceContextCallbackTypeName = value;
			}
		}

		string sourceContextDataUrl;
		public string SourceContextDataUrl
		{
			get
			{
				return sourceContextDataUrl;
			}
			set
			{
				sourceContextDataUrl = value;
			}
		}

		string sourceAuthenticationTypeName;
		public string SourceAuthenticationTypeName
		{
			get
			{
				return sourceAuthenticationTypeName;
			}
			set
			{
				sourceAuthenticationTypeName = value;
			}
		}

		string sourceAuthenticationUrl;
		public string SourceAuthenticationUrl
		{
			get
			{
				return sourceAuthenticationUrl;
			}
			set
			{
				sourceAuthenticationUrl = value;
			}
		}

		string destProcessingCenterName;
		public string DestProcessingCenterName
		{
			get
			{
				return destProcessingCenterName;
			}
			set
			{
				destProcessingCenterName = value;
			}
		}

		Logger log;

		DataBridge bridge;
		/// <summary>
		/// Exposed both as this public field and through the Configuration property; either path
		/// sets what InitializeService passes to bridge.Config.
		/// </summary>
		public XmlElement configuration;

		public XmlElement Configuration
		{
			get
			{
				return configuration;
			}
			set
			{
				configuration = value;
			}
		}

		public bool InDoSaveObjects { get; set; }

		public bool OutDoSaveObjects { get; set; }

		public string UserName { get; set; }

		public string Password { get; set; }

		protected override void InitializeService()
		{
			// Each call builds a fresh bridge and replaces any earlier one, so initializing again
			// starts from the current settings.
			bridge = new DataBridgeClass();
			bridge.SourceContextDataTypeName = sourceContextDataTypeName;
			bridge.SourceContextCallbackTypeName = sourceContextCallbackTypeName;
			bridge.SourceContextDataUrl = sourceContextDataUrl;

			bridge.SourceAuthenticationTypeName = sourceAuthenticationTypeName;
			bridge.SourceAuthenticationUrl = sourceAuthenticationUrl;

			bridge.DestProcessingCenterName = destProcessingCenterName;

			bridge.InDoSaveObjects = InDoSaveObjects;
			bridge.OutDoSaveObjects = OutDoSaveObjects;

			bridge.UserName = UserName;
			bridge.Password = Password;
			bridge.Config = configuration;

			// Initialize is called only after every setting has been assigned to the bridge.
			bridge.Initialize();
		}

		protected override void StartService()
		{
			// bridge stays null until InitializeService has run, so Start, Stop or UnInitialize
			// called before it throws NullReferenceException.
			bridge.Start();
		}

		protected override void StopService()
		{
			bridge.Stop();
		}

		protected override void UnInitializeService()
		{
			bridge.Uninitialize();
		}
	}
}
