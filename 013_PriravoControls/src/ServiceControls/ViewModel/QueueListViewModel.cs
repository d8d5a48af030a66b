/*
 * Loads queue records for a date range into a grid list and deletes the selected ones. The
 * constructor sets a default range, calls LoadData to find the current abonent and its server
 * logins, then refreshes unless saved auto filters are switched on. RefreshInternal queries queue
 * entries in the range, joins message texts and file flags, resolves each entry's abonent and user
 * through caches, and sorts entries into incoming, outgoing or sent. DeleteInternal marks the
 * selected entries deleted, saves them, drops them from the list and notifies the entity monitor.
 * Errors in refresh and delete are logged and shown in a modal box.
 */
using System;
using System.Collections.Generic;
using Torsalin.UI.MVVM;
using Priravo.Controls.Model;
using System.Collections.ObjectModel;
using System.Windows;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using Torsalin.Exceptions;
using System.Linq;
using Data.Galretia.Model.Old;
using Priravo.Common.Interfaces;
using Torsalin.Common.Querying;
using Torsalin.Common.Notification;
using Torsalin.Common.Extensions;
using Torsalin.Interfaces.Environment;

namespace Priravo.Controls.ServiceControls.ViewModel
{
    internal sealed class QueueListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Поля

        private DateTime beginDate;
        private DateTime endDate;
        private ObservableCollection<QueueDecorator> queueFullList;
        private C_Abonent currentAbonent;

        private List<string> listServerLogin;
        /// <summary>
        /// Abonents found during refreshes, kept across refreshes; an abonent that is not found is
        /// not stored, so it is queried again each time.
        /// </summary>
        private List<C_Abonent> abonentCache;
        /// <summary>
        /// User id string to user; a null value records a user id that matched nothing, so it is
        /// not queried again.
        /// </summary>
        private Dictionary<string, User> userCache;
        /// <summary>
        /// Server logins of the current abonent, set by LoadData and used by refresh to pick the
        /// user's login without a query.
        /// </summary>
        private IList<C_ServerLogin> lstServLog;

        #endregion
        #region Свойства

