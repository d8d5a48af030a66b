using System;

namespace ELNOVIK.Migrator.Framework
{
    /// <summary>
    /// One step of a database update; the runner sets Database before Apply or Revert.
    /// </summary>
    public interface IMigration
    {
        ITransformationProvider Database { get; set; }

        string Name { get; }

        void Apply();

        void Revert();
    }

    /// <summary>
    /// Base for migrations that keep only Apply and Revert of their own.
    /// </summary>
    public abstract class Migration : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public virtual string Name
        {
            get { return GetType().Name; }
        }

        public abstract void Apply();

        public abstract void Revert();
    }

    /// <summary>
    /// Marks a migration class with its version inside its assembly's key; Ignore keeps it from running.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MigrationAttribute : Attribute
    {
        public MigrationAttribute(long version)
        {
            Version = version;
        }

        public long Version { get; private set; }

        public bool Ignore { get; set; }
    }

    /// <summary>
    /// A migration of another key (or of the same) that must be applied before this one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequiredMigrationAttribute : Attribute
    {
        public RequiredMigrationAttribute(string key, long version)
        {
            Key = key;
            Version = version;
        }

        public string Key { get; private set; }

        public long Version { get; private set; }
    }

    /// <summary>
    /// The key under which an assembly's migrations record their versions (e.g. "Common", "Yasen").
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class MigrationAssemblyAttribute : Attribute
    {
        public MigrationAssemblyAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }

    /// <summary>
    /// Raised when migrations cannot be run as asked (a missing required migration or version).
    /// </summary>
    public class MigrationException : Exception
    {
        public MigrationException(string message, Exception inner = null)
            : base(message, inner)
        {
        }
    }
}
