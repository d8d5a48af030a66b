/*
 * Reads the updater's XML configuration once, when the object is built, into lookup tables keyed
 * by program name: the program directory, its data source and its closed update group. It also
 * keeps one authentication source and group for IAS. Callers then ask for a program's update
 * description. The version-aware GetProgramUpdateInfo first picks a version file from the program
 * directory, and ReadProgramConfig loads that file, picks the identity entry for the login and
 * fills a SystemUpdateInfo. Constructor errors are logged, not thrown, so an instance may hold
 * empty or partly filled tables. Lookups return null for unknown programs or missing files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Torsalin.Common.Logging;
using Torsalin.Updater.Loader.UpdateSystem;
using Torsalin.Updater.Service;

namespace Torsalin.Updater.Service
{
    /// <summary>
    /// метод используется для разбора конфиг файла
    /// </summary>
    public class UpdaterConfigurator:IUpdaterConfigurator
    {
        /// <summary>
        /// После чтения конфига, требуемая роль пользователя для открытия сервиса
        /// </summary>
        public string NeedUserRole { get; set; }
        /// <summary>
        /// Maps program name to its codebase directory, relative to the current working directory.
        /// Its keys decide which programs are known; every lookup checks this table first.
        /// </summary>
        private readonly Dictionary<string, string> _allPrograms = new Dictionary<string, string>(); 
        /// <summary>
        /// Both IAS values come from the last IASAuthSource element parsed. They stay null when
        /// there is none.
        /// </summary>
        private string _iasAuthSource;
        private string _iasCloseGroup;

        /// <summary>
        /// Data source per program, stored as an empty string when the DataSource attribute is
        /// absent.
        /// </summary>
        private readonly Dictionary<string, string> _programDataSource = new Dictionary<string, string>();
        /// <summary>
        /// Closed update group per program, stored as an empty string when absent.
        /// ReadProgramConfig copies it into ExcludeClientGroup.
        /// </summary>
        private readonly Dictionary<string, string> _programClosedUpdateGroup = new Dictionary<string, string>();

        /// <summary>
        /// Наименование с версией файла для поиска рекомендованной версии
        /// </summary>
        private const string constRecommendedXml = "RecommendedVersion.xml";

        /// <summary>
        /// Тэг со значением рекомендованной версии
        /// </summary>
        private const string constRecommendedVersion = "RecommendedVersion";

        /// <summary>
        /// логгер
        /// </summary>
        private Logger _log;

        /// <summary>
        /// В контсруктор передается логгер и xml конфиг
        /// </summary>
        public UpdaterConfigurator(XmlElement configuration, Logger logger)
        {
            // Checked outside the try because the catch block below needs a logger to report
            // parsing failures.
            if(logger == null) 
                throw  new ArgumentNullException("logger");
            try
            {
                // Assigned before parsing so that an exception thrown from ParseConfigXml can be
                // logged.
                _log = logger;
                ParseConfigXml(configuration);
            }
            catch(Exception exp)
            {
                // Errors are swallowed, so construction always succeeds once a logger is given. A
                // null or malformed configuration leaves no programs, or only those parsed before
                // the failure.
                _log.Error(exp);
            }
        }

        /// <summary>
        /// Метод для разбора конфиг файла
        /// </summary>
        private void ParseConfigXml(XmlElement xmlElement)
        {
            // A null element reaches the else branch and throws InvalidOperationException, which
            // the constructor logs.
            if(xmlElement!=null)
            {
                // The XPath is relative to the given element. Each UpdatingPrograms/identity child
                // describes one program.
                var programs = xmlElement.SelectNodes("UpdatingPrograms/identity");
                if(programs!=null)
                {
                    foreach (XmlNode item in programs)
                    {
                        if(item.Attributes!=null)
                        {
                            // Name and codebase are required. A missing one throws, and parsing of
                            // every later entry and of IASAuthSource stops.
                            var progName = item.Attributes["Name"].Value;
                            var progPath = item.Attributes["codebase"].Value;
                            var progDataSource = item.Attributes["DataSource"] == null ? ""
                                : item.Attributes["DataSource"].Value;
                            var programClosedGroup = item.Attributes["ClosedUpdateGroup"] == null ? ""
                                : item.Attributes["ClosedUpdateGroup"].Value;
                            // A repeated Name makes this first Add throw, so the three tables stay
                            // in step for the entries already read, but parsing stops at the
                            // duplicate.
                            _programClosedUpdateGroup.Add(progName, programClosedGroup);
                            _allPrograms.Add(progName,progPath);
                            _programDataSource.Add(progName, progDataSource);
                        }
                    }
                }

                // Every IASAuthSource element overwrites the two fields, so the last one wins.
                programs = xmlElement.SelectNodes("IASAuthSource");
                if(programs!=null)
                {
                    foreach (XmlNode item in programs)
                    {
                        if(item.Attributes!=null)
                        {
                            // Both attributes are required here; a missing one throws and is
                            // logged by the constructor.
                            _iasAuthSource = item.Attributes["value"].Value;
                            _iasCloseGroup = item.Attributes["ClosedUpdateGroup"].Value;
                        }
                    }
                }
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Метод для разбора конфиг файла
        /// </summary>
        /// <param name="programName">наименование обновляемого ПО</param>
        /// <param name="login">роль под которой подключается пользователь к серверу</param>
        private SystemUpdateInfo ReadProgramConfig(string programName, string login, string configFileName = "config.xml")
        {
            // An unknown program returns null before any file access.
            if(!_allPrograms.ContainsKey(programName))
                return null;

            var programDescriptionForUpdater = new SystemUpdateInfo();

            var xmlDocument = new XmlDocument();
            // Example: current directory C:\svc, codebase "ProgA" and file "1.2.0.xml" give
            // C:\svc\ProgA\1.2.0.xml.
            var pathToConfFile = Path.Combine(Directory.GetCurrentDirectory(), _allPrograms[programName], configFileName);

            if(!File.Exists(pathToConfFile))
            {
                _log.Debug(string.Format("Не найден файл конфигурации обновления. programName={0} login={1} Путь={2}",
                                         programName, login, pathToConfFile));
                return null;
            }
            xmlDocument.Load(pathToConfFile);

            // Identity entries are chosen in two passes. The first pass checks whether any entry's
            // "for" attribute equals the login, with a case-sensitive comparison. If one does, the
            // first such entry is taken. If none does, the first entry with no "for" attribute is
            // taken, and if there is no such entry node stays null.
            var nodeList = xmlDocument.SelectNodes("configuration/identity");
            bool find = false;
            XmlNode node = null;
            if(nodeList!=null)
            {
                foreach (var item in nodeList)
                {
                    var nd = item as XmlNode;
                    if(nd.Attributes["for"]!=null && nd.Attributes["for"].Value == login)
                    {
                        find = true;
                    }
                }
                if(find)
                {
                    foreach (var item in nodeList)
                    {
                        var nd = item as XmlNode;
                        if(nd.Attributes["for"]!=null && nd.Attributes["for"].Value == login)
                        {
                            node = nd;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (var item in nodeList)
                    {
                        var nd = item as XmlNode;
                        if(nd.Attributes["for"]==null)
                        {
                            node = nd;
                            break;
                        }
                    }
                }
            }
            // Set before branching because both branches build UpdatePath from it.
            programDescriptionForUpdater.ProgramDirectory = _allPrograms[programName];
            if(node!=null)
            {
                // A matched entry without a version attribute makes the whole lookup return null.
                var attrLastVersion = node.Attributes["version"];
                if (attrLastVersion == null)
                    return null;
                programDescriptionForUpdater.LastVersion = attrLastVersion.Value;
                // Example: ProgramDirectory "ProgA" and version "2.1" with no source attribute
                // give UpdatePath C:\svc\ProgA\2.1. A source attribute replaces the version as the
                // last part of the path.
                programDescriptionForUpdater.UpdatePath = Path.Combine(Directory.GetCurrentDirectory(),
                                                                       programDescriptionForUpdater.ProgramDirectory,
                                                                       node.Attributes["source"] != null ? node.Attributes["source"].Value : programDescriptionForUpdater.LastVersion);
            }
            else
            {
                // With no matched entry, the version is the file name without ".xml" (for example
                // "3.0.1.xml" gives "3.0.1"), and UpdatePath is the program directory itself.
                programDescriptionForUpdater.LastVersion = configFileName.Replace(".xml", "");
                programDescriptionForUpdater.UpdatePath = Path.Combine(Directory.GetCurrentDirectory(),
                                                                       programDescriptionForUpdater.ProgramDirectory);
            }
            // The root configuration element is required; without it null is returned even though
            // a version was found.
            node = xmlDocument.SelectSingleNode("configuration");
            if (node == null)
                return null;
            // Only the first filesToDelete element is read. Each folder or file child adds the
            // value of its first attribute with the matching object type. Children with other
            // names are ignored.
            if(node.SelectNodes("filesToDelete").Count>0)
            {
                foreach (XmlElement item in node.SelectNodes("filesToDelete")[0].ChildNodes.OfType<XmlElement>())
                {
                    if(item.Name == "folder")
                    {
                        programDescriptionForUpdater.FilesToDelete.Add(item.Attributes[0].Value,ObjectTypes.Folder);
                    }
                    if(item.Name == "file")
                    {
                        programDescriptionForUpdater.FilesToDelete.Add(item.Attributes[0].Value,ObjectTypes.File);
                    }
                }
            }
            // Same rule as filesToDelete, feeding the list of objects an update must not replace.
            if(node.SelectNodes("notReplaceObject").Count>0)
            {
                foreach (XmlElement item in node.SelectNodes("notReplaceObject")[0].ChildNodes.OfType<XmlElement>())
                {
                    if(item.Name == "folder")
                    {
                        programDescriptionForUpdater.NotReplaceObject.Add(item.Attributes[0].Value,ObjectTypes.Folder);
                    }
                    if(item.Name == "file")
                    {
                        programDescriptionForUpdater.NotReplaceObject.Add(item.Attributes[0].Value,ObjectTypes.File);
                    }
                }
            }
            // The ContainsKey checks fall back to empty strings, so these two properties are never
            // null here.
            programDescriptionForUpdater.DataSource = _programDataSource.ContainsKey(programName) ? _programDataSource[programName] : "";
            programDescriptionForUpdater.ExcludeClientGroup = _programClosedUpdateGroup.ContainsKey(programName)
                                                                  ? _programClosedUpdateGroup[programName]
                                                                  : "";
            return programDescriptionForUpdater;
        }

        /// <summary>
        /// Информация о программе
        /// </summary>
        public SystemUpdateInfo GetProgramUpdateInfo(string programName, string login)
        {
            // Exceptions from reading or parsing config.xml are logged and turned into a null
            // result.
            try
            {
                // Reads the fixed file config.xml. When no identity entry matches, LastVersion
                // becomes "config", taken from this file name.
                return ReadProgramConfig(programName, login, "config.xml");
            }
            catch (Exception exp)
            {
                _log.Error(exp);
            }
            return null;
        }

        /// <summary>
        /// Все обновляемые продукты
        /// </summary>
        public List<string> GetAllUpdatingPrograms()
        {
            // Keys come back in the dictionary's enumeration order.
            return _allPrograms.Select(program => program.Key).ToList();
        }

        public string GetProgramDataSource(string programName)
        {
            // Returns null for an unknown program, unlike ReadProgramConfig, which stores an empty
            // string in that case.
            return _programDataSource.Where(x => x.Key == programName).Select(x => x.Value).FirstOrDefault();
        }

        /// <summary>
        /// Значения для аутентификации к IAS
        /// </summary>
        public string[] GetIasAuthParametr()
        {
            // Index 0 is the auth source and index 1 the closed group. Both are null if no
            // IASAuthSource element was parsed.
            return new[] {_iasAuthSource, _iasCloseGroup}; ;
        }

        /// <summary>
        /// Информация о программе
        /// </summary>
        public SystemUpdateInfo GetProgramUpdateInfo(string programName, Version currentVersion, string login)
        {
            // Set only when the recommended version is used instead of the newest one; copied into
            // notLastButStable at the end.
            var stable = false;
            try
            {
                if(!_allPrograms.ContainsKey(programName))
                    return null;
                var updatePath = _allPrograms[programName];
                var lastVersion = currentVersion.ToString();

                var pathToX = Path.Combine(Directory.GetCurrentDirectory(), updatePath);
                if(Directory.Exists(pathToX))
                {
                    // Only top-level files are listed, and only their names are kept.
                    var allFile = Directory.EnumerateFiles(pathToX).Select(s => new FileInfo(s)).Select(h => h.Name).ToList();
                    Version curValue = new Version();
                    List<string> allXml = allFile.Where(w => w.EndsWith(".xml")).ToList();
                    // Only names whose part before ".xml" parses as a Version count. So config.xml
                    // and RecommendedVersion.xml are left out. Example: "1.9.xml" and "1.10.xml"
                    // give versions 1.9 and 1.10.
                    List<Version> allVerFolder = allXml.Where(w => Version.TryParse(w.Replace(".xml", ""), out curValue))
                        .Select(r => Version.Parse(r.Replace(".xml", ""))).ToList();
                    if (allVerFolder.Count() > 0)
                    {
                        // Max compares versions field by field, so 1.10 beats 1.9 even though it
                        // sorts lower as text.
                        lastVersion = allVerFolder.Max().ToString();

                        // The file name is matched without regard to case.
                        if(allXml.Any(k=>k.ToLower() ==  constRecommendedXml.ToLower()))
                        {
                            // Element on the document finds only a root element named
                            // RecommendedVersion; any other root gives null.
                            var lastVersionElement = XDocument.Load(Path.Combine(pathToX, constRecommendedXml)).Element(constRecommendedVersion);
                            if (lastVersionElement != null)
                            {
                                var verAttr = lastVersionElement.Attribute("Version");
                                // The recommended version is used only if a matching
                                // "<version>.xml" exists in the same directory. Example:
                                // Version="1.9" with 1.9.xml present selects 1.9 over 1.10;
                                // without 1.9.xml the newest, 1.10, stays.
                                if (verAttr != null && allXml.Any(u => u.ToLower() ==  string.Format("{0}.xml", verAttr.Value).ToLower()))
                                {
                                    lastVersion = verAttr.Value;
                                    stable = true;
                                }
                            }
                        }
                    }
                }

                // The chosen version names the file, so its identity entry supplies LastVersion
                // and UpdatePath for that version.
                var programDescriptionForUpdater = ReadProgramConfig(programName, login, string.Format("{0}.xml", lastVersion));
                if(stable)
                {
                    programDescriptionForUpdater.notLastButStable = true;
                }
                return programDescriptionForUpdater;
            }
            catch (Exception exp)
            {
                _log.Error(exp);
            }
            return null;
        }
    }
}
