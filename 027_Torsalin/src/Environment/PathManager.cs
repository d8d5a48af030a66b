using System;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using Torsalin.Interfaces.Environment;

namespace Torsalin.Environment
{
	/// <summary>
	/// Implements the IPathManager interface
	/// </summary>
	public class PathManager : IPathManager
	{
		#region Private Members


		private readonly NameValueCollection list;
		private bool isReportPathsInitialized = false;
		private string myDocuments;
		private string reportTempPath;
        #endregion Private Members

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
		public PathManager()
		{
			// Each entry maps a path name to a template that may hold a "%special:Name%" token.
			// Tokens are stored as written and resolved again on every read.
			list = new NameValueCollection();

			//Create all the paths that this applocation is using

            list.Add("ConfigurationDOD","%special:ApplicationData%\\Torsalin\\Configuration Data");
            list.Add("ConfigurationDefault", "%special:ApplicationCommonData%\\Torsalin\\Configuration\\Default");
            list.Add("ConfigurationCustom", "%special:ApplicationData%\\Torsalin\\Configuration\\Custom");
            list.Add("ConfigurationPermission", "%special:ApplicationData%\\Torsalin\\Configuration\\Permission");
			list.Add("TempPath","%special:ApplicationDataRoaming%\\Torsalin\\Temp");
            list.Add("Templates", "%special:ApplicationCommonData%\\Torsalin\\Templates");
            list.Add("ReportTemp", "%special:ApplicationCommonData%\\Torsalin\\ReportTemp");
        }
        #endregion constructor

        #region Events
        #endregion Events

        #region Properties

        /// <summary>
        /// Property exposing the configuration Path where set of non-user-editable configuration files resides
        /// </summary>
        public string ConfigurationDOD
        {
            get
            {
                return GetPath("ConfigurationDOD");
            }
            set
            {
                SetPath("ConfigurationDOD", value);
            }
        }
        /// <summary>
        /// Property exposing the default configuration Path
        /// </summary>
        public string ConfigurationDefault
        {
            get
            {
                return GetPath("ConfigurationDefault");
            }
            set
            {
                SetPath("ConfigurationDefault", value);
            }
        }

        /// <summary>
        /// Property exposing the Custom configuration Path
        /// </summary>
        public string ConfigurationCustom
        {
            get
            {
                return GetPath("ConfigurationCustom");
            }
            set {
                SetPath("ConfigurationCustom", value);
            }
        }
        /// <summary>
        /// Property exposing the Permission configuration Path
        /// </summary>
        public string ConfigurationPermission
        {
            get
            {
                return GetPath("ConfigurationPermission");
            }
            set
            {
                SetPath("ConfigurationPermission", value);
            }
        }


		/// <summary>
		/// Property exposing the Path to a temp file
		/// </summary>
		/// <value>Path where Torsalin applications can write temporary files</value>
		public string TempPath
		{
			get
			{
					return GetPath("TempPath");
			}
			set
			{
					SetPath("TempPath", value);
			}
		}

        /// <summary>
        /// Property exposing the Path to the templates
        /// </summary>
        /// <value>Path where Torsalin applications keep their templates</value>
        public string Templates
        {
            get
            {
                return GetPath("Templates");
            }
            set
            {
                SetPath("Templates", value);
            }
        }

        /// <summary>
        /// Property exposing the Path to a temp file
        /// </summary>
        /// <value>Path where Torsalin applications can write temporary files</value>
        public string ReportTempPath
		{
			get
			{
				return GetPath("ReportTemp");
			}
			set
			{
				SetPath("ReportTemp", value);
			}
		}


		/// <summary>
		/// Property exposing the path to MyDocuments
		/// </summary>
		/// <value>Path to MyDocuments for the executing application</value>
		public string MyDocuments
		{
			get
			{
				return myDocuments;
			}
			set
			{
				myDocuments = value;
			}
		}

