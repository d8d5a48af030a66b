using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Torsalin.Common.Helpers
{
    /// <summary>
    /// Reflection and sequence helpers of the server updater.
    /// </summary>
    public static class UpdaterExtensions
    {
        /// <summary>
        /// Calls the public static method of the type whose parameters take the arguments.
        /// </summary>
        public static object InvokeStatic(this Type type, string methodName, params object[] args)
        {
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(null, args);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }

    /// <summary>
    /// Result of comparing two files.
    /// </summary>
    public class FileCompareResult
    {
        public bool IsIdentical { get; set; }
    }

    public static class FileHelper
    {
        /// <summary>
        /// Files are identical when both paths name the same file (the updater must not copy a file onto itself).
        /// </summary>
        public static FileCompareResult CompareFiles(string path1, string path2)
        {
            bool identical = string.Equals(Path.GetFullPath(path1), Path.GetFullPath(path2), StringComparison.OrdinalIgnoreCase);
            return new FileCompareResult { IsIdentical = identical };
        }
    }
}

namespace Torsalin.Common
{
    /// <summary>
    /// Where MetadataManager.RecalcXml takes the new configuration XMLs from.
    /// </summary>
    [Serializable]
    public class RecalcXmlParameters
    {
        public RecalcXmlParameters(string configXmlsPath)
        {
            ConfigXmlsPath = configXmlsPath;
        }

        public string ConfigXmlsPath { get; private set; }
    }
}

namespace Torsalin.ApplicationContextCommon
{
    /// <summary>
    /// Facts about the running program.
    /// </summary>
    public class EnvironmentInfo
    {
        /// <summary>
        /// Path of the program's entry assembly (the server exe).
        /// </summary>
        public string EntryAssemblyLocation
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location; }
        }
    }
}
