using Priravo.Common.Iva;
using Priravo.Common.Model.Adjustments;
using Priravo.Iva.Integration.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Priravo.Iva.Integration
{
    /// <summary>
    /// Client for the video-monitoring service, exposed through IIvaClient so callers can depend on
    /// the interface.
    /// </summary>
    public class IvaClient : IIvaClient
    {
        bool isAuthorized;
        bool isAuthorizing;
        bool isConfirmation;

        readonly IvaAdjustmentModel adjustment;
        HttpClient client;


        public IvaClient()
        {
        }

        /// <summary>
        /// Callers must handle a null list as well as an empty one.
        /// </summary>
        public List<IvaPdoRecord> GetPdos(DateTime startDate, DateTime endDate)
        {
            return null;
        }

        /// <summary>
        /// The id is nullable, so a media URL may be requested without an id.
        /// </summary>
        string GetUrlToIvaMedia(Guid? id)
        {
            return null;
        }

        void UpdateAdjustments()
        {
        }

        /// <summary>
        /// The class constraint lets these helpers return null when there is no result.
        /// </summary>
        T Get<T>(string addressWithPrms) where T:class
        {
            return null;
        }

        T Post<T>(string address,Dictionary<string,object> prms) where T : class
        {
            return null;
        }

        T GetResult<T>(HttpResponseMessage response) where T : class
        {
            return null;
        }

        bool Authorize()
        {
            return true;
        }

        IvaPdoRecord ConvertToRecord(Model.Pdo p)
        {
            return null;
        }
    }
}
