using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Environment;
using Torsalin.Common.Querying;
using Torsalin.Common.Threading;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Processing.MessageDriven
{
	/// <summary>
	/// Hosts the tasks configured for one named process: client messages addressed to its name
	/// start the task configured for their subject.
	/// </summary>
	public class MessageDrivenProcessingCenter : IContextListener, IDisposable
	{
		private bool disposed;

		protected Logger log = Logger.GetLogger(typeof(MessageDrivenProcessingCenter));
		private readonly string name;
		protected IProcessingCenter processingCenter;
		protected IExecutor executor;

		protected UserInfo userInfo;

		protected ClientSubscription subscription;
		protected object subscribtionsLock = new object();
		protected Dictionary<string, Type> subjectTasks; //key = subject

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

		public string Name
		{
			get
			{
				return name;
			}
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
					log.Error("Exception in subscribe", exc);
				}

			}
			else
			{
				log.Error(string.Format("Message-driven process {0} is not configured... exiting.", name));
				// An unconfigured center disposes itself, which runs Stop and unsubscribes even
				// though Start never subscribed.
				Dispose();
			}
		}

		public void Stop()
		{
			// The tasks run once on the executor and end by themselves; only the subscription is
			// taken back.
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
					subscription = new ClientSubscription(this);
					processingCenter.Subscribe(UserInfo, subscription, null, true);
				}
			}
		}
		private void UnSubscribe()
		{
			lock (subscribtionsLock)
			{
				if (subscription != null)
				{
					processingCenter.Unsubscribe(UserInfo, subscription, null, true);
				}

				// Cleared even when it was already null, so a later Subscribe always creates a
				// fresh subscription.
				subscription = null;
			}
		}

		/// <summary>
		/// Takes the messages of the processing center that are addressed to this process.
		/// </summary>
		public void Update(EntityStateEntry entry)
		{
			DataMessage message = entry.Entity as DataMessage;
			if (message != null && message.MessageHeader != null && message.MessageHeader.MessageTo == name)
				ProcessMessage(message);
		}

		#region Properties
		/// <summary>
		/// The tasks by subject: "Subject=Task type, Assembly" separated by ";".
		/// </summary>
		public string Configuration
		{
			get
			{
				return subjectTasks == null ? null : string.Join(";", subjectTasks.Select(x => x.Key + "=" + x.Value.AssemblyQualifiedName));
			}
			set
			{
				// Setting the configuration is what lets Start subscribe instead of disposing.
				isConfigured = true;
				subjectTasks = new Dictionary<string, Type>();
				foreach (string item in (value ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int index = item.IndexOf('=');
					subjectTasks[item.Substring(0, index).Trim()] = Type.GetType(item.Substring(index + 1).Trim(), true);
				}

				// For subjects "A" and "B" this gives "A, B, " with the trailing separator; used
				// only for the debug log.
				string handledSubjects = subjectTasks.Keys.Aggregate("", (current, subject) => current + (subject + ", "));

				log.Debug(string.Format("Handled subjects for process {0} are {1}", name, handledSubjects));
			}
		}

		protected virtual UserInfo UserInfo
		{
			get
			{
				// Falls back to one UserInfo of the process when none was set.
				return userInfo ?? (userInfo = new UserInfo { UserName = name });
			}
		}
		#endregion
		protected void ProcessMessage(DataMessage messageFromClient)
		{
			MessageDrivenTask progressTask = FindMessageDrivenProgressTask(messageFromClient);
			if (progressTask != null)
			{
				RunProgressTask(progressTask);
			}
		}

		/// <summary>
		/// Runs the task on the executor; without one it runs on the caller's thread.
		/// </summary>
		public void RunProgressTask(Progress.ProgressTask task)
		{
			if (executor != null)
				executor.Execute(task);
			else
				task.Run();
		}

		private MessageDrivenTask FindMessageDrivenProgressTask(DataMessage messageFromClient)
		{
			Type taskType;
			string subject = messageFromClient.MessageHeader.MessageSubject ?? "";
			if (!subjectTasks.TryGetValue(subject, out taskType))
			{
				log.Warning(string.Format("Message-driven process {0}: no task for the subject '{1}'", name, subject));
				return null;
			}

			MessageDrivenTask progressTask = (MessageDrivenTask)Activator.CreateInstance(taskType, true);
			progressTask.MessageFromClient = messageFromClient;
			progressTask.SenderProcessingCenter = processingCenter;
			progressTask.HeaderForClient = messageFromClient.MessageHeader;
			progressTask.ClientId = messageFromClient.MessageHeader.ClientId;
			progressTask.UserId = messageFromClient.MessageHeader.UserId;
			return progressTask;
		}
	}

}
