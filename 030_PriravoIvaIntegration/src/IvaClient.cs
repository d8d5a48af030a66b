/*
 * Pulls PDO records for a date range from an HTTP JSON service and turns them into IvaPdoRecord
 * values. The constructor loads settings and builds the HttpClient. GetPdos then logs in through
 * Authorize, pages through the PDO endpoint with Get, and maps each item with ConvertToRecord. Get
 * and Post share GetResult, which yields null on any failed status and clears the authorized flag
 * on a 401, so the next GetPdos call logs in again.
 */
using Priravo.Common.Iva;
using Priravo.Common.Model.Adjustments;
using Priravo.Iva.Integration.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;

namespace Priravo.Iva.Integration
{
    public class IvaClient : IIvaClient
    {
        bool isAuthorized;
        /// <summary>
        /// Stops Authorize from starting a second login while one is in progress; such a call just
        /// reports the current isAuthorized value.
        /// </summary>
        bool isAuthorizing;
        bool isConfirmation;

        readonly IvaAdjustmentModel adjustment;
        HttpClient client;


        const string AuthAddress = "api/auth/login";
        /// <summary>
        /// Pages are numbered from 1, and the dates are filled in already escaped.
        /// </summary>
        const string PdoAddress = "api/pdo?dateFrom={0}&dateTo={1}&page={2}";
        const string MediaAddress = "api/files/{0}";

        public IvaClient()
        {
            adjustment = new IvaAdjustmentModel();
            UpdateAdjustments();
        }

        public List<IvaPdoRecord> GetPdos(DateTime startDate, DateTime endDate)
        {
            if (!Authorize())
                return null;

            var result = new List<IvaPdoRecord>();
            // The loop runs until a page is empty or the count collected reaches Total. For
            // example, with 10 items per page and Total 25, pages 1 to 3 are fetched and the loop
            // stops because 25 >= 25.
            for (int page = 1; ; page++)
            {
                // The round-trip "o" format contains ':' and, for local times, '+', which would
                // otherwise be decoded as a space, so both dates are escaped.
                var response = Get<GetPdoResponse>(string.Format(PdoAddress, Uri.EscapeDataString(startDate.ToString("o")), Uri.EscapeDataString(endDate.ToString("o")), page));
                // A failed page discards every record gathered so far.
                if (response == null)
                    return null;
                if (response.Data == null || response.Data.Count == 0)
                    break;
                result.AddRange(response.Data.Select(ConvertToRecord));
                if (result.Count >= response.Total)
                    break;
            }
            return result;
        }

        string GetUrlToIvaMedia(Guid? id)
        {
            if (id == null)
                return null;
            // Because BaseAddress always ends with '/', the relative path is appended: a base
            // ending in /iva/ resolves to /iva/api/files/<id>.
            return new Uri(client.BaseAddress, string.Format(MediaAddress, id)).ToString();
        }

        void UpdateAdjustments()
        {
            RC.Get<IAdjustmentSaver>().Fill(adjustment);
            // On the first call client is still null; on later calls the old client and its
            // session cookie are dropped.
            client?.Dispose();
            var address = adjustment.HttpAddress ?? string.Empty;
            // Without the trailing slash, relative paths would replace the last segment of the
            // base path instead of following it.
            client = new HttpClient { BaseAddress = new Uri(address.EndsWith("/") ? address : address + "/") };
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // A fresh client carries no session, so the next request must log in again.
            isAuthorized = false;
        }

        T Get<T>(string addressWithPrms) where T:class
        {
            // Blocks synchronously on the request, and the response is disposed once its body has
            // been read.
            using (var response = client.GetAsync(addressWithPrms).Result)
                return GetResult<T>(response);
        }

        T Post<T>(string address,Dictionary<string,object> prms) where T : class
        {
            var content = new StringContent(JsonConvert.SerializeObject(prms), Encoding.UTF8, "application/json");
            using (var response = client.PostAsync(address, content).Result)
                return GetResult<T>(response);
        }

        T GetResult<T>(HttpResponseMessage response) where T : class
        {
            // Истёкшая сессия: при следующем запросе авторизуемся заново
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                isAuthorized = false;
            if (!response.IsSuccessStatusCode)
                return null;
            var text = response.Content.ReadAsStringAsync().Result;
            // A string result returns the raw body without JSON parsing; Authorize only checks
            // that it is non-null.
            if (typeof(T) == typeof(string))
                return text as T;
            return JsonConvert.DeserializeObject<T>(text);
        }

        bool Authorize()
        {
            // An existing session is reused, and a call made during a login returns false.
            if (isAuthorized || isAuthorizing)
                return isAuthorized;
            isAuthorizing = true;
            try
            {
                // ProductionId is never set here, so it is sent as null.
                var credentials = new Credentials { Username = adjustment.UserLogin, Password = adjustment.DecodedPassword };
                // Сессия сервера хранится в cookie HttpClient; ответ - подтверждение входа
                isConfirmation = Post<string>(AuthAddress, new Dictionary<string, object>
                {
                    { nameof(credentials.Username), credentials.Username },
                    { nameof(credentials.Password), credentials.Password },
                    { nameof(credentials.ProductionId), credentials.ProductionId }
                }) != null;
                isAuthorized = isConfirmation;
            }
            finally
            {
                // Resetting the flag in finally means an exception thrown by Post does not block
                // later login attempts.
                isAuthorizing = false;
            }
            return isAuthorized;
        }

        IvaPdoRecord ConvertToRecord(Model.Pdo p)
        {
            // Keeps only the most recently discovered media item; a null or empty list leaves
            // every media-based field null.
            var media = p.Media?.OrderByDescending(m => m.Discovered).FirstOrDefault();
            return new IvaPdoRecord
            {
                PdoId = p.PotentiallyDangerousObjectId,
                Discovered = p.Discovered,
                Latitude = (decimal?)p.Latitude,
                Longitude = (decimal?)p.Longitude,
                IsManual = p.IsManual,
                CameraName = media?.CameraName,
                PreviewUrl = media?.Preview,
                ImageUrl = GetUrlToIvaMedia(media?.PreviewFileStorageInfoId),
                VideoUrl = GetUrlToIvaMedia(media?.MediaFileStorageInfoId) ?? media?.Video
            };
        }
    }
}
