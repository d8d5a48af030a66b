using System;
using Torsalin.MetaData.Configuration;
using System.Xml.Linq;
using Torsalin.MetaData.Configuration.Editor;

namespace Torsalin.Server.MetaData.Interfaces
{
    /// <summary>
    /// Интерфейс предназначен для хранения списка файлов с описанием представления,
    /// поиска файла описания представления в списке и выдачи соответствующего XML-узла.
    /// </summary>
    public interface IConfigurationFinder
    {
        /// <summary>
        /// Finds the XML node for a named configuration of a DOD for the given consumer type.
        /// </summary>
        XElement Get(ConfigurationConsumerType consumer, string dodName, string configurationName);

        XElement GetDodNode(string name);

        XElement GetDodViewNode(string name);

        XElement GetEditorNode(string name);

        /// <summary>
        /// Finds the editor of the given kind for a DOD, rather than looking it up by the editor's
        /// own name.
        /// </summary>
        XElement GetEditorNode(String dodName, EditorKind editorKind);

        XElement GetReportNode(string name);

        XElement GetPartNode(string name);
    }
}
