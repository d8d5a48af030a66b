using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    ///     Запросы загрузчика пожаров к серверу ИСДМ Вэб: авторизация и выборка пожаров
    /// </summary>
    public partial class ISDMFireWebReceiver
    {
        /// <summary>
        /// Ответы сервера на запросы пожаров (JSON), по одному на запрос
        /// </summary>
        public List<string> Fires { get; private set; }

        public DownloaderTypeEnum TaskType
        {
            get { return DownloaderTypeEnum.FiresDownload; }
        }

        public bool IsStopped
        {
            get { return isAborted; }
        }

        public int PersentDownload
        {
            get { return percent; }
        }

        public void StopDownload(bool byUser, string message)
        {
            Message = message;
            AbortDownload();
        }

        /// <summary>
        /// Авторизуется на первом отвечающем хосте из DownloadFiresHostNames (разделитель ";").
        /// Возвращает хост и cookie сессии, или null, если ни один хост не принял логин.
        /// </summary>
        private Tuple<string, string> GetValidAddresses()
        {
            if (string.IsNullOrWhiteSpace(DownloadFiresHostNames))
                return null;

            foreach (var host in DownloadFiresHostNames.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (isAborted)
                    return null;
                try
                {
                    string cookie;
                    Send(prot + "://" + host.Trim() + ":8080" + DownloadFiresLoginPath, PropPost, null, out cookie);
                    return Tuple.Create(host.Trim(), cookie);
                }
                catch (WebException ex)
                {
                    log.Warning("Хост " + host + " недоступен: " + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Выполняет запросы пожаров за период на хосте с cookie сессии. Null, если загрузка прервана.
        /// </summary>
        private List<string> GetFiresFromServer(string validDownloadAddress, string cookie)
        {
            var result = new List<string>();
            var queries = new List<string>(NeedQueryGet(validDownloadAddress));
            for (int i = 0; i < queries.Count; i++)
            {
                if (isAborted)
                    return null;
                if (showQr)
                    log.Info(queries[i]);
                string setCookie;
                var answer = Send(queries[i], null, cookie, out setCookie);
                if (!string.IsNullOrWhiteSpace(answer))
                    result.Add(answer);
                percent = (i + 1) * 100 / queries.Count;
            }
            Fires = result;
            Message = "Загружено ответов о пожарах: " + result.Count;
            return result;
        }

        /// <summary>
        /// GET (body == null) или POST JSON; возвращает ответ, в setCookie - cookie, выданный сервером.
        /// </summary>
        private string Send(string url, string body, string cookie, out string setCookie)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = timeToWaitResponce;
            if (proxy != null)
                request.Proxy = proxy;
            if (!string.IsNullOrEmpty(cookie))
                request.Headers[HttpRequestHeader.Cookie] = cookie;
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = "application/json";
                var bytes = Encoding.UTF8.GetBytes(body);
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                setCookie = response.Headers[HttpResponseHeader.SetCookie] ?? cookie;
                return reader.ReadToEnd();
            }
        }
    }
}
