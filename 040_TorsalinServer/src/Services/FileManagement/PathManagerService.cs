/*
 * Stores a set of directory paths as settable properties for a server service whose lifecycle
 * hooks do nothing. A private helper checks a directory and can create it. It returns the path
 * with a single trailing separator, or an empty string after logging a fatal message.
 */
using System;
using System.IO;
using Torsalin.Common.Logging;
using Torsalin.Common.Utils;
using Torsalin.Server.Management;

namespace Torsalin.Server.Services.FileManagement
{
	public class PathManagerService : ServiceBasis
	{

		private string configDOD;

		private string configDefault;

		private string configUserCustom;

		private string configPermission;

		public string ConfigurationDOD
		{
			get
			{
				return configDOD;
			}
			set
			{
				configDOD = value;
			}
		}

		public string ConfigurationDefault
		{
			get
			{
				return configDefault;
			}
			set
			{
				configDefault = value;
			}
		}

		public string ConfigurationCustom
		{
			get
			{
				return configUserCustom;
			}
			set
			{
				configUserCustom = value;
			}
		}

		public string ConfigurationPermission
		{
			get
			{
				return configPermission;
			}
			set
			{
				configPermission = value;
			}
		}

		public string TempPath
		{
			get;
			set;
		}

		public string Templates
		{
			get;
			set;
		}

		public string ReportTempPath
		{
			get;
			set;
		}

		public string MyDocuments
		{
			get;
			set;
		}

		public PathManagerService()
		{
		}

		protected override void InitializeService()
		{
		}

		protected override void StartService()
		{
		}

		protected override void StopService()
		{
		}

		protected override void UnInitializeService()
		{
		}

		/// <summary>
		/// Returns "" when the directory is missing and tryCreate is false. When tryCreate is true,
		/// it creates the missing directory and carries on.
		/// </summary>
		private string testPath(string pathValue, bool tryCreate)
		{
			if (!Directory.Exists(pathValue))
			{
				if (!tryCreate)
				{
					Logger.GetLogger(GetType()).Fatal("Directory not found ");
					return "";
				}
				Directory.CreateDirectory(pathValue);
			}
			// TrimEnd strips every trailing separator before one is added. With '\' as the
			// separator, "C:\Temp\\" and "C:\Temp" both become "C:\Temp\".
			return pathValue.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		}
	}
}
