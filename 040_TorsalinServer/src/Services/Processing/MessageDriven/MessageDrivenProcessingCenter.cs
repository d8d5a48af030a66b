using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Environment;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Progress.Command;
using Torsalin.Common.Threading;
using Torsalin.Server.Configuration;
using Torsalin.Server.Services.Processing.Progress;
using Torsalin.Common.Logging;
using System.Xml;

namespace Torsalin.Server.Services.Processing.MessageDriven
{
	/// <summary>
	/// Hosts the tasks configured for one named process: client messages start or cancel tasks, and
	/// connectivity changes update route configs.
	/// </summary>
	public class MessageDrivenProcessingCenter : IProgressTaskSender, IContextListener, IDisposable
	{
		private bool disposed;

		protected Logger log = GlobalLogger.GetLogger(typeof(MessageDrivenProcessingCenter));
		private readonly string name;
		protected IProcessingCenter processingCenter;
		protected IExecutor executor;

		protected UserInfo userInfo;

		protected ClientSubscription subscription;
		protected object subscribtionsLock = new object();
		protected Dictionary<string, AbstractConfig> taskConfigs; //key = id
		protected Dictionary<string, List<AbstractConfig>> subjectTasks; //key = subject
		protected object taskListLock = new object();

		internal bool isConfigured = false;

		public MessageDrivenProcessingCenter(string name, IProcessingCenter processingCenter, IExecutor executor)
		{
			this.name = name;
			this.processingCenter = processingCenter;
			this.executor = executor;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Guards against a second Stop, since Start can already have disposed an unconfigured
			// center.
			if (disposed)
			{
				return;
			}

			Stop();
			disposed = true;
		}

		public IProcessingCenter ProcessingCenter
		{
			get
			{
				return processingCenter;
			}
		}

		public void Start()
		{
			if (isConfigured)
			{
				try
				{
					Subscribe();
				}
				catch (Exception exc)
				{
					log.ErrorException("Exception in subscribe", exc);
				}

			}
			else
			{
				log.Error("Message-driven process {0} is not configured... exiting.", name);
				// An unconfigured center disposes itself, which runs Stop and unsubscribes even
				// though Start never subscribed.
				Dispose();
			}
		}

		public void Stop()
		{
			// Task cancellation failures are logged and swallowed so that UnSubscribe below still
			// runs.
			try
			{
				// stop all tasks
				List<ProgressTask> executorTasks = executor.Tasks;
				foreach (ProgressTask task in executorTasks)
				{
					// Only tasks not yet in a final state (INTERRUPTED, SUCCESS, ERROR) are
					// cancelled; finished tasks are left alone.
					if (task.GetProgress().State != TaskState.INTERRUPTED &&
												task.GetProgress().State != TaskState.SUCCESS &&
												task.GetProgress().State != TaskState.ERROR)
					{
						CancelCommand command = new CancelCommand( task.GetProgress() );
						executor.CancelTask(command.TaskId, command.Force);
					}
				}
			}
			catch (Exception exc)
			{
				log.ErrorException("Exception in stop", exc);
			}
			UnSubscribe();
		}

		private void Subscribe()
		{
			//subscribe
			lock (subscribtionsLock)
			{
				// Reuses an existing subscription, so calling Start twice does not register a
				// second one.
				if (subscription == null)
				{
					subscription = processingCenter.Subscribe(new ClientSubscription());
				}

				subscription.ContextListener = this;
			}
		}
		private void UnSubscribe()
		{
			lock (subscribtionsLock)
			{
				if (subscription != null)
				{
					processingCenter.UnSubscribe(subscription.SubscriptionId);
				}

				// Cleared even when it was already null, so a later Subscribe always creates a
				// fresh subscription.
				subscription = null;
			}
		}

		public void Update(EntityStateEntry entry)
		{
			if (entry.CurrentValue as ConnectivityStatus != null)
			{
				ConnectivityStatus connectivityStatus = (ConnectivityStatus)entry.CurrentValue;
				// Only statuses written by the FSM connectivity updater change a route's active
				// flag; other updaters are ignored.
				if (connectivityStatus.Updater == ConnectivityStatus.UPDATER_FSMCONNECTIVITY)
				{
					Object routeConfig = this.processingCenter.Query(ConfigurationQuery.Create(typeof(RouteConfig), typeof(StringKeyGenerator), connectivityStatus.RouteId));
					// A query that finds no RouteConfig for the route id leaves the configuration
					// untouched.
					if (routeConfig as RouteConfig != null)
					{
						((RouteConfig)routeConfig).IsActive = connectivityStatus.Active;
						List<DataMessage> messages = new List<DataMessage>();
						messages.Add(ConfigurationPack.Create(ChangeMessageStatus.Update, (RouteConfig)routeConfig, DateTime.Now));
						this.processingCenter.Update(messages);
					}
				}
			}
		}

