/*
 * Implements IBrasarioDownloader with a parameterless constructor and bodies that return null for
 * every call. Code written against the interface can therefore run without address, user or
 * password. It has no GetObjectsFromRemoteServer method.
 */
using Priravo.Common.Brasario;
using Priravo.Common.Brasario.Model;
using System;
using System.Collections.Generic;
using Region = Priravo.Common.Brasario.Model.Region;
using Camera = Priravo.Common.Brasario.Model.Camera;

namespace Priravo.Regional.Server.Services.Brasario
{
    public class MocBrasarioDownloader : IBrasarioDownloader
    {
        /// <summary>
        /// The request argument is not read.
        /// </summary>
        public object Get(Request request)
        {
            return null;
        }

        public List<Region> GetRegions()
        {
            return null;
        }

        public List<Fire> GetFires(string region = null, DateTime? startDate = null, DateTime? endDate = null)
        {
            return null;
        }

        /// <summary>
        /// Parameter names differ from BrasarioDownloader.GetPdos, so callers using named arguments
        /// must match the type they call.
        /// </summary>
        public List<Pdo> GetPdos(string region = null, DateTime? startDate = null, DateTime? endDate = null, bool isDownloadMedia = true, bool isAllowUnconfirmed = false)
        {
            return null;
        }

        /// <summary>
        /// Both region and queryCamState are ignored, so every combination of arguments gives the
        /// same null result.
        /// </summary>
        public List<Camera> GetCams(string region = null, bool queryCamState = false)
        {
            return null;
        }
    }
}
