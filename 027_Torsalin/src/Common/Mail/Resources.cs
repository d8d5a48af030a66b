namespace Torsalin.Common.Mail
{
    /// <summary>
    /// Ключи настроек почтового сервера, которые читает Mailer.
    /// </summary>
    internal static class Resources
    {
        public const string Server = "Server";
        public const string Port = "Port";
        public const string EnableSsl = "EnableSsl";
        public const string ClientEmail = "ClientEmail";
        public const string ClientPassword = "ClientPassword";
        public const string ClientDefaultTo = "ClientDefaultTo";
        public const string MaxSingleAttachSize = "MaxSingleAttachSize";
        public const string MaxAttachSize = "MaxAttachSize";
        public const string IsBodyHtml = "IsBodyHtml";
        public const string MailTimeout = "MailTimeout";
    }
}
