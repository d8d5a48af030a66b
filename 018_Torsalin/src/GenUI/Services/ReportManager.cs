using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Torsalin.Common.Querying.Progress;
using Torsalin.Exceptions;
using Torsalin.GenUI.Interfaces;
using Torsalin.GenUI.Services;
using Torsalin.UI.WPF.Controls.Progress;
using Torsalin.Common.Querying;
using Torsalin.Common.Reporting;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Reporting;

namespace Torsalin.GenUI.Services
{
    /// <summary>
    /// Runs the "generateServerReport" action: its Data names the message-driven processing
    /// centre and the report task ("MessageDrivenProcessingCenter.Yasen;FireCardReportTask"), its
    /// extra data are the report's parameters. The report file that comes back is saved and opened.
    /// </summary>
    public class ReportManager : IActionExecutor, IContextListener
    {
        /// <summary>
        /// The address the answers come to.
        /// </summary>
        public const string Address = "ReportManager";

        /// <summary>
        /// The actions waiting for their report, by the request's client id.
        /// </summary>
        private Dictionary<string, IActionUnit> actions = new Dictionary<string, IActionUnit>();
        private IClientContext clientContext;
        private ClientSubscription subscription;

        public void Execute(IActionUnit action)
        {
            var unit = (Torsalin.GenUI.Data.ActionUnit)action;
            string[] target = unit.Data.Split(';');
            if (clientContext == null)
            {
                // The answers addressed to this manager come through the main data context.
                clientContext = RC.Get<IClientContext>();
                subscription = new ClientSubscription(this);
                subscription.SetQuery<DataContractMessage>(q => q.Where(s => s.MessageHeader.MessageTo == Address));
                clientContext.Subscribe(subscription);
            }
            string clientId = System.Guid.NewGuid().ToString();
            lock (actions)
                actions[clientId] = action;
            var request = new ReportRequest { ReportDescription = new ReportDescription { Name = unit.FriendlyName ?? target[1], Parameters = unit.ExtraData ?? new Dictionary<string, object>() } };
            clientContext.SendMessage(target[0], Address, target[1], request, clientId);
        }

        /// <summary>
        /// The answer of a report task: the report file, or a warning why there is none.
        /// </summary>
        public void Update(EntityStateEntry entry)
        {
            var message = entry.Entity as DataMessage;
            IActionUnit action;
            lock (actions)
            {
                if (message == null || message.MessageHeader == null || message.MessageHeader.ClientId == null || !actions.TryGetValue(message.MessageHeader.ClientId, out action))
                    return;
                actions.Remove(message.MessageHeader.ClientId);
            }
            var report = message.MessageBody as ReportWrapper;
            if (report == null)
            {
                var warning = message.MessageBody as WarningInfo;
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Отчет '" + action + "' не сформирован: " + (warning != null ? warning.Message : "нет ответа"));
                ReportCallback(null, new ReportException(), action);
                return;
            }
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), report.FileName + report.FileExtension);
            System.IO.File.WriteAllBytes(path, report.Body);
            ReportCallback(path, null, action);
        }

        /// <summary>
        /// Forgets the action waiting under this client id: its answer is not shown.
        /// </summary>
        private void ReportCancelMethod(string name)
        {
            lock (actions)
                actions.Remove(name ?? string.Empty);
        }

        /// <summary>
        /// Opens the saved report file; a report that failed is told to the user.
        /// </summary>
        private void ReportCallback(string path, ReportException ex, object state)
        {
            if (ex != null)
            {
                ShowError(state);
                return;
            }
            try
            {
                System.Diagnostics.Process.Start(path);
            }
            catch (System.Exception openEx)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Отчет сохранен в " + path, openEx);
            }
        }

        private static void ShowError(object state)
        {
            Application.Current?.Dispatcher.BeginInvoke(new System.Action(() => MessageBox.Show("Отчет '" + state + "' не сформирован. Подробности в логе.", "Печать", MessageBoxButton.OK, MessageBoxImage.Error)));
        }
    }
}
