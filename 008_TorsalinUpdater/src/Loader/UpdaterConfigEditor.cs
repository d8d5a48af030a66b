/*
 * Parses an XML configuration string and reads five named settings from the root's parameter
 * elements. Configure then writes new values into those same elements, falling back to the values
 * read at construction for any null or empty argument. It returns the document as text. The parsed
 * document is edited in place, so each call builds on the previous edits, while the fallback
 * fields keep the constructor's values.
 */
using System;
using System.Xml;
using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;

namespace Torsalin.Updater.Loader
{
    public class UpdaterConfigEditor
    {

        /// <summary>
        /// Null when no parameter with the matching name exists. Only the constructor sets these
        /// fields; Configure reads them but never updates them.
        /// </summary>
        private string _updateServer = null;
        private string _authLogin = null;
        private string _authPass = null;
        private string _updaterServiceName = null;
        private string _authServiceName = null;

        private XmlDocument _xmlDocument;

        public UpdaterConfigEditor(string configString)
        {
            try
            {
                _xmlDocument = new XmlDocument();
                // With no resolver, loading the XML never fetches external DTDs or entities.
                _xmlDocument.XmlResolver = null;
                _xmlDocument.LoadXml(configString);

                // The document element counts as the root; a leading XML declaration or comment
                // is skipped, and without a root element no values are read at all.
                var root=_xmlDocument.DocumentElement;
                if (root != null)
                {
                    // The relative path matches only direct children named parameter, not deeper
                    // descendants.
                    XmlNodeList nodes = root.SelectNodes("parameter");

                    if (nodes != null)
                        foreach (XmlElement parameter in nodes)
                        {
                            // If several elements share a name, the last one read wins.
                            if (String.Equals(parameter.GetAttribute("name"), "UpdateServer"))
                                _updateServer = parameter.GetAttribute("value");

                            if (String.Equals(parameter.GetAttribute("name"), "UpdateService"))
                                _updaterServiceName = parameter.GetAttribute("value");

                            if (String.Equals(parameter.GetAttribute("name"), "AuthService"))
                                _authServiceName = parameter.GetAttribute("value");

                            if (String.Equals(parameter.GetAttribute("name"), "AuthLogin"))
                                _authLogin = parameter.GetAttribute("value");

                            if (String.Equals(parameter.GetAttribute("name"), "AuthPassword"))
                                _authPass = parameter.GetAttribute("value");
                        }
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);

                // Every parse or read failure becomes the same InvalidOperationException after
                // logging, and the original exception is not attached.
                throw new InvalidOperationException("Ошибка разбора конфигурации UpdaterTask");
            }
        }

        public string Configure(string updateServer, string authLogin, string authPass, string updaterServiceName, string authServiceName)
        {
            try
            {
                // For example, Configure(null, "user", "", null, null) keeps the stored server,
                // password and service names and replaces only the login.
                if (String.IsNullOrEmpty(updateServer))
                    updateServer = _updateServer;
                if (String.IsNullOrEmpty(authLogin))
                    authLogin = _authLogin;
                if (String.IsNullOrEmpty(authPass))
                    authPass = _authPass;
                if (String.IsNullOrEmpty(updaterServiceName))
                    updaterServiceName = _updaterServiceName;
                if (String.IsNullOrEmpty(authServiceName))
                    authServiceName = _authServiceName;

                var root = _xmlDocument.DocumentElement;
                if (root != null)
                {
                    XmlNodeList nodes = root.SelectNodes("parameter");

                    if (nodes != null)
                        foreach (XmlElement parameter in nodes)
                        {
                            // Every element with the matching name gets the value. A name missing
                            // from the document is not added, so the output contains only the
                            // parameters already present.
                            if (String.Equals(parameter.GetAttribute("name"), "UpdateServer"))
                                parameter.SetAttribute("value", updateServer);

                            if (String.Equals(parameter.GetAttribute("name"), "UpdateService"))
                                parameter.SetAttribute("value", updaterServiceName);

                            if (String.Equals(parameter.GetAttribute("name"), "AuthService"))
                                parameter.SetAttribute("value", authServiceName);

                            if (String.Equals(parameter.GetAttribute("name"), "AuthLogin"))
                                parameter.SetAttribute("value", authLogin);

                            if (String.Equals(parameter.GetAttribute("name"), "AuthPassword"))
                                parameter.SetAttribute("value", authPass);
                        }
                }

                // InnerXml serializes the whole edited document, including any declaration.
                return _xmlDocument.InnerXml;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
            }

            // Unlike the constructor, a failure here is logged and reported only as an empty
            // string, not as an exception.
            return string.Empty;
        }

    }

}