        public DateTime BeginDate
        {
            get { return beginDate; }
            set
            {
                if (beginDate != value)
                {
                    beginDate = value;
                    RaisePropertyChanged("BeginDate");
                }
            }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                if (endDate != value)
                {
                    endDate = value;
                    RaisePropertyChanged("EndDate");
                }
            }
        }


        /// <summary>
        /// Данные списка очереди
        /// </summary>
        public ObservableCollection<QueueDecorator> QueueFullList
        {
            get { return queueFullList; }
            private set
            {
                queueFullList = value;
                RaisePropertyChanged("QueueFullList");
            }
        }

        #endregion

        #region Конструктор
        public QueueListViewModel()
            : base()
        {
            // Skips all database work when the view is opened in a designer.
            if (IsInDesignMode) return;

            // The default range runs from today's midnight to now; refresh stretches the end to
            // 23:59:59 of that day.
            BeginDate = DateTime.Now.Date;
            EndDate = DateTime.Now;
            // LoadData must run before any refresh, because refresh reads the caches it creates
            // and would fail on null lists.
            LoadData();

            var adjust = new Torsalin.UI.Adjustment.Controls.XceedSettingsAdjustmentModel();
            RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>().Fill(adjust);

            if (!adjust.IsSaveAutoFilters)
            {
                RefreshCommand.Execute(null);
            }
        }
        #endregion

        #region Методы

        /// <summary>
        /// Errors here are not caught by the constructor, so a failure stops the view model from
        /// being built.
        /// </summary>
        private void LoadData()
        {
            try
            {
                string abcVip = RC.Get<IPriravoAssociation>().AbonentNumber;
                IClientContext abCtx = RC.GetContext<YasenOldEntities>();
                IList<C_Abonent> abonents = abCtx.GetList<C_Abonent>(x => x.Where(a => a.cVip == abcVip));
                if (abonents != null && abonents.Any())
                {
                    // When several abonents share the number, the first returned is used.
                    currentAbonent = abonents.First();
                }
                else
                {
                    // This is thrown inside the try, so it passes through the catch blocks below
                    // like any other failure.
                    throw new TorsalinException(string.Format("В БД отсутствует абонент с cVip='{0}'", abcVip));
                }
                string abId = currentAbonent.id;
                IClientContext ctx = RC.GetContext<YasenOldEntities>();
                lstServLog = ctx.GetList<C_ServerLogin>(x => x.Where(s => s.cAbonentID == abId));
                if (lstServLog != null && lstServLog.Any())
                {
                    listServerLogin = lstServLog.Select(q => q.id).ToList();
                }

                abonentCache = new List<C_Abonent>();
                userCache = new Dictionary<string, User>();
            }
            catch (ClientContextException)
            {
                // Client context errors pass through unchanged; any other error is logged and
                // replaced by a UI exception with a generic message.
                throw;
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                throw new UIException("Нераспознанная ошибка. Подробности для программиста в логе.");
            }
        }

        protected override void RefreshInternal()
        {
            try
            {
                DateTime begin = BeginDate;
                // For example an end of 14:30 becomes 23:59:59 of the same day, so the whole last
                // day is included.
                DateTime end = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);
                IClientContext ctx = RC.GetContext<YasenOldEntities>();
                List<QueueDecorator> fullList = new List<QueueDecorator>();
                IUser user = RC.Get<IUser>();
                // Lowercased so it can be compared with stored user ids regardless of case.
                string userIdStr = user.Id.ToString().ToLower();
                C_ServerLogin serverLogin;
                if (lstServLog != null && lstServLog.Any())
                {
                    // From the cached logins, takes the user's most recent login by last login
                    // time.
                    serverLogin = lstServLog.Where(q => q.cUserID != null && q.cUserID.ToLower() == userIdStr).OrderByDescending(o => o.dLastLogin).FirstOrDefault();
                }
                else
                {
                    // With no cached logins, the login is looked up for the user among all server
                    // logins, by exact id.
                    serverLogin = ctx.GetList<C_ServerLogin>(x => x.Where(q => q.cUserID == userIdStr).OrderByDescending(o => o.dLastLogin)).FirstOrDefault();
                }
                // With no login found, the filter below keeps only entries that have no server
                // login.
                string serverLoginId = serverLogin != null ? serverLogin.id : null;

                IList<C_Queue> qs = ctx.GetList<C_Queue>(x => x.Include("C_MessageType").Include("C_QueueChannel").Where(q =>
                    q.dDateAdd >= begin && q.dDateAdd <= end
                    && q.C_MessageType.lShowInQueue
                    && (String.IsNullOrEmpty(q.cServerLogin) || q.cServerLogin.Equals(serverLoginId))));

                List<string> ids = qs.Select(x => x.cKeyID).ToList();

                // Messages for all entries are fetched in one query, together with their attached
                // file names.
                var ms = ctx.PreQuery<C_Message>().GetListExt(q => q.Where(x => ids.Contains(x.id))
                    .Select(x => new { Message = x, FileNames = x.C_FileContent.Select(f => f.cFileName) }), -1);
                foreach (C_Queue q in qs)
                {
                    C_Abonent curAbonent = abonentCache.FirstOrDefault(ab1 => ab1.cVip == q.cAbonent);
                    if (curAbonent == null)
                    {
                        curAbonent = ctx.GetList<C_Abonent>(x => x.Where(ab2 => ab2.cVip == q.cAbonent)).FirstOrDefault();
                        if (curAbonent != null)
                        {
                            abonentCache.Add(curAbonent);
                        }
                    }
                    User userOfQueue = null;
                    string cachedUserId = null;
                    // A cached user is used directly, even when the cached value is null.
                    if (q.cUserID != null && userCache.ContainsKey(q.cUserID))
                    {
                        cachedUserId = q.cUserID;
                        userOfQueue = userCache[q.cUserID];
                    }
                    if (q.cUserID != null
                        && cachedUserId == null)
                    {
                        Guid userId;
                        if (Guid.TryParse(q.cUserID, out userId))
                        {
                            userOfQueue = ctx.GetList<User>(x => x.Where(us => us.UserId == userId)).FirstOrDefault();
                        }
                        else
                        {
                            // An id that is not a full Guid is matched as a prefix of a user's
                            // Guid string, which loads all users to search them.
                            userOfQueue = ctx.GetList<User>(x => x).FirstOrDefault(x => x.UserId.ToString().StartsWith(q.cUserID));
                        }
                        if (userOfQueue != null)
                        {
                            // A found user is stored under its Guid string, which may differ from
                            // the entry's raw id.
                            userCache[userOfQueue.UserId.ToString()] = userOfQueue;
                        }
                        else
                        {
                            userCache.Add(q.cUserID, null);
                        }
                    }

                    // The two outgoing conditions cover every outgoing case, so an entry always
                    // gets a kind: an outgoing entry with no channels, or with no channel at
                    // status 1, is outgoing, and one with any channel at status 1 is sent.
                    QueueKind qk = QueueKind.Неопределено;
                    if (q.bIncoming)
                    {
                        qk = QueueKind.Входящее;
                    }
                    else if (!q.bIncoming && q.C_QueueChannel.All(qc => qc.nStatus != 1))
                    {
                        qk = QueueKind.Исходящее;
                    }
                    else if (!q.bIncoming && q.C_QueueChannel.Any(qc => qc.nStatus == 1))
                    {
                        qk = QueueKind.Отправленные;
                    }

                    // No match when the entry has no message with its key id.
                    var m = ms.FirstOrDefault(x => x.Message.id == q.cKeyID);

                    // Line breaks in the message text are turned into spaces so the text fits on
                    // one grid row.
                    fullList.Add(new QueueDecorator(q, curAbonent, userOfQueue, qk,
                        Nullify.Get(m, mx => mx.Message.cText.Replace(Environment.NewLine, " ").Replace(Environment.NewLine, " ")),
                        Nullify.Get(m, mx => mx.FileNames.Any())));
                }

                // The list is replaced as a whole, which raises one change notification for the
                // grid.
                QueueFullList = new ObservableCollection<QueueDecorator>(fullList);
            }
            catch (UIException e)
            {
                // Errors are shown and not rethrown, so a failed refresh leaves the previous list
                // on screen.
                ModalMessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                ModalMessageBox.Show("При получении объектов произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        #endregion

        #region Удаление

        /// <summary>
        /// Удаление выбранных объектов
        /// </summary>
        protected override void DeleteInternal()
        {
            // With nothing selected, the method does nothing.
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }
            // Only queue items are kept from the selection.
            List<QueueDecorator> qs = SelectedItems.OfType<QueueDecorator>().ToList();
            List<string> qsIds = qs.Select(x => x.Queue.id).ToList();
            try
            {
                // The entities are loaded again by id so that the marks are saved through the
                // context.
                List<C_Queue> qq = RC.GetContext<YasenOldEntities>().GetList<C_Queue>(q => q.Where(x => qsIds.Contains(x.id))).ToList();
                qq.ForEach(x => x.MarkAsDeleted());
                RC.GetContext<YasenOldEntities>().SaveObject(qq);

                // The rows are removed only after the save succeeds, so a failed save leaves them
                // visible.
                qs.ForEach(x => QueueFullList.Remove(x));
                // Other views are told which items were deleted.
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Delete, qs);
            }
            catch (UIException e)
            {
                ModalMessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                ModalMessageBox.Show("При удалении произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        #endregion
    }
}
