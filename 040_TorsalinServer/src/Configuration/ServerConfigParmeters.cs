/*
 * Holds the constant key names under which server-level configuration settings are stored.
 */
namespace Torsalin.Server.Configuration
{
    public class ServerConfigParmeters
    {
        public const string ConfigEncodingString = "ConfigEncoding";
        public const string ConfigPersistenceTypeString = "ConfigPersistenceType";
        public const string FileSystemBlockSizeString = "FileSystemBlockSize";
        public const string ConfigRepairOnStartString = "ConfigRepairOnStart";
    }
}
