using System;

namespace ELNOVIK.Migrator.Framework.Loggers
{
    /// <summary>
    /// Where the runner writes what it applies, reverts and fails on.
    /// </summary>
    public interface IMigrationLogger
    {
        void Info(string message);

        void Error(string message, Exception exception);
    }
}
