using System.Diagnostics;

namespace Torsalin.Browser.Models
{
    /// <summary>
    /// Открывает адрес во внешнем браузере
    /// </summary>
    public class Browse
    {
        /// <summary>Адрес; без него открывается адрес справки из настроек (ключ helpUrl)</summary>
        public string Url { get; set; }

        public void Edit(bool modal)
        {
            var url = string.IsNullOrEmpty(Url) ? System.Configuration.ConfigurationManager.AppSettings["helpUrl"] : Url;
            if (!string.IsNullOrEmpty(url))
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        public void ExecuteMyAction()
        {
            Edit(false);
        }
    }
}
