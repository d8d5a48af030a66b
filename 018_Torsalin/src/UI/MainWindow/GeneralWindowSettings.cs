using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Torsalin.UI.MainWindow
{
    /// <summary>
    /// Настройки главного окна: из файла конфигурации приложения (appSettings) и на время работы
    /// </summary>
    internal static class Settings
    {
        /// <summary>Старый интерфейс: без подтверждения выхода (ключ LegacyUI)</summary>
        public static bool Legacy
        {
            get { return string.Equals(ConfigurationManager.AppSettings["LegacyUI"], "true", StringComparison.OrdinalIgnoreCase); }
        }

        public static LocalSettings Local { get; } = new LocalSettings();

        public static LocalConfigSettings LocalConfig { get; } = new LocalConfigSettings();

        /// <summary>Поведение окна (ключ Behaviors: имена BehaviorType через запятую)</summary>
        public class Behaviors
        {
            public List<BehaviorType> Value { get; } = (ConfigurationManager.AppSettings["Behaviors"] ?? string.Empty)
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => (BehaviorType)Enum.Parse(typeof(BehaviorType), x.Trim())).ToList();
        }

        public static class Config
        {
            public static T Get<T>() where T : new()
            {
                return new T();
            }
        }
    }

    /// <summary>Состояние ленты на время работы</summary>
    public class LocalSettings
    {
        public bool RibbonCollapsed { get; set; }

        public bool RibbonBarVisible { get; set; } = true;
    }

    public class LocalConfigSettings
    {
        /// <summary>Адрес службы телеметрии (ключ TelemUrl); пустой - аудит не отправляется</summary>
        public string TelemUrl
        {
            get { return ConfigurationManager.AppSettings["TelemUrl"] ?? string.Empty; }
        }

        public string Name
        {
            get { return ConfigurationManager.AppSettings["ApplicationName"] ?? AppDomain.CurrentDomain.FriendlyName; }
        }
    }

    public enum BehaviorType
    {
        /// <summary>Спрашивать подтверждение при закрытии главного окна</summary>
        ExitWhenCloseFrameWindow
    }

    internal static class Inc
    {
        public const string Message_Calculation_Termination = "Завершить работу приложения?";
        public const string Confirmation = "Подтверждение";
    }

    /// <summary>Событие аудита главного окна для службы телеметрии</summary>
    public class AuditEvents
    {
        public DateTime Timestamp { get; set; }
        public string UserName { get; set; }
        public string ApplicationUID { get; set; }
        public string ProductName { get; set; }
        public string Status { get; set; }

        /// <summary>Отправляет событие JSON-ом (POST) на baseUrl/path и возвращает код ответа</summary>
        public PostResult PostToWebService(string baseUrl, string path)
        {
            var request = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(baseUrl), path));
            request.Method = "POST";
            request.ContentType = "application/json";
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this));
            using (var stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    return new PostResult { Code = (int)response.StatusCode };
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                return new PostResult { Code = (int)response.StatusCode };
            }
        }

        public class PostResult
        {
            public int Code { get; set; }
        }
    }
}
