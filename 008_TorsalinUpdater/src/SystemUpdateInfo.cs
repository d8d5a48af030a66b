/*
 * Holds update settings: program and update paths, last version, data source, and maps from object
 * names to ObjectTypes for deleting or keeping; both maps start empty.
 */
using System.Collections.Generic;

namespace Torsalin.Updater
{
    public class SystemUpdateInfo
    {
        public string ProgramDirectory;
        public string UpdatePath;
        public string LastVersion;
        public string ExcludeClientGroup;
        public Dictionary<string, ObjectTypes> FilesToDelete = new Dictionary<string, ObjectTypes>();
        public Dictionary<string, ObjectTypes> NotReplaceObject = new Dictionary<string, ObjectTypes>();
        public string DataSource;
        public bool notLastButStable;
    }
}
