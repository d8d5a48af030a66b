/*
 * Declares one transform that takes a raw configuration and a user and returns a configuration.
 */
using Torsalin.Interfaces.Environment;

namespace Torsalin.Server.MetaData.Interfaces
{
    public interface IConfigurationPermissionFilter
    {
        Torsalin.MetaData.Interfaces.IConfiguration Transform(Torsalin.MetaData.Interfaces.IConfiguration configurationRaw, IUser user);
    }
}