		#region Properties
		public XmlElement Configuration
		{
			get
			{
				// Reads the config whose id equals the process name; it throws if the setter has
				// not run or no config has that id.
				return taskConfigs[name].RawXml;
			}
			set
			{
				// Setting the configuration is what lets Start subscribe instead of disposing.
				isConfigured = true;
				taskConfigs = AbstractConfig.FromXMLToMap(new XmlNode[] { value });
				subjectTasks = new Dictionary<string, List<AbstractConfig>>();

				// For subjects "A" and "B" this gives "A, B, " with the trailing separator; used
				// only for the debug log.
				string handledSubjects = taskConfigs.Values.Aggregate("", (current, config) => current + (config.Subject + ", "));

				log.Debug("Handled subjects for process {0} are {1}", name, handledSubjects);

				// Groups configs by subject, so several configs can share one subject list.
				foreach (AbstractConfig config in taskConfigs.Values)
				{
					if (!subjectTasks.ContainsKey(config.Subject))
					{
						subjectTasks.Add(config.Subject, new List<AbstractConfig>());
					}
					subjectTasks[config.Subject].Add(config);
				}
			}
		}

		protected virtual UserInfo UserInfo
		{
			get
			{
				// Falls back to a fresh UserInfo each call when none was set.
				return userInfo ?? new UserInfo();
			}
		}
		#endregion
		protected void ProcessMessage(DataMessage messageFromClient)
		{
			if (messageFromClient.GeneratedBy == DataMessage.Generator.GenericClient)
			{
				ProgressTask progressTask = FindMessageDrivenProgressTask(messageFromClient);
				if (progressTask != null)
				{
					// Message-driven tasks ask the executor not to force a new instance.
					progressTask.ForceNewInstance = false;
					executor.AddTask(progressTask);
				}
			}
		}

		protected void RunCommand(DataMessage messageFromClient)
		{
			if (messageFromClient.GeneratedBy == DataMessage.Generator.GenericClient)
			{
				// The cast throws if the client message is not a CancelCommand.
				CancelCommand command = (CancelCommand)messageFromClient;
		        List<ProgressTask> executorTasks = executor.Tasks;
				foreach (ProgressTask task in executorTasks)
				{
					if (task.GetProgress().GetIdentifier().Equals(command.TaskId))
					{
						if (task.GetProgress().State != TaskState.INTERRUPTED &&
												task.GetProgress().State != TaskState.SUCCESS &&
												task.GetProgress().State != TaskState.ERROR)
						{
							executor.CancelTask(command.TaskId, command.Force);
						}
					}
				}
			}
		}

		public void RunProgressTask(ProgressTask task)
		{
			executor.AddTask(task);
		}

		private ProgressTask FindMessageDrivenProgressTask(DataMessage messageFromClient)
		{
			ProgressTask progressTask = null;

			// A message that is itself a ProgressTask is run as is, without any config lookup.
			if (messageFromClient as ProgressTask != null)
			{
				progressTask = (ProgressTask)messageFromClient;
			}
			else if (messageFromClient.EntityKey != null)
			{
				List<string> taskIds = new List<string>();
				lock (taskListLock)
				{
					List<ProgressTask> executorTasks = executor.Tasks;
					// Only executor tasks whose identifier is a configured id are candidates, and
					// only when the message's entity type is a handled subject.
					for (int i = executorTasks.Count - 1; i >= 0; i--)
					{
						ProgressTask task = executorTasks[i];
				if (task.TaskConfig != null &&
                    taskConfigs.ContainsKey(task.GetProgress().GetIdentifier()) && subjectTasks.ContainsKey(messageFromClient.EntityKey.Type))
						{
							taskIds.Add(task.GetProgress().GetIdentifier());
						}
					}
				}

				// If several configs match, the task built last is the one returned; earlier ones
				// are dropped.
				foreach (string taskId in taskIds)
				{
					AbstractConfig config = taskConfigs[taskId];
					string output = config.ConfigurationValue(ProgressTask.OUTPUT);

					// Only configs whose output is the context output react to entity messages.
					if (output != null && output.Equals(ProgressTask.OUTPUT_CONTEXT))
					{
						if (config.Matches(messageFromClient.EntityKey))
						{
							//last check, add into tasks
							progressTask = ProgressTask.ProgressTaskFactory.CreateProgressTask(config, userInfo, executor);
							progressTask.UserInfo = UserInfo;
							progressTask.SetProcessingCenter(processingCenter);
							progressTask.TaskConfig = config;
							progressTask.SetSender(this);
							// Ok. but then we need to send the configuration to the client...
							processingCenter.Update(ConfigurationPack.Create(ChangeMessageStatus.Read, config, DateTime.Now));
						}
					}
				}
			}

			return progressTask;
		}
	}

}