		/// <summary>
		/// Property exposing the executing location of the current appdomain.
		/// </summary>
		/// <value> Path to the executing location of the appdomain.</value>
		public string ExecutingLocation
		{
			get
			{
				return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		#endregion Properties

		#region Public Methods

		/// <summary>
		/// Update all of the paths that the Reporting tools use.
		/// </summary>
		public void InitializeReportPaths()
		{
			// The directory is created only on the first call. A later SetPath("ReportTemp", ...)
			// is not picked up here once the flag is set.
			if(!isReportPathsInitialized)
			{
				reportTempPath = GetPath("ReportTemp");
				if(!Directory.Exists(reportTempPath)) Directory.CreateDirectory(reportTempPath);

				isReportPathsInitialized = true;
			}
		}
		/// <summary>
		/// Method to retrieve the path
		/// </summary>
		/// <param name="name">Name value path indicator</param>
		/// <returns>Path</returns>
		public string GetPath(string name)
		{
			// An unknown name yields null from the collection, and ResolveSpecialfolderPath then
			// throws a NullReferenceException.
			string path = ResolveSpecialfolderPath(list[name]);
			return path;
		}

		/// <summary>
		/// Method will generate and return a valid path with a unique file name.
		/// </summary>
		/// <param name="directoryName">directory where the file is to be placed</param>
		/// <param name="fileName">the file name that will be used as a base for making the file unique</param>
		/// <param name="extensionName">the extension of the file name</param>
		/// <returns>path relative to the TorsalinReportTemp variable</returns>
		public string GenerateUniqName(string directoryName, string fileName, string extensionName)
		{
			string retVal = string.Empty;
			//Create the directory

			string reportTemp = GetPath("ReportTemp");
			// directoryName is relative to the resolved ReportTemp folder, and the folder is
			// created before any name is tried.
			string temporaryDeliveryLocations = System.IO.Path.Combine(reportTemp, directoryName);

			if(!Directory.Exists(temporaryDeliveryLocations))
			{
				Directory.CreateDirectory(temporaryDeliveryLocations);
			}
			//Make sure the file name is really unique.
			string filetrytogenerate = directoryName+"\\"+fileName + extensionName;
			string uniquefilename = filetrytogenerate;
			//prepend an integer to the file name
            char sep = System.IO.Path.DirectorySeparatorChar;
            // The prefix is the whole directory name and its separator. Group 1 is an optional numeric prefix
            // with its dot, and group 2 is the rest. For example, "Reports\2.invoice.pdf" gives
            // group 1 "2." and group 2 "invoice.pdf".
            string pattern = @"^" + Regex.Escape(directoryName + "\\") + @"(\d+\.)?(.+)$";
			// The loop ends at the first candidate that does not exist under ReportTemp. No file
			// is created here, so the name is only free at the time of the check.
			while (File.Exists(GetPath("ReportTemp")+ sep + uniquefilename))
			{
				RegexOptions options = RegexOptions.None;
				Regex regex = new Regex(pattern, options);
				Match m= regex.Match(uniquefilename);
				Group g1 = m.Groups[1];
				if (g1.Value.Length > 0)
				{
					// The trailing dot is dropped before parsing, so "2." becomes 2 and the next
					// candidate is "Reports\3.invoice.pdf".
					int id = Int32.Parse(g1.Value.Substring(0, g1.Value.Length-1)) + 1;
					uniquefilename = directoryName + "\\" + id.ToString() + "." +m.Groups[2].Value;
				}
				else
				{
					// On the first collision the prefix "1." is added, for example
					// "Reports\1.invoice.pdf".
					uniquefilename = directoryName + "\\" + "1." + fileName + extensionName;
				}
			}

			if(!filetrytogenerate.Equals(uniquefilename))
			{
				filetrytogenerate = uniquefilename;
			}
			// The result is relative to ReportTemp, not an absolute path.
			retVal = filetrytogenerate;
			return (retVal);
		}


		/// <summary>
		/// Method to set the path
		/// </summary>
		/// <param name="name">Name value path indicator</param>
		/// <param name="value">Path</param>
		public void SetPath(string name, string value)
		{
			// The value is stored unresolved, so it may itself contain a "%special:...%" token. An
			// unknown name adds a new entry.
			list[name] = value;
		}
		#endregion Public Methods

		#region Private methods
		/// <summary>
		/// This method will resolve the special folder in the config path and replace special folders with their absolute paths.
		/// </summary>
		/// <param name="configPath">Path to resolve any special folder names in.</param>
		/// <returns>Path replacing special folder names with absolute paths.</returns>
        public static string ResolveSpecialfolderPath(string configPath)
		{
			string path = string.Empty;//special folder path
			int beginIdx, endIdx;
			// Only the first token is examined. Text before it and after its closing '%' is kept,
			// so "%special:ApplicationData%\Torsalin\Temp" becomes "<ApplicationData
			// folder>\Torsalin\Temp".
			beginIdx = configPath.IndexOf("%special:");
			endIdx = -1;

			if (beginIdx >=0)
			{
				endIdx = configPath.IndexOf("%", beginIdx + "%special:".Length);
				if (endIdx>=0)
				{
					string sfolder = configPath.Substring(beginIdx + "%special:".Length, endIdx - (beginIdx + "%special:".Length));
                    // Folder names are matched case-insensitively. Any other name leaves path
                    // empty, and the input is returned unchanged.
                    if (sfolder.Equals("ApplicationCommonData", StringComparison.OrdinalIgnoreCase))
					{
						path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
					}
                    else if (sfolder.Equals("ApplicationData", StringComparison.OrdinalIgnoreCase))
                    {
                        path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    }
                    else if (sfolder.Equals("ApplicationDataRoaming", StringComparison.OrdinalIgnoreCase))
                    {
                        path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                    }

					// If the platform reports an empty folder path, the token is left in place.
					// Replace swaps every occurrence of the exact token text, not only the first.
					if (path!=string.Empty)
						return configPath.Replace(configPath.Substring(beginIdx, endIdx - beginIdx + 1), path);
				}
			}

			return configPath;
		}
		

        #endregion Private methods

    }
}
