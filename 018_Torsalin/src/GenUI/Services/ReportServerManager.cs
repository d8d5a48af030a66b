/*
 * Listens on the client context for events tied to this client id and, when one arrives, prepares
 * a report for display. It loads a report definition and wraps it, then asks an editor manager
 * factory for a manager whose callback does the rest. That callback sets up progress tracking,
 * builds a complexAction XML action carrying the Server parameter and runs it through the
 * context's action manager. It then links the report parameters to that action and builds an
 * observable state that fetches the report preview and handles service faults. Start must run
 * before any event can reach OnReportRequested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Querying;
using EntityStateEntry = Torsalin.Common.Querying.EntityStateEntry;
using ContextEvents = Torsalin.Common.Querying.ContextEvents;
using System.Windows;
using Torsalin.GenUI.Interfaces;
using Torsalin.Common.Querying.Progress;
using System.ServiceModel;
using System.Xml.Linq;
using TorsalinReport = Torsalin.Common.Reporting;

namespace Torsalin.GenUI.Services
{
    public class ReportServerManager : IActionExecutor, IContextListener, IClientContextDepended
    {
        /// <summary>
        /// Client context supplying the context name, report client, session parameters, messaging
        /// and the action manager used below.
        /// </summary>
        private IClientContext clientContext;
        /// <summary>
        /// Created by Start; Stop checks it for null, so calling Stop before Start does nothing.
        /// </summary>
        private ClientSubscription subscription;
        /// <summary>
        /// Per-instance prefix for session message identifiers, built from the instance hash code.
        /// </summary>
        private string uniqName;
        /// <summary>
        /// Used both as the subscription selector alias and as the session identifier on session
        /// messages and report keys.
        /// </summary>
        private readonly string clientId;
        public ReportServerManager(IClientContext clientContext, string clientId)
        {
            this.clientId = clientId;
            this.clientContext = clientContext;
            this.uniqName = "ReportServerManager" + this.GetHashCode().ToString();
        }

        public void Execute(IActionUnit action)
        {
        }

        public void Update(EntityStateEntry entry)
        {
            
        }

        public void Stop()
        {
            if (this.subscription != null)
                this.subscription.Stop();
        }

        public void Start()
        {
            // Each call replaces any earlier subscription object without stopping it first.
            this.subscription = new ClientSubscription();
            // Subscribes to all context events on this context name, filtered by the client id
            // alias, and routes each one to OnReportRequested.
            this.subscription.Add((ContextEvents.All), this.clientContext.ContextName,  new SubscriptionParams() { DataContext = true, SelectorAlias = this.clientId }, this.OnReportRequested);
        }


        /// <summary>
        /// As an async void handler, its exceptions are not returned to the subscription that
        /// raised the event.
        /// </summary>
        private async void OnReportRequested()
        {
            // One id ties together the definition load, the progress query parameters ("taskUID")
            // and the progress task's UniqueTaskID.
            var taskUniqueID = Guid.NewGuid().ToString();
            // ReportID is a second, separate Guid; it is the token used for GetReport,
            // StopReportByToken and StateTracks.
            TorsalinReport.ReportWrapper rep = new TorsalinReport.ReportWrapper() { ReportDoc = await clientContext.ReportClient.LoadReportDefinition(taskUniqueID), ReportID = Guid.NewGuid() , Parameters = new List<TorsalinReport.ReportParameterRuntime>()};
            IEditorManager manager = null;
            // The callback reads manager, so it relies on being invoked after CreateEditorManager
            // has returned; called during creation, manager would still be null.
            manager = new EditorManagerFabrica().CreateEditorManager(null, new[] { rep }, true, (cs, bl) => 
            {
                SimpleProgressWrapper prog = new SimpleProgressWrapper();
                // With cs set, the user-report progress is only configured here; the system-report
                // progress is executed at once and again further down.
                if (cs != null)
                {
                    prog.Name = "Загрузка данных для пользовательских отчетов";
                    prog.Description = "Запущена загрузка данных для" + cs.Length + " отчетов";
                    prog.ProgressValue = 0;
                    prog.ProgressStepExecutor = executor => { };
                    prog.NamedQueryParams.Add("context", clientContext.ContextName);
                    prog.NamedQueryParams.Add("taskUID", taskUniqueID);
                    prog.Type = "UserReportProgress";
                }
                else
                {
                    prog.Name = "Загрузка данных для системного отчета";
                    prog.Description = "Запущена загрузка данных";
                    prog.ProgressValue = 0;
                    prog.ProgressStepExecutor = executor => { };
                    prog.NamedQueryParams.Add("context", clientContext.ContextName);
                    prog.NamedQueryParams.Add("taskUID", taskUniqueID);
                    prog.Type = "SystemReportProgress";
                    prog.Execute();
                }


                // Only cs[0] is used; its expression text goes inside CDATA, and a null or empty
                // cs gives an empty acs element.
                var acs = (cs != null && cs.Length > 0) ? "<acs><![CDATA[" + Evaluator.GetStringPresentExpressions(cs[0],bl) + "]]></acs>" : "<acs></acs>";
                XDocument act = XDocument.Parse("<complexAction>" + acs + "</complexAction>");
                // Sets the Server parameter to the definition's server name if a matching element
                // exists, otherwise appends one to the root.
                if(act.Descendants("parameter").Where(x => x.Attribute("name").Value == "Server").Any())
                    act.Descendants("parameter").First(x => x.Attribute("name").Value == "Server").SetAttributeValue("value", rep.ReportDoc.Server.Name);
                else
                    act.Element("complexAction").Add(new XElement("parameter", new XAttribute("name", "Server"), new XAttribute("value", rep.ReportDoc.Server.Name)));
                // The action's text is chosen after this run: a ProgressValue of exactly 100 gives
                // the completion text, anything else the error text.
                prog.Execute();
                SimpleActionUnit ss = new SimpleActionUnit(act.Element("complexAction"));
                ss.Text = prog.ProgressValue == 100 ? "Загрузка данных завершена" : "Ошибка при загрузке данных";
                

                // The executed unit carries NonMainThread=true; ActionManager.Execute skips it if
                // no executor is registered under its name.
                act.Element("complexAction").Add(new XElement("parameter", new XAttribute("name", "NonMainThread"), new XAttribute("value", "true")));
                clientContext.ActionManager.Execute(new SimpleActionUnit(act.Element("complexAction")));

                // Every parameter gets the same generating command ss.
                foreach (var rr in rep.Parameters)
                {

                    rr.GeneratingCommands = ss;
                }
                foreach (var rr in rep.Parameters)
                {
                    // These always-true dependencies are cleared and replaced again when the state
                    // is wired up below.
                    rr.GenerationDependings.Clear();
                    rr.GenerationDependings.Add(Tuple.Create(ss, new Func<object,object, bool>((se, val) => { return true; })));
                }
                // Takes the first parameter panel's editor; with no panels or an empty "down"
                // toolbar nothing is removed.
                PropertyEditor bbs = manager.ParameterEditPanels.Values.FirstOrDefault()?.Item1;
                if (bbs?.ActionToolbars.GetValueOrDefault("down")?.Count > 0)
                    bbs.ActionToolbars.GetValueOrDefault("down").RemoveAt(0);
                // The condition starts with true, so this block runs whatever bl is.
                if (true || bl)
                {
                    TorsalinReport.IReportServerService oo = clientContext.ReportClient;
                    // Default server name from the session, with spaces and line breaks trimmed; a
                    // null value leaves rsp null.
                    var rsp = clientContext.SessionParams["DefaultServerName"]?.ToString().Trim(' ', '\r', '\n');

                    ObservableStatesContext state = new ObservableStatesContext(TorsalinReportDeclarationsProvider.GetInstance().Declarations, TorsalinReportDeclarationsProvider.GetInstance().Representations);
                    state.VariablesResolver = new VariableResolver00(clientContext);
                    foreach (var r in rep.Parameters)
                    {
                        // Fills only an empty Server parameter; an InputValue of "  " trims to ""
                        // and is replaced by the session default.
                        if (!string.IsNullOrEmpty(rsp) && r.Name == "Server" && string.IsNullOrEmpty(r.InputValue?.ToString().Trim()))
                        {
                            r.InputValue = rsp;
                            state.ModifyProperty(x => x.Parameters, r, ContextPropertyOptions.None);
                        }
                    }
                    // Configures the timer window: results show the progress value, errors post
                    // uresult, and attention messages follow after 10 and 40 seconds without a
                    // reply.
                    Action<Torsalin.GenUI.Windows.ReportEvaluationResult> uu = xx => 
                    {
                        UserResultMessage uresult = new Common.Querying.UserResultMessage();
                        uresult.Caption = "Формирование отчета";
                        uresult.Text = "<p>Формирование отчета '<b><i>" + rep.Name + "</i></b>' продолжается слишком долго</p>";
                        uresult.Text = uresult.Text + "<p>Возможная причина в том, что отчет формируется по другим пользовательским данным</p>";
                        uresult.Text = uresult.Text + "<p>Можно попробовать прервать выполнение командой используя кнопку <i>'Стоп'</i> для принудительного завершения</p>";

                        xx.HaveResultNow((progresser) => MessageBox.Show("result:" + progresser.ProgressValue));
                        xx.HaveErrorOnProcess((ex) => clientContext.SetCurrentResult(uresult));

                        xx.OnlyAfterSecondsNotComeBack(120, true);
                        xx.OnlyAfterSecondsNotComeBack(10, () => 
                        {
                            clientContext.AttentionMessage("Слишком долгое формирование отчета: (" + rep.Name + ").  Можно попбровать прервать выполнения команды используя кнопку <i>'Стоп'</i> для принудительного заверешения", TorsalinReportDeclarationsProvider.GetInstance().GetReportKey(clientId));
                        });

                        xx.OnlyAfterSecondsNotComeBack(60, true);

                        xx.OnlyAfterResultError(true);
                        xx.OnlyAfterSecondsNotComeBack(40, () => 
                        {
                            clientContext.AttentionMessage("Слишком долгое формирование отчета: (" + rep.Name + ").  Можно попбровать прервать выполнения команды используя кнопку <i>'Стоп'</i> для принудительного заверешения", TorsalinReportDeclarationsProvider.GetInstance().GetReportKey(clientId));
                        });
                    };
                    // ShowDialog blocks until the timer window closes, so the observation, request
                    // and cancel wiring below happen only afterwards.
                    Window.GetWindow(new Torsalin.GenUI.Windows.ReportCreatingTimer(TorsalinReportDeclarationsProvider.GetInstance().GetReportKey(clientId), state) { ReportID = rep.ReportID,ProccessAction = uu }).ShowDialog();
                    // Sets isReportExecute to true only when the observed name equals this
                    // report's id string.
                    Action<string, object> ssad = (name, st) => ((ObservableStatesContext)st).SetStateValue("isReportExecute",name == rep.ReportID.ToString());
                    state.ReportPreviewMessage = "Пожалуйста дождитесь формирования отчета (*^_^*)";
                    state.AddObservation("isReportExecute", true, ssad);
                    // Captured by the closures below; only the cancel delegate sets it.
                    bool isCanceled = false;
                    var tkns = new[] { rep.ReportID.ToString() };
                    // GetResult blocks the calling thread; SingleOrDefault in the catch throws if
                    // the fault detail holds more than one "Message" property.
                    state.RequestReport = () =>
                    {
                        try
                        {
                            // GetResult blocks the calling thread until the report arrives; a fault
                            // comes through unwrapped, so this catch matches it.
                            state.ReportPreview = oo.GetReport(rep.ReportID.ToString(), 1).GetAwaiter().GetResult();
                        }
                        catch (FaultException<Torsalin.Common.FaultErrorTransferComponent> ex)
                        {
                            state.ReportPreview = null;
                            var msg = ex.Detail.ErrorProperties.Where(k => k.Key == "Message").Select(k => k.Value).SingleOrDefault();
                            state.ReportPreviewMessage = (!string.IsNullOrEmpty(msg)) ? "" + ex.Message + ": \r\n" + msg : ex.Message;
                            // Identifier is the instance prefix plus "_FromException"; ExpiresIn
                            // is 0.
                            clientContext.SetSessionMessage(new Torsalin.Common.Querying.SessionMessage()
                            {
                                ExpiresIn = 0,
                                Ideintifier = uniqName + "_FromException",
                                MessageText = ex.Message + " | " + ex.StackTrace,
                                SessionUniqueIdentifier = clientId
                            });
                        }
                    };
                    foreach (var rr in rep.Parameters)
                    {
                        rr.GenerationDependings.Clear();
                        // The sender must be a ReportWrapper or the cast throws; after a cancel it
                        // returns false without fetching anything.
                        rr.GenerationDependings.Add(Tuple.Create(ss, new Func<object, object,bool>((se, v) =>
                        {
                            TorsalinReport.ReportWrapper repo = (TorsalinReport.ReportWrapper)se;
                            if (!isCanceled)
                            {
                                clientContext.AttentionMessage("Формирование отчета '<b><i>" + repo.Name + "</i></b>' успешно закончилось", TorsalinReportDeclarationsProvider.GetInstance().GetReportKey(clientId));
                                try
                                {
                                    state.ReportPreview = oo.GetReport(repo.ReportID.ToString(), 1).GetAwaiter().GetResult();
                                }
                                catch (FaultException<Torsalin.Common.FaultErrorTransferComponent> ex)
                                {
                                    state.ReportPreview = null;
                                    // This local hides the field, so these session messages use a
                                    // fixed identifier instead of the per-instance one.
                                    string uniqName = "From Exception";
                                    var msg = ex.Detail.ErrorProperties.Where(k => k.Key == "Message").Select(k => k.Value).SingleOrDefault();
                                    state.ReportPreviewMessage = (!string.IsNullOrEmpty(msg)) ? "" + ex.Message + ": \r\n" + msg : ex.Message;
                                    clientContext.SetSessionMessage(new Torsalin.Common.Querying.SessionMessage()
                                    {
                                        ExpiresIn = 0,
                                        Ideintifier = uniqName,
                                        MessageText = ex.Message + " | " + ex.StackTrace,
                                        SessionUniqueIdentifier = clientId
                                    });
                                }
                                return true;
                            }
                            return false;
                        })));
                    }
                    // The task itself is not cancelable; cancelling goes through the delegate
                    // passed with the progress message.
                    var taskReport = new ProgressingTask() {WithoutCaption = true, Cancelable = false, UniqueTaskID = taskUniqueID, Name ="Формирование отчета" };
                    taskReport.TaskSteps.OneStep(new[] { new Tuple<double,double>(0,100)}, () => "Формирование отчета",range => { });
                    tkns[0] = rep.ReportID.ToString();
                    // The report id token lets the progress message follow this report's state.
                    taskReport.StateTracks = tkns;
                    // Cancelling stops the report on the server by its token and then blocks any
                    // later preview fetches through isCanceled.
                    clientContext.AttentionCancelableProgressMessage("Формирование отчета '<b><i>"+ rep.Name +"</i></b>'", new[] { taskReport }, delegate
                    {
                        clientContext.ReportClient.StopReportByToken(rep.ReportID.ToString());
                        isCanceled = true;
                    });
                    manager.ActivateReports += (sende, val) =>
                    {
                        // Rejects activation if any parameter is null or renders as an empty
                        // string; an int 0 renders as "0" and passes.
                        if (state.Parameters.AsEnumerable().Any(asem => asem.InputValue == null || string.IsNullOrEmpty(asem.InputValue.ToString())))
                        {
                            MessageBox.Show("Сначала необходимо заполнить все параметры отчета");
                            return false;
                        }

                        if (!isCanceled)
                        {
                            try
                            {
                                state.ReportPreview = oo.GetReport(rep.ReportID.ToString(), 1).GetAwaiter().GetResult();
                            }
                            catch (FaultException<Torsalin.Common.FaultErrorTransferComponent> ex)
                            {
                                state.ReportPreview = null;
                                string uniqName = "From Exception";
                                var msg = ex.Detail.ErrorProperties.Where(k => k.Key == "Message").Select(k => k.Value).SingleOrDefault();
                                state.ReportPreviewMessage = (!string.IsNullOrEmpty(msg)) ? "" + ex.Message + ": \r\n" + msg : ex.Message;
                                clientContext.SetSessionMessage(new Torsalin.Common.Querying.SessionMessage()
                                {
                                    ExpiresIn = 0,
                                    Ideintifier = uniqName,
                                    MessageText = ex.Message + " | " + ex.StackTrace,
                                    SessionUniqueIdentifier = clientId
                                });
                            }
                            return true;
                        }
                        return false;
                    };
                }
                // Returns the same manager the factory call assigns outside the callback.
                return manager;
            });
        }
    }
}
