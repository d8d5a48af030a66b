/*
 * Holds the server's start-up options as plain settable values: installing or removing the
 * service, updating the server from an archive and restarting after the update, testing the
 * config, waiting for Enter, the One flag and a culture name. Nothing here parses arguments or
 * checks that the options fit together.
 */
using Torsalin.Common;
using Torsalin.Server.Exceptions;
using Torsalin.Server.Management;
using Ionic.Zip;

namespace Torsalin.Server.Starter {
	public class ComandLineParameters {
		/// <summary>
		/// The constructor sets this to true. Every other flag starts false and both strings start
		/// null.
		/// </summary>
		private bool isExe;

        private bool installService;
        private bool uninstallService;
        private bool updateServer;
        /// <summary>
        /// Stays null unless a caller sets it, whatever UpdateServer holds.
        /// </summary>
        private string updateArchiveName;
        private bool restartAfterUpdate;

        private bool testConfig;
        private bool pressEnter;
        private bool one;
		private string culture;

		public ComandLineParameters() {
			isExe = true;
		}

		public bool IsExe {
			get { return isExe; }
			set { isExe = value; }
		}

		public string Culture {
			get { return culture; }
			set { culture = value; }
		}

		public bool InstallService {
			get { return installService; }
			set { installService = value; }
		}

		public bool UninstallService {
			get { return uninstallService; }
			set { uninstallService = value; }
		}

		public bool UpdateServer {
			get { return updateServer; }
			set { updateServer = value; }
		}

		public string UpdateArchiveName {
			get { return updateArchiveName; }
			set { updateArchiveName = value; }
		}

		public bool RestartAfterUpdate {
			get { return restartAfterUpdate; }
			set { restartAfterUpdate = value; }
		}

        public bool TestConfig {
            get { return testConfig; }
            set { testConfig = value; }
        }

        public bool PressEnter {
            get { return pressEnter; }
            set { pressEnter = value; }
        }

        public bool One {
            get { return one; }
            set { one = value; }
        }
	}
}
