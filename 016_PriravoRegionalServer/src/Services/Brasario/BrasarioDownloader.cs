/*
 * Implements IBrasarioDownloader with one method per model type (regions, fires, Pdo records,
 * cameras) and a generic GetObjectsFromRemoteServer. BrasarioETLTask builds one from its address,
 * user and password settings on the first request it handles, then calls Get.
 */
using Priravo.Common.Brasario;
using Priravo.Common.Brasario.Model;
using System;
using System.Collections.Generic;
using Torsalin.Common.Logging;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace Priravo.Regional.Server.Services.Brasario
{
    public class BrasarioDownloader : IBrasarioDownloader
    {
        private Logger log;
        /// <summary>
        /// Static, so every BrasarioDownloader instance shares this one lock, and anything locked
        /// on it runs one at a time across the whole process.
        /// </summary>
        private static readonly object downloadLocker = new object();

        public string Address{ get; set; }
        public string User { get; set; }
        /// <summary>
        /// The getter is private, so other code can set the password but only this class can read
        /// it back.
        /// </summary>
        public string Password { private get; set; }
        private string AutherizationString;


        public BrasarioDownloader(string address, string user, string password)
        {
           
        }

        public object Get(Request request)
        {
            return null;
        }


        public List<Region> GetRegions()
        {
            return null;
        }

        /// <summary>
        /// Each filter is optional, and null means no value was given for it.
        /// </summary>
        public List<Fire> GetFires(string region = null, DateTime? startDate = null, DateTime? endDate = null)
        {
            return null;
        }

        public List<Pdo> GetPdos(string region = null, DateTime? startDate = null, DateTime? endDate = null, bool isIncludeMedia = true, bool IsAllowUnconfirmedPoo = false)
        {
            return null;
        }

        public List<Camera> GetCams(string region = null, bool queryCamState = false)
        {
            return null;
        }

        public List<T> GetObjectsFromRemoteServer<T>(string query)
        {
            return null;
        }

        private string GetQueryAuthString()
        {
            return null;
        }

    }
}
