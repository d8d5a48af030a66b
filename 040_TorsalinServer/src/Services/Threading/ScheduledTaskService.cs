/*
 * Builds a scheduler for a hosted service and registers two kinds of jobs on it: schedule items of
 * type "internal" with action "service", whose class is built from an XML config and run by
 * reflection, and one optional IRunnable task named by TaskClassName. InitializeService does all
 * the setup and starts the scheduler, while StopService and UnInitializeService clear, stop and
 * dispose it. Configuration travels through the static Variables class. LoadExtraConfigParser runs
 * a configurator, ScheduledTaskServiceConfigurator stores matching XML in Variables.extraConfig,
 * and the service reads that field straight after the call. Each service's manager collects the
 * chosen configuration and the settings under "fw:" keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;
using System.Xml.Serialization;

using Torsalin.Common.Logging;
using Torsalin.Common.Scheduling;
using Torsalin.Common.Threading;
using Torsalin.ReferenceCollector;
using Torsalin.Server;
using Torsalin.Server.Configuration;
using Torsalin.Server.Services;

namespace Torsalin.Server.Services.Threading
{
    /// <summary>
    /// Config and objects the scheduled task services and their configurator share.
    /// </summary>
    internal static class Variables
    {
        /// <summary>
        /// Set to true by every call of either configurator method, whatever the data.
        /// </summary>
        internal static bool IsConfigured;
        /// <summary>
        /// Process-wide, so every ScheduledTaskService instance reads and swaps the same element,
        /// and InitializeService relies on it holding whatever the last configurator call left
        /// there.
        /// </summary>
        internal static XmlElement extraConfig;
        /// <summary>
        /// Checked under the key "Sheduler" by InitializeService; an IScheduler stored there is
        /// used instead of building a new one.
        /// </summary>
        internal static Hashtable Parameters = new Hashtable();
    }

    /// <summary>
    /// A scheduled job: runs the action under the job's name.
    /// </summary>
    internal class ScheduledJob : IRunnable
    {
        /// <summary>
        /// Invoked unchanged on each Run, and ScheduledJob adds no handling around it, so anything
        /// it throws passes to the caller of Run.
        /// </summary>
        private readonly Action action;

        public ScheduledJob(string name, Action action)
        {
            this.Name = name;
            this.action = action;
        }

        public string Name { get; private set; }
        /// <summary>
        /// State and PooledTime are plain settable values with no logic here; nothing in this file
        /// sets them.
        /// </summary>
        public TaskState State { get; set; }
        public DateTime PooledTime { get; set; }

        public void Run()
        {
            action();
        }
    }

    /// <summary>
    /// Per-service holder created by InitializeService; ExtraParameters receives the four settings
    /// under "fw:" keys plus the value of the last registered internal job under "fw:service".
    /// </summary>
    public class ScheduledTaskServiceManager
    {
        internal bool isConfigured = false;
        private Hashtable parameters;
        private Hashtable extraParameters;

        public Hashtable Parameters
        {
            get { return this.parameters; }
            set { this.parameters = value; }
        }

        public Hashtable ExtraParameters
        {
            get { return this.extraParameters; }
            set { this.extraParameters = value; }
        }

        private XmlElement configuration;
        public XmlElement Configuration
        {
            get { return this.configuration; }
            set { this.configuration = value; }
        }

        /// <summary>
        /// Returns null when the element lacks the attribute, so callers can tell absent from
        /// empty; data must be an XmlElement and attributeName a string, or the casts throw
        /// InvalidCastException.
        /// </summary>
        private static string GetAttributeValue(object data, object attributeName)
        {
            string result = null;
            if (((XmlElement)data).HasAttribute(((string)attributeName)))
            {
                result = ((XmlElement)data).GetAttribute(((string)attributeName));
            }
            return result;
        }

        /// <summary>
        /// Both tables start empty so ExtraParameters can be written by key straight away.
        /// </summary>
        public ScheduledTaskServiceManager()
        {
            this.parameters = new Hashtable();
            this.extraParameters = new Hashtable();
        }
    } // #End Of class

    public class ScheduledTaskServiceConfigurator : IExtraServiceConfigurator, IExtraConfigurator
    {
        /// <summary>
        /// Keeps only the first matching element: once Variables.extraConfig is non-null, later
        /// calls change nothing but IsConfigured. A match is a "configs" element whose name
        /// attribute is "incoming" or a "services" element whose require attribute is "incoming";
        /// GetAttribute returns an empty string for a missing attribute, so such an element never
        /// matches, and any other element leaves the field null.
        /// </summary>
        public void ConfigureExtraConfig(Object target, XmlElement data)
        {
            Variables.IsConfigured = true;
            if (Variables.extraConfig == null)
            {
                if ((("configs") == (data.Name)))
                {
                    if ((("incoming") == (data.GetAttribute("name"))))
                    {
                        Variables.extraConfig = data;
                        return;
                    }
                }
                if ((("services") == (data.Name)))
                {
                    if ((("incoming") == (data.GetAttribute("require"))))
                    {
                        Variables.extraConfig = data;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ConfigureExtraConfig, overwrites the shared element unconditionally, even with
        /// null.
        /// </summary>
        public void SaveExtraConfig(Object target, XmlElement data)
        {
            Variables.IsConfigured = true;
            Variables.extraConfig = data;
        }
    }

    public class ScheduledTaskService : ServiceBasis
    {
        private IScheduler scheduler;
        private string schedulerServiceName;
        private string schedule;
        private List<ISchedule> scheduleObj;
        private string taskAssemblyName;
        private string taskClassName;
        private IRunnable task;
        private Logger log;
        private ScheduledTaskServiceManager manager;

        public ScheduledTaskService()
        {
        }

        private XmlElement configuration;
        public XmlElement Configuration
        {
            get { return this.configuration; }
            set { this.configuration = value; }
        }

        private string configurationString;
        public string ConfigurationString
        {
            get { return this.configurationString; }
            set { this.configurationString = value; }
        }

        public string SchedulerServiceName
        {
            get { return this.schedulerServiceName; }
            set { this.schedulerServiceName = value; }
        }

        public string Schedule
        {
            get { return this.schedule; }
            set { this.schedule = value; }
        }

        public string TaskAssemblyName
        {
            get { return this.taskAssemblyName; }
            set { this.taskAssemblyName = value; }
        }

        public string TaskClassName
        {
            get { return this.taskClassName; }
            set { this.taskClassName = value; }
        }

        protected override void InitializeService()
        {
            log = Logger.GetLogger(this.GetType());
            manager = new ScheduledTaskServiceManager();
            // The trailing empty string adds nothing, so the keys are e.g. "fw:schedule"; values
            // are stored even when null.
            manager.ExtraParameters["fw:" + "schedulerServiceName" + ""] = this.schedulerServiceName;
            manager.ExtraParameters["fw:" + "schedule" + ""] = this.schedule;
            manager.ExtraParameters["fw:" + "taskAssemblyName" + ""] = this.taskAssemblyName;
            manager.ExtraParameters["fw:" + "taskClassName" + ""] = this.taskClassName;
            // Configuration source, first one present wins: the Configuration element, then
            // ConfigurationString parsed as XML, then the shared Variables.extraConfig, and last
            // the service's own extra config run through its configurator, which can still leave
            // it null.
            if (this.Configuration != null)
            {
                manager.Configuration = this.Configuration;
            }
            else
            {
                if (!(string.IsNullOrEmpty(this.ConfigurationString)))
                {
                    XmlDocument buffer = new XmlDocument();
                    // LoadXml throws XmlException on malformed text, which propagates out of
                    // InitializeService before any scheduler is built.
                    buffer.LoadXml(this.ConfigurationString);
                    manager.Configuration = buffer.DocumentElement;
                }
                else
                {
                    if (Variables.extraConfig != null)
                    {
                        manager.Configuration = Variables.extraConfig;
                    }
                    else
                    {
                        this.LoadExtraConfigParser(this.ServiceConfig.Extra);
                        manager.Configuration = Variables.extraConfig;
                    }
                }
            }
            // The key is spelled "Sheduler"; a scheduler placed under any other key is not found
            // and a new one is built.
            if (Variables.Parameters.Contains("Sheduler"))
            {
                scheduler = ((IScheduler)Variables.Parameters["Sheduler"]);
            }
            else
            {
                // The scheduler runs its tasks on the executor registered under SchedulerServiceName.
                IExecutor executor = RC.Get<IExecutor>(this.schedulerServiceName);
                scheduler = new Scheduler(executor.MaxTreadsCount, executor);
            }
            // Only items whose Type is "internal" and Action is "service" are handled; all others
            // are skipped without a log entry.
            foreach (IScheduleItem item in ServiceConfig.Schedules)
            {
                if (("internal") == (item.Type))
                {
                    if ((("service") == (item.Action)))
                    {
                        // Runs the item's configurator, which sets Variables.extraConfig only
                        // while it is still null, so the shared value is cleared first and put
                        // back after this item's config is taken.
                        XmlElement shared = Variables.extraConfig;
                        Variables.extraConfig = null;
                        this.LoadExtraConfigParser(item.ExtraConfig);
                        XmlElement extra = Variables.extraConfig;
                        Variables.extraConfig = shared;
                        // Null means the item's configurator kept nothing (for
                        // ScheduledTaskServiceConfigurator, no matching element), so the item is
                        // logged and skipped.
                        if (extra != null)
                        {
                            log.Info(("Scheduled task service: Task [" + item.Action + "] registered, type is [Internal action]."));
                            // The job is named service name, underscore, item.Value, e.g.
                            // "Reports_MyNs.Cleanup" for a service "Reports". Each foreach
                            // iteration gets its own item variable, so every job's closure sees
                            // its own item and extra.
                            scheduler.AddTask(new ScheduledJob(this.Name + "_" + item.Value, delegate ()
                            {
                                log.Info(("Scheduled task service: Invoke task [" + item.Action + "]."));
                                // execute
                                List<Type> classNames = new List<Type> { typeof(XmlElement) };
                                List<Object> classParameters = new List<Object> { extra };
                                // Looked up at each run in the assembly that declares this service
                                // class, not at registration, so a wrong item.Value throws only
                                // when the job fires. The type needs a public constructor taking
                                // one XmlElement and public parameterless Execute and Dispose
                                // methods, and a fresh instance is built per run.
                                Type type = this.GetType().Assembly.GetType(item.Value, true);
                                Object instance = type.GetConstructor(classNames.ToArray()).Invoke(classParameters.ToArray());
                                instance.GetType().InvokeMember("Execute", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, instance, null, null);
                                instance.GetType().InvokeMember("Dispose", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, instance, null, null);

                                log.Info(("Scheduled task service: Task [" + item.Action + "] execute completed."));
                            }), ScheduleParser.ToSchedule(item.Schedule));
                            // Action is always "service" here, so each registered item overwrites
                            // the same "fw:service" entry and the last one wins.
                            manager.ExtraParameters["fw:" + item.Action] = item.Value;
                        }
                        else
                        {
                            log.Warn(("Scheduled task service: Task [" + item.Action + "] ignored, type is [Internal action], but no config."));
                        }
                    }
                }
            }
            // The task named by TaskClassName runs on the service's own Schedule.
            if (!string.IsNullOrEmpty(this.taskClassName))
            {
                // Type.GetType needs the "Class, Assembly" form and throws if the type is missing;
                // Activator needs a public parameterless constructor, and the cast fails if the
                // class is not an IRunnable.
                task = (IRunnable)Activator.CreateInstance(Type.GetType(this.taskClassName + ", " + this.taskAssemblyName, true));
                scheduleObj = ScheduleParser.ToSchedule(this.schedule);
                scheduler.AddTask(task, scheduleObj);
            }
            // The scheduler is started here during initialization; starting it again in
            // StartService does nothing.
            scheduler.Start();
        }

        protected override void StartService()
        {
            // Null when InitializeService threw before the scheduler was assigned, hence the check
            // here and in the stop and uninitialize steps.
            if (scheduler != null)
            {
                scheduler.Start();
            }
        }

        protected override void StopService()
        {
            if (scheduler != null)
            {
                // The schedule is dropped and the running tasks awaited first: the scheduler's
                // Dispose waits for an empty schedule, which only its running worker reports.
                scheduler.Clear();
                scheduler.WaitExecutingTasks(System.Threading.Timeout.Infinite);
                scheduler.Stop(System.Threading.Timeout.Infinite);
            }
        }

        protected override void UnInitializeService()
        {
            if (scheduler != null)
            {
                scheduler.Dispose();
            }
        }

        /// <summary>
        /// Runs the configurator named by extraConfig on its Data with a null target; its result is
        /// whatever the configurator leaves in shared state, which callers read from
        /// Variables.extraConfig straight after.
        /// </summary>
        private void LoadExtraConfigParser(ServiceConfig.ExtraServiceConfig extraConfig)
        {
            IExtraConfigurator configurator;
            // A service or item without extra config has nothing to configure.
            if (extraConfig == null)
            {
                return;
            }
            // Assembly.Load takes an assembly name, not a path, and InvokeMember with
            // BindingFlags.CreateInstance and no arguments calls the type's parameterless
            // constructor.
            Assembly configuratorAssembly = Assembly.Load(extraConfig.ParserAssemblyName);
            Type configuratorType = configuratorAssembly.GetType(extraConfig.ParserClassName);
            configurator = ((IExtraConfigurator)(configuratorType.InvokeMember(string.Empty, BindingFlags.CreateInstance, (null), (null), (null))));
            configurator.ConfigureExtraConfig(null, extraConfig.Data);
            return;
        }
    } // #End Of class
}
