namespace Torsalin.Server.Services.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Xml;

    /// <summary>
    /// The mailing task as the scheduled task service runs it: a schedule item
    /// (type "internal", action "service", value = this class) creates it for each run from the
    /// item's extra element, whose &lt;parameter name="..." value="..."/&gt; children set its
    /// properties by name, then calls Execute and Dispose.
    /// </summary>
    internal partial class LogMailingTask
    {
        /// <summary>
        /// Position in the journal per task name; it outlives the task, which is made anew for
        /// every run.
        /// </summary>
        private static readonly Dictionary<string, int> rollingSequences = new Dictionary<string, int>();

        public LogMailingTask(XmlElement config)
            : this(typeof(LogMailingTask).Name)
        {
            this.serverStartDate = System.Diagnostics.Process.GetCurrentProcess().StartTime;
            foreach (XmlElement parameter in config.SelectNodes("parameter"))
            {
                PropertyInfo property = this.GetType().GetProperty(parameter.GetAttribute("name"));
                property.SetValue(this, Convert.ChangeType(parameter.GetAttribute("value"), property.PropertyType, CultureInfo.InvariantCulture), null);
            }
        }

        public void Execute()
        {
            this.Run();
        }

        /// <summary>
        /// Sequence number of the next journal record to read; -1 when the journal could not be
        /// read.
        /// </summary>
        private int RollingSequence
        {
            get { lock (rollingSequences) { int value; return rollingSequences.TryGetValue(this.name, out value) ? value : 0; } }
            set { lock (rollingSequences) { rollingSequences[this.name] = value; } }
        }

        /// <summary>
        /// Where the next read starts: the rolling position, from the start after a failed read.
        /// </summary>
        private int RollingStep
        {
            get { return Math.Max(this.RollingSequence, 0); }
        }

        /// <summary>
        /// The levels the task reads, by the names LogLevelToSend takes.
        /// </summary>
        private sealed class LogLevel
        {
            public static readonly LogLevel FATAL = new LogLevel("FATAL");
            public static readonly LogLevel ERROR = new LogLevel("ERROR");
            public static readonly LogLevel WARN = new LogLevel("WARN");
            public static readonly LogLevel INFO = new LogLevel("INFO");

            private LogLevel(string name)
            {
                this.Name = name;
            }

            public string Name { get; private set; }
        }
    }
}
