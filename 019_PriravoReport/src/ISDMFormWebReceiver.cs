/*
 * Downloads a report form over HTTP for a set of query parameters, saves the returned HTML to a
 * uniquely named temp file and returns it. The constructor captures credentials, proxy and
 * parameters, and GetFormFromServerAndShow builds the GET query from them and blocks until the
 * download ends, then also posts the credentials and parameters to the same address.
 * AbortDownload, called from another thread, sets a flag that the wait and the result handling
 * check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Cache;

namespace Priravo.Report
{
    public class ISDMFormWebReceiver
    {
        private string _url;
        private string _urlLogin, _urlEnd;
        private WebProxy _proxy;
        private string _login;
        private string _password;
        private bool _abortDownload;
        private int _timeToWaitResponce;
        private Dictionary<string, List<string>> _params;
        /// <summary>
        /// Each parameter becomes key=value with its values comma-joined and escaped, e.g. login ab
        /// with {a:[1,2], b:[3]} gives &amp;login=ab&amp;params=a=1%2C2&amp;b=3.
        /// </summary>
        private string NeedQueryGET { get { return String.Format("{0}&params={1}", _urlLogin, String.Join("&", _params.Select(p => p.Key + "=" + Uri.EscapeDataString(String.Join(",", p.Value))))); } }
        /// <summary>
        /// Null login or password are sent as empty values.
        /// </summary>
        private string NeedQueryPOST { get { return  String.Format("login={0}&password={1}&transfer=auto&{2}", Uri.EscapeDataString(_login ?? String.Empty), Uri.EscapeDataString(_password ?? String.Empty), String.Join("&", _params.Select(p => p.Key + "=" + Uri.EscapeDataString(String.Join(",", p.Value))))); } }
        public string Login { get { return _login; } }
        public string Password { get { return _password; } }
        public WebProxy Proxy { get { return _proxy; } }
        public bool IsAbort { get { return _abortDownload; } }
        public ISDMFormWebReceiver(string login, string password, WebProxy proxy, Dictionary<string, List<string>> parameters)
        {
            // Both queries are appended to this base address.
            _url = System.Configuration.ConfigurationManager.AppSettings["URLGenForm"];
            _urlEnd = "&layout=ticket";
            _login = login;
            _password = password;
            _urlLogin = "&login=" + Uri.EscapeDataString(login ?? String.Empty);
            _proxy = proxy;
            _abortDownload = false;
            _timeToWaitResponce = 300000;//5 мин ожидания
            _params = parameters;
        }
        public string GetFormFromServerAndShow()
        {
            // With no parameters nothing is requested.
            if (_params.Count == 0) return String.Empty;

            string urlCombined = _url + NeedQueryGET; ;

            NetworkCredential credentials = null;
           
            WebClient wc = new WebClient();
            wc.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);//перечитывать каждый раз из сети
            wc.Proxy = _proxy;
            wc.Credentials = credentials;
            wc.Encoding = Encoding.UTF8;
            wc.Headers.Add(HttpRequestHeader.ContentType, "application/x-www-form-urlencoded");

            IAsyncResult asyncResult = wc.DownloadDataTaskAsync(new Uri(urlCombined));
            Console.WriteLine("Download started!");

            // WaitOne returns on completion or after five minutes, so an abort is noticed only
            // then; the loop ends only on completion or abort.
            while (!_abortDownload && !asyncResult.IsCompleted)//Основной цикл!
            {
                asyncResult.AsyncWaitHandle.WaitOne(_timeToWaitResponce * 1, true);
                if (asyncResult.IsCompleted) break;
                Thread.Sleep(0);
            }
            
            string html = String.Empty;
            if (asyncResult.IsCompleted && !_abortDownload)
            {
                byte[] retData = ((Task<byte[]>)asyncResult).Result;
                html=Encoding.UTF8.GetString(retData);
                string fileName;
                // The template paths only choose the temp file name, by whether the page contains
                // ConsoleReportViewer.
                if (html.Contains("ConsoleReportViewer"))
                    fileName = GenerateFileName(@"ReportTemplates\ReportConsole.html", String.Empty);
                else fileName = GenerateFileName(@"ReportTemplates\REPORTS_96_2_Осмотр_ручной_.html", String.Empty);
                
                //Не знаю почему, но лучше отдать браузеру методом POST (через Form), при этом указав в заголовке contentType="application/x-www-form-urlencoded"
                wc.UploadStringAsync(new Uri(_url + _urlLogin), "POST", NeedQueryPOST);
                
                using (var sw = new StreamWriter(@fileName, false, Encoding.UTF8))
                {
                    sw.WriteLine(@html);
                }
            }
            else
            {
                // Reached only on abort, since otherwise the loop ended with a completed download;
                // on the success path the client still carries the pending POST.
                wc.Dispose();
            }
            if (_abortDownload)
            {
                try
                {
                    // Only a faulted download is logged; the exception is caught at once.
                    Task<byte[]> task = (Task<byte[]>)asyncResult;
                    if (task.IsFaulted) throw task.Exception;
                }
                catch(Exception e)
                {
                    Console.WriteLine("Ошибка соединения сервера {0}", e.Message);
                }
                // Aborted calls return this fixed literal instead of page content.
                html = "browser.change.location({0})";
            }
            Console.WriteLine("Download Finished!");
            
            return html;
        }
        private string GenerateFileName(string templateFileName, string location)
        {

            // Takes the part after the first backslash, so the path needs one:
            // ReportTemplates\ReportConsole.html gives ReportConsole.html.
            String fileName = templateFileName.Split('\\')[1];
            string ret = System.IO.Path.GetTempPath() + fileName;
            int i = 1;
            while (File.Exists(@ret))
            {
                // The counter follows the whole name, extension included: ReportConsole.html(1),
                // then ReportConsole.html(2).
                ret = System.IO.Path.GetTempPath() + String.Format(@"{0}({1})", fileName, i++);
            }
            return @ret;
        }

        public void AbortDownload()
        {
            // Only sets the flag; the running download is not cancelled.
            _abortDownload = true;
        }
    }
}
