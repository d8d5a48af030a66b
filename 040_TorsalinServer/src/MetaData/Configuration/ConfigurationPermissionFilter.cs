/*
 * Implements IConfigurationPermissionFilter, whose Transform takes a raw configuration and a user.
 * Every method in the class, the private static arrangement helpers included, returns null without
 * reading its arguments.
 */
namespace Torsalin.Server.MetaData.Configuration
{
  using Data.Common.Model;
  using Torsalin.Enums;
  using Torsalin.Interfaces.Environment;
  using Torsalin.MetaData.Configuration;
  using Torsalin.MetaData.Configuration.Arrangement;
  using Torsalin.MetaData.Configuration.Editor;
  using Torsalin.MetaData.Interfaces;
  using Torsalin.Server.MetaData.Interfaces;
  using System;
  using System.Collections.Generic;
  
  public class ConfigurationPermissionFilter : IConfigurationPermissionFilter
  {
    /// <summary>
    /// Neither configurationRaw nor user is read, so the result is null whatever they hold, even
    /// when either is null.
    /// </summary>
    public IConfiguration Transform(IConfiguration configurationRaw, IUser user)
    {
      return null;
    }

    private static ArrangementItem cloneItemAndFilterRoleChild(dynamic configurationArrangement, dynamic mainArrangementElement, dynamic user)
    {
        return null;
    }

    private static ArrangementItem cloneItemAndFilterALSChild(dynamic configurationArrangement, dynamic mainArrangementElement, dynamic user, List<AccessList> als)
    {
        return null;
    }

    private static ArrangementItem findItem(dynamic parent, Guid guid)
    {
        return null;
    }

    private static ArrangementItem cloneItemAndFilterSystemChild(dynamic configurationArrangement)
    {
        return null;
    }
  }
}
