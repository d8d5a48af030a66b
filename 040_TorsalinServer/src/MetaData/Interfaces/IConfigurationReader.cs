using System.Xml.Linq;
using Torsalin.MetaData.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.Report;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Configuration.DOD;

namespace Torsalin.Server.MetaData.Interfaces
{
  /// <summary>
  /// Интерфейс предназначен для преобразования XML-файлов в объекты.
  /// </summary>
  public interface IConfigurationReader
  {
    /// <summary>
    /// Builds a configuration object from an XML element. The user is passed so the result can
    /// depend on who requests it.
    /// </summary>
    IConfiguration Get(XElement elem, IUser user);
  }
}
