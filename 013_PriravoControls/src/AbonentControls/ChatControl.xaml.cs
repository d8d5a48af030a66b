/*
 * Runs a tabbed chat window. Each tab holds a MessageControl bound to a ChatTabViewModel and
 * serves either one abonent, found by the Cvip of the first ChatTabHeaderViewModel in its header
 * list, or several abonents, marked by the caption "Многоадресное". OnInitialized subscribes to
 * the message mediator and loads this login's abonent list and own profile; the sending and
 * tab-building code later reads these shared fields. Incoming, delivered and changed-list events
 * each find their tab by walking MainTab.Items and reading the header list. Sending saves one
 * Message per recipient, queues them, and then shows them through MessageForAbonent or
 * MultiMessage. A header Tag of "True" marks a tab with unseen activity, and selecting the tab
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using Priravo.Controls.AbonentControls.ViewModel;
using Data.Linking.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Data;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Priravo.Client.Linking;
using Data.Common.Model;
using Data.Galretia.Model.Old;
using System.Security.Cryptography;
using Torsalin.Exceptions;

using Priravo.Client.Interfaces;
using System.Data.Objects;
using System.Text;
using System.Windows.Media;
using Torsalin.Interfaces.Logging;
using Priravo.Common.Interfaces;
using Message = Data.Linking.Model.Old.Message;

namespace Priravo.Controls.AbonentControls
{
    /// <summary>
    /// Interaction logic for ChatControl.xaml
    /// </summary>
    public partial class ChatControl : UserControl
    {
        /// <summary>
        /// Routed command whose handlers are SendCmdExecuted and SendCmdCanExecute below, so
        /// running it takes the same path as the send button.
        /// </summary>
        public static RoutedCommand SendCmd = new RoutedCommand();
        /// <summary>
        /// Guards the second check and the tab creation in OpenTab, so two callers cannot both add
        /// a tab for the same abonent.
        /// </summary>
        private readonly object createTabLockObject = new object();

        /// <summary>
        /// Reassigned from GetContext at the start of most handlers and shared between them, so
        /// each query runs on whichever context was assigned most recently.
        /// </summary>
        private IClientContext context;
        /// <summary>
        /// Passes null sender and args, which BtnSendMessage_Click never reads, so a keyboard send
        /// acts exactly like a click.
        /// </summary>
        private void SendCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            BtnSendMessage_Click(null, null);
        }

        /// <summary>
        /// Always enabled; an empty text box is rejected inside the send handler instead.
        /// </summary>
        private void SendCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        /// <summary>
        /// Raised by BtnClose_Click when closing would leave no tabs, when the single last tab is
        /// asked to close, or when the sender is neither a TabItem nor a Button.
        /// </summary>
        public event Action AlltabsClosed;
        /// <summary>
        /// Raised once per send, after the save and the queueing attempt, before the new messages
        /// are added to any tab.
        /// </summary>
        public event Action SendMessage;
        /// <summary>
        /// Header list of the tab built most recently; createTab and OpenTab replace it each time,
        /// and each tab keeps its own list through its header.
        /// </summary>
        private List<ChatTabHeaderViewModel> listHeader;
        /// <summary>
        /// ServerLogin id taken from ILinkingClient.LoginNumber; it filters the abonent list, the
        /// queue lookups and the sender's login record.
        /// </summary>
        private string IdServLog;
        /// <summary>
        /// Own abonent code as text; it becomes cVipSource of sent messages and, through
        /// Convert.ToInt32, SrcMyVip of displayed messages.
        /// </summary>
        private string MyVip;
        /// <summary>
        /// Own abonent name shown as sender in multi-address tabs; it stays empty if no profile row
        /// is found.
        /// </summary>
        private string MyName = "";
        /// <summary>
        /// Active (lState true) ServerLoginAbonent rows of this login, with Abonent included and
        /// ordered by nSortOrder; new tabs get this list as NameInvSender.
        /// </summary>
        private IList<ServerLoginAbonent> srcInvAbonent;
        
        public ChatControl()
        {
            // Loads the XAML-defined MainTab and resources that the rest of the class reads by
            // name.
            this.InitializeComponent();
            this.MainTab.SelectedIndex = 0;
        }

        /// <summary>
        ///     Подписка на события
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            // Calls the base first so the standard Initialized handling runs before subscriptions
            // and data loads.
            base.OnInitialized(e);

            // The mediator feeds all three live updates; the handlers stay subscribed for the
            // control's lifetime, since nothing here unsubscribes them.
            IClientPriravoMessageProcess meditaor = RC.Get<IClientPriravoMessageProcess>();
            meditaor.AbonentListChanged += this.meditaor_AbonentListChanged;
            meditaor.OnDataRecieved += this.meditaor_OnDataRecieved;
            meditaor.OnDataSent += meditaor_OnDataSent;

            context = GetContext();
            // Must be read before the queries below, which filter on it.
            IdServLog = RC.Get<ILinkingClient>().LoginNumber;

            // Same query that meditaor_AbonentListChanged repeats when the list changes.
            srcInvAbonent = context.GetList<ServerLoginAbonent>(x => x.Include("Abonent").OrderBy(q => q.nSortOrder)
                .Where(Q => Q.cServerLoginID == IdServLog && Q.lState == true));

            // Joins ServerLogin.cAbonentID to Abonent.id for this login to find the user's own
            // abonent record.
            Abonent MyProfile = context.GetListExt<ServerLogin, Abonent>(q =>
                from sl in q
                join ab in (q.Context as LinkingEntities).Abonent on sl.cAbonentID equals ab.id
                where sl.id == IdServLog
                select ab).FirstOrDefault();
            // Without a profile, MyVip stays null and MyName stays empty.
            if (MyProfile != null)
            {
                MyName = MyProfile.cName;
                MyVip = MyProfile.cVip;
            }
        }

        /// <summary>
        /// Handles a delivery notice whose argument is a Queue id. It reads the queue row, then
        /// marks the matching message "deliver" in the first tab that is either the abonent's own
        /// tab or a multi-address tab whose chosen recipients include that abonent.
        /// </summary>
        private void meditaor_OnDataSent(string obj)
        {
            int abonent = 0;
            context = GetContext();
            Queue queue = context.GetList<Queue>(x => x.Where(Q => Q.id == obj)).FirstOrDefault();
            if (queue != null)
            {
                // Queue codes are zero-padded text, so "00042" parses to 42 and can then be
                // compared with the header Cvip values.
                abonent = int.Parse(queue.cAbonent);
                string id_message = queue.cKeyID;

                foreach (TabItem tabItem in MainTab.Items)
                {
                    if (tabItem != null)
                    {
                        var header = tabItem.Header as HeaderedContentControl;
                        var chatControl = tabItem.Content as MessageControl;
                        List<ChatTabHeaderViewModel> TabCaption = header?.Header as List<ChatTabHeaderViewModel>;
                        // Recipients currently picked in the tab's multi-address list; null for
                        // tabs without a MessageControl.
                        IEnumerable<ServerLoginAbonent> SelectedItems = chatControl?.MultiAbonent.SelectedItems.Cast<ServerLoginAbonent>();
                        // Multi-address tabs are matched through their picked recipients, because
                        // their header has no single abonent code.
                        if (TabCaption != null && (TabCaption[0].Cvip == abonent ||
                            (TabCaption[0].CaptionTab == "Многоадресное" && SelectedItems != null && SelectedItems.Any(x => int.Parse(x.Abonent.cVip) == abonent))))
                        {
                            var viewmodelForChat = tabItem.DataContext as ChatTabViewModel;
                            // Only view models with a loaded AllMessage can match; the placeholder
                            // entry without a message is skipped.
                            ChatMessageViewModel oldobj = viewmodelForChat.DataMessage.OfType<ChatMessageViewModel>().Where(x => x.AllMessage != null && x.AllMessage.id == id_message).FirstOrDefault();
                            if (oldobj != null)
                            {
                                // Items.Refresh re-renders the list so the new status text shows
                                // up.
                                oldobj.MessageStatus = "deliver";
                                chatControl.ListBoxHistoryMessage.Items.Refresh();
                            }
                            else
                            {
                                // If the message is not in the tab yet, MessageForAbonent adds it
                                // to the abonent's own tab if one is open (false means no new tab
                                // is opened), and the lookup is then repeated.
                                MessageForAbonent(abonent, id_message, false);
                                oldobj = viewmodelForChat.DataMessage.OfType<ChatMessageViewModel>().Where(x => x.AllMessage != null && x.AllMessage.id == id_message).FirstOrDefault();
                                if (oldobj != null)
                                {
                                    oldobj.MessageStatus = "deliver";
                                    chatControl.ListBoxHistoryMessage.Items.Refresh();
                                }
                            }
                            // Stops after the first matching tab, even if other tabs would also
                            // match.
                            return;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static so the static GetFirstMessageDate can use it; each call returns a LinkingEntities
        /// context from RC.
        /// </summary>
        private static IClientContext GetContext()
        {
            return RC.GetContext<LinkingEntities>();
        }

        /// <summary>
        /// Reloads the abonent list and merges it into each multi-address tab's NameInvSender by
        /// id. For example, with old ids {1,2,3} and new ids {2,3,4}, 4 is added and then 1 is
        /// removed.
        /// </summary>
        private void meditaor_AbonentListChanged()
        {
            context = GetContext();
            srcInvAbonent = context.GetList<ServerLoginAbonent>(x => x.Include("Abonent").OrderBy(q => q.nSortOrder).Where(Q => Q.cServerLoginID == IdServLog && Q.lState == true));
            // Every tab is read as a TabItem with a HeaderedContentControl header holding a
            // non-empty caption list, as createTab and OpenTab build them.
            foreach (var item in MainTab.Items)
            {
                TabItem chatTab = item as TabItem;
                HeaderedContentControl headerCtrView = chatTab.Header as HeaderedContentControl;
                List<ChatTabHeaderViewModel> TabCaption = headerCtrView.Header as List<ChatTabHeaderViewModel>;
                if (TabCaption[0].CaptionTab == "Многоадресное")
                {
                    ChatTabViewModel viewmodelForChat = chatTab.DataContext as ChatTabViewModel;
                    foreach (ServerLoginAbonent itNew in srcInvAbonent)
                    {
                        if (viewmodelForChat.NameInvSender.Where(q => q.id == itNew.id).FirstOrDefault() == null)
                        {
                            viewmodelForChat.NameInvSender.Add(itNew);
                        }
                    }
                    // Stale entries are first collected in a separate list, because removing from
                    // NameInvSender while iterating it with foreach would throw.
                    IList<ServerLoginAbonent> ContAbonent = new List<ServerLoginAbonent>();
                    foreach (ServerLoginAbonent itCur in viewmodelForChat.NameInvSender)
                    {
                        if (srcInvAbonent.Where(q => q.id == itCur.id).FirstOrDefault() == null)
                        {
                            ContAbonent.Add(itCur);
                        }
                    }
                    if (ContAbonent.Count != 0)
                    {
                        foreach (ServerLoginAbonent ifCont in ContAbonent)
                        {
                            viewmodelForChat.NameInvSender.Remove(ifCont);
                        }
                    }
                    MessageControl msgctronl = chatTab.Content as MessageControl;
                    // Refreshes the picker so the added and removed abonents appear.
                    msgctronl.MultiAbonent.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// Raised by a single-abonent tab's MessageControl; it moves the selected tab's history
        /// start to the chosen date.
        /// </summary>
        private void ForPeriod_ShowHistory(object sender, ShowMessageHistoryEventArgs e)
        {
            DateTime selectdateTime = e.MessageForDate;
            TabItem NewTab = MainTab.SelectedItem as TabItem;
            context = GetContext();
            (NewTab.DataContext as ChatTabViewModel).ShowMessagesFrom = selectdateTime;
            // Index 0 scrolls to the first item shown, which is the oldest message of the new
            // period.
            FocusOnLastMessage(MainTab.SelectedIndex, 0);
        }

        /// <summary>
        /// Returns the date of the earliest "_Message" queue entry for this login and abonent,
        /// found by joining Queue.cKeyID to Message.id, sorting by dDate and taking one row. It
        /// returns DateTime.MinValue when there is none.
        /// </summary>
        internal static DateTime GetFirstMessageDate(string MyVip, string FromAbonent, string serverLogin)
        {
            IClientContext context = GetContext();
            IList<Message> FirstMessage = context.GetListExt<Queue, Message>(q =>
                                     q.Where(x => x.MessageType.cTable == "_Message" && x.cServerLogin == serverLogin && x.cAbonent == FromAbonent)
                                     .Join((q.Context as LinkingEntities).Message, x => x.cKeyID, y => y.id, (x, y) => y)
                                     .OrderBy(x => x.dDate).Take(1));
            if (FirstMessage.Count > 0)
                return FirstMessage.FirstOrDefault().dDate;
            else return DateTime.MinValue;
        }

        /// <summary>
        /// Closes a tab. A TabItem sender is removed directly. A Button whose Tag is a Guid removes
        /// the tab with that Tag. Any other Button removes the selected tab. The single last tab is
        /// kept, and AlltabsClosed is raised instead.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            TabItem selectItem = sender as TabItem;
            if (selectItem != null)
            {
                // With only one tab left, nothing is removed and the code falls through to raise
                // AlltabsClosed.
                if (MainTab.Items.Count > 1)
                {
                    int removeIndex = MainTab.Items.IndexOf(selectItem);
                    MainTab.Items.RemoveAt(removeIndex);
                    return;
                }
            }
            else
            {

                Button btn = sender as Button;
                if (btn != null)
                {
                    // The Guid matches the Tag given to the tab when it was created, which lets a
                    // button inside a header find its tab.
                    if (btn.Tag is Guid)
                    {
                        Guid guid = (Guid)btn.Tag;
                        int i = 0;
                        foreach (TabItem tab in MainTab.Items)
                        {
                            // Every tab's Tag is read as a Guid here, as createTab and OpenTab set
                            // it.
                            if ((Guid)tab.Tag == guid)
                                break;
                            i++;
                        }
                        MainTab.Items.RemoveAt(i);
                        // Only when this removal emptied the tab control does control reach
                        // AlltabsClosed.
                        if (MainTab.Items.Count > 0)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // A button with no Guid closes the selected tab, again keeping the last
                        // one.
                        if (MainTab.Items.Count > 1)
                        {
                            MainTab.Items.RemoveAt(MainTab.SelectedIndex);
                            return;
                        }
                    }

                }
            }

            if (AlltabsClosed != null)
            {
                AlltabsClosed();
            }
        }

        /// <summary>
        /// Passes the TabItem as sender, so the first branch of BtnClose_Click handles it.
        /// </summary>
        private void TabItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnClose_Click(sender, null);
        }

        /// <summary>
        /// Handles an incoming message from two sources: with obj null, arg1 is a queue id to look
        /// up; otherwise obj is the received C_Message. Either way it finds the message key and
        /// sender code and passes them to MessageForAbonent, which may open a tab.
        /// </summary>
        private void meditaor_OnDataRecieved(string arg1, object obj)
        {
            int abonent = 0;
            Queue queue = null;
            string idKey = null;
            try
            {
                context = GetContext();
                // Only queue rows of this login with type "_Message" count; the earliest by
                // dDateAdd is taken.
                if (obj == null) //Получение из ответа на редактировани очереди
                {
                    queue = context.GetList<Queue>(x => x.Where(q => q.id == arg1 && q.cServerLogin == IdServLog && q.MessageType.cTable == "_Message")
                        .OrderBy(q => q.dDateAdd).Take(1)).FirstOrDefault();
                    if (queue == null)
                    {
                        return;
                    }
                    idKey = queue.cKeyID;
                    abonent = int.Parse(queue.cAbonent);
                }
                else //Прямой прием письма
                {
                    // Any other payload type is ignored.
                    C_Message cmess = obj as C_Message;
                    if (cmess == null)
                    {
                        return;
                    }
                    idKey = cmess.id;
                    // The sender code is parsed from text, e.g. "00042" becomes 42.
                    abonent = int.Parse(cmess.cVipSource);
                }

                // An empty key means nothing to show, so no tab is touched.
                if (!string.IsNullOrEmpty(idKey))
                    MessageForAbonent(abonent, idKey);
            }
            catch (Exception ex)
            {
                // Logs the abonent, key and queue before the exception itself; abonent stays 0 if
                // the failure came before it was parsed.
                RC.Get<ILog>().Error(String.Format("ChatWindow.meditaor_OnDataRecieved. abonent:{0} cKeyID:{1} QueueId: {2}", abonent, (queue != null ? queue.cKeyID : string.Empty), queue), true);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Adds a stored message to the first tab whose header Cvip equals cvip. It removes any
        /// placeholder entry, loads the message with its FileContent, skips it if its id is already
        /// listed, and scrolls to the end. If no tab matches and openIfNotOpened is true, it opens
        /// one through OpenTab instead.
        /// </summary>
        private void MessageForAbonent(int cvip, string idMess, bool openIfNotOpened = true)
        {
            try
            {
            
                // Every tab is read as a TabItem with a HeaderedContentControl header holding a
                // non-empty caption list.
                foreach (var item in MainTab.Items)
                    {
                        TabItem chatTab = item as TabItem;
                        HeaderedContentControl headerCtrView = chatTab.Header as HeaderedContentControl;
                        List<ChatTabHeaderViewModel> TabCaption = headerCtrView.Header as List<ChatTabHeaderViewModel>;
                        MessageControl msgctronl = chatTab.Content as MessageControl;
                    if (TabCaption[0].Cvip == cvip)
                    {
                        int Index = MainTab.Items.IndexOf(item);
                        context = GetContext();
                        {
                            ChatTabViewModel viewmodelForChat = chatTab.DataContext as ChatTabViewModel;
                            // An entry with no AllMessage acts as a placeholder and is dropped
                            // before real messages are added.
                            ChatMessageViewModel NullMessage = viewmodelForChat.DataMessage.OfType<ChatMessageViewModel>().Where(x=>x.AllMessage == null).FirstOrDefault(); 
                            if (NullMessage != null) 
                                viewmodelForChat.DataMessage.Remove(NullMessage);
                            string id_message = idMess;
                            Message lastMessage = context.GetList<Message>(x => x.Include("FileContent").Where(Q => Q.id == id_message)).FirstOrDefault();
                            string senderVip;

                            if (lastMessage != null)
                            {
                                senderVip = lastMessage.cVipSource;
                                ObservableCollection<INotifyPropertyChanged> DataMessages = viewmodelForChat.DataMessage;
                                // Checks by id so that a message reported by both the send path
                                // and a delivery or receive event is listed once.
                                if (DataMessages.OfType<ChatMessageViewModel>().Where(x => x.AllMessage != null && x.AllMessage.id == lastMessage.id).FirstOrDefault() == null)
                                {
                                    // The sender name comes from the Abonent whose cVip equals the
                                    // message's cVipSource.
                                    DataMessages.Add(new ChatMessageViewModel()
                                    {
                                        AllMessage = lastMessage,
                                        SrcMyVip = Convert.ToInt32(MyVip),
                                        NameSender = context.GetList<Abonent>(x => x.Where(r => r.cVip == senderVip)).FirstOrDefault().cName,
                                    });
                                    // Scrolls to the last item and focuses the text box of this
                                    // tab, not of the selected one.
                                    if (msgctronl.ListBoxHistoryMessage.Items.Count != 0)
                                    {
                                        FocusOnLastMessage(Index, msgctronl.ListBoxHistoryMessage.Items.Count - 1);
                                    }
                                }
                            }
                            else
                            {
                                // A missing message is only logged; the tab is left as it is,
                                // minus the placeholder.
                                RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn(string.Format("ChatWindow.MessageForAbonent(...). Сообщение с id={0} не найдено!", id_message), true);
                            }
                        }
                        // Returns after the first matching tab, so a tab is opened only when none
                        // matched.
                        return;

                    }
                    }

                // OpenTab is called with just this abonent; the message is not added here.
                if (openIfNotOpened)
                    OpenTab(new[] { cvip });
            }
            catch(Exception exc) { RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(exc, true); }
        }

        /// <summary>
        /// Shows a multi-recipient send. vipNumbers and msgIds are parallel arrays in the order
        /// BtnSendMessage_Click built them. For example, Vip [12,34] with ids [a,b] shows a in the
        /// selected multi-address tab, then a in tab 12 and b in tab 34 if those tabs are open.
        /// </summary>
        private void MultiMessage(int[] vipNumbers, string[] msgIds)
        {
                // The selected tab is the one the send came from, so one copy (the first id)
                // stands for all recipients, with the user's own name as sender.
                object item = (MainTab.SelectedItem as TabItem).DataContext;
                context = GetContext();
                {
                    string idMess = msgIds[0];
                    Message lastMessage = context.GetList<Message>(x => x.Include("FileContent").Where(Q => Q.id == idMess)).FirstOrDefault();
                    (item as ChatTabViewModel).DataMessage.Add(new ChatMessageViewModel()
                    {
                        AllMessage = lastMessage,
                        SrcMyVip = Convert.ToInt32(MyVip),
                        NameSender = MyName
                    });
                    
                }

                (MainTab.SelectedContent as MessageControl).ListBoxHistoryMessage.Items.Refresh();
                if ((MainTab.SelectedContent as MessageControl).ListBoxHistoryMessage.Items.Count != 0)
                {
                    FocusOnLastMessage(MainTab.SelectedIndex, (MainTab.SelectedContent as MessageControl).ListBoxHistoryMessage.Items.Count - 1);
                }

                // false here means only abonent tabs that are already open receive their copy.
                for (int i = 0; i < vipNumbers.Length; i++)
                {
                    MessageForAbonent(vipNumbers[i], msgIds[i], false);
                }
        }

        /// <summary>
        /// Scrolls the tab at index so that item number is visible, then focuses its text box. A
        /// negative number becomes 0, so an empty list (number -1) skips scrolling and only sets
        /// the focus.
        /// </summary>
        private void FocusOnLastMessage(int index, int number)
        {
            try
            {
                if (number < 0)
                {
                    number = 0;
                }
                ListView listForFocus = ((MainTab.Items[index] as TabItem).Content as MessageControl).ListBoxHistoryMessage;
                if (listForFocus.Items != null)
                {
                    // An index past the end is ignored rather than scrolled.
                    if (listForFocus.Items.Count > number)
                    {
                        object o = listForFocus.Items[number];
                        listForFocus.ScrollIntoView(o);
                    }
                }
                // The focus call is queued on the Dispatcher, so it runs after the current UI work
                // is done.
                Dispatcher.BeginInvoke(new Func<bool>(((MainTab.Items[index] as TabItem).Content as MessageControl).BoxTextMessage.Focus));
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }

        /// <summary>
        ///     Возвращает существующую вкладку для абонента.
        /// </summary>
        /// <param name="abonentNumber">Код абонента.</param>
        /// <returns>Вкладка</returns>
        private TabItem getChatTab(int abonentNumber)
        {

            // Returns the first tab whose header Cvip equals the code, or null.
            foreach (var item in MainTab.Items)
            {
                TabItem chatTab = item as TabItem;
                HeaderedContentControl headerCtrView = chatTab.Header as HeaderedContentControl;
                List<ChatTabHeaderViewModel> TabCaption = headerCtrView.Header as List<ChatTabHeaderViewModel>;
                if (TabCaption[0].Cvip == abonentNumber)
                {
                    return chatTab;
                }
            }
            return null;
        }

        /// <summary>
        ///     Создает новый chat closed tab без установки фокуса.
        /// </summary>
        /// <param name="abonentNumber">Код абонента.</param>
        /// <returns>chat closed tab</returns>
        private TabItem createTab(int abonentNumber)
        {
            // Builds a single-abonent tab and adds it to MainTab, without selecting or focusing
            // it; callers do that.
            context = GetContext();
            {
                // Pads to five digits, e.g. 42 becomes "00042", the form stored in Abonent.cVip.
                string FromAbonent = abonentNumber.ToString("00000");
                Abonent itemAbonent = context.GetList<Abonent>(x => x.Where(Q => Q.cVip == FromAbonent)).FirstOrDefault();
                
                // The nick is shown when set; otherwise the full name is used.
                string abonentTitel = string.IsNullOrEmpty(itemAbonent.cNick) ? itemAbonent.cName : itemAbonent.cNick;

                listHeader = new List<ChatTabHeaderViewModel>();
                // One Guid is stored in both the header model and the tab Tag, so a close button
                // in the header can find its tab.
                Guid GuId = Guid.NewGuid();
                listHeader.Add(new ChatTabHeaderViewModel
                {
                    Cvip = abonentNumber,
                    CaptionTab = abonentTitel,
                    Guid = GuId,
                });

                MessageControl chatControlNew = new MessageControl();
                // Only single-abonent tabs handle history-period requests; OpenTab's multi-address
                // tabs do not subscribe.
                chatControlNew.ShowHistory += this.ForPeriod_ShowHistory;

                // SrcSend holds the one padded code; MultiMess is Collapsed here and Visible on
                // multi-address tabs.
                ChatTabViewModel viewmodel = new ChatTabViewModel(MyVip, IdServLog)
                {
                    NameInvSender = srcInvAbonent,
                    SrcSend = new string[] { FromAbonent },
                    MultiMess = Visibility.Collapsed
                };

                // A header Tag of "False" starts the tab with no unseen-activity marker.
                TabItem tab = new TabItem
                {
                    Content = chatControlNew,
                    Header = AddTemplateForHeaderTabItem(listHeader, "False"),
                    DataContext = viewmodel,
                    Tag = GuId
                };

                // добавим вкладку
                this.MainTab.Items.Add(tab);
                return tab;
            }
        }

        /// <summary>
        ///     Открытие вкладки викна "Chat"
        /// </summary>
        /// <param name="abonent">Int[]abonent</param>
        public void OpenTab(int[] abonent)
        {
            try
            {
                // Builds five-digit text codes, e.g. [12,34] becomes ["00012","00034"], to compare
                // with SrcSend.
                string[] AbonentString = new string[abonent.Length];
                int i = 0;
                foreach (int itAbonent in abonent)
                {
                    AbonentString[i++] = itAbonent.ToString("00000");
                }
                // проверим есть ли открытие вкладки
                if (abonent.Count() == 1)
                {
                    int vipNumber = abonent[0];
                    // The first lookup runs without the lock; only if no tab is found is the lock
                    // taken and the lookup repeated before creating one.
                    TabItem newTab = getChatTab(vipNumber);
                    RC.Get<ILinkingClient>();
                    if (newTab == null)
                    {
                        // многопоточный вызов в операторе if синхронизируется в createTab(vipNumber)
                        lock (createTabLockObject)
                        {
                            newTab = getChatTab(vipNumber);
                            if (newTab == null)
                            {
                                createTab(vipNumber);
                                // The view switches to the new tab only if the current text box is
                                // blank after trimming; otherwise the new tab's header Tag is set
                                // to "True", so the user's typing is not interrupted.
                                if (MainTab.SelectedItem != null && ((MainTab.SelectedItem as TabItem).Content as MessageControl).BoxTextMessage.Text.Trim().Length == 0)
                                {
                                    MainTab.SelectedIndex = MainTab.Items.Count - 1;
                                }
                                else
                                {
                                    (((MainTab.Items[MainTab.Items.Count - 1] as TabItem).Header as HeaderedContentControl).Tag) = "True";
                                }
                                // Focuses whichever tab is selected after the step above, which
                                // may be the old one.
                                focusCurrentTextBox();
                            }
                            else
                            {
                                // Here the text is not trimmed, so whitespace-only input also
                                // keeps the current tab selected.
                                if (((MainTab.SelectedItem as TabItem).Content as MessageControl).BoxTextMessage.Text.Length == 0)
                                {
                                    newTab.IsSelected = true;
                                }
                                else
                                {
                                    (newTab.Header as HeaderedContentControl).Tag = "True";
                                }

                                // Scrolls the tab's history to its last item when there is one.
                                if ((newTab.Content as MessageControl).ListBoxHistoryMessage.Items.Count != 0)
                                {
                                    object o = (newTab.Content as MessageControl).ListBoxHistoryMessage.Items[(newTab.Content as MessageControl).ListBoxHistoryMessage.Items.Count - 1];
                                    (newTab.Content as MessageControl).ListBoxHistoryMessage.ScrollIntoView(o);
                                }
                                focusCurrentTextBox();
                            }
                            // Returns inside the lock so the existing-tab code below runs only
                            // when the first lookup found the tab.
                            return;
                        }
                    }

                    // Path for a tab found without locking; the same select-or-mark rule as above
                    // applies.
                    if (((MainTab.SelectedItem as TabItem).Content as MessageControl).BoxTextMessage.Text.Length == 0)
                    {
                        newTab.IsSelected = true;
                    }
                    else
                    {
                        (newTab.Header as HeaderedContentControl).Tag = "True";
                    }


                    if ((newTab.Content as MessageControl).ListBoxHistoryMessage.Items.Count != 0)
                    {
                        object o = (newTab.Content as MessageControl).ListBoxHistoryMessage.Items[(newTab.Content as MessageControl).ListBoxHistoryMessage.Items.Count - 1];
                        (newTab.Content as MessageControl).ListBoxHistoryMessage.ScrollIntoView(o);
                    }
                    focusCurrentTextBox();
                }
                else
                {
                    // Reuses a multi-address tab whose SrcSend has as many entries as requested,
                    // each one among the requested codes, in any order. For example,
                    // ["00034","00012"] matches a request for 12 and 34.
                    foreach (var item in MainTab.Items)
                    {
                        TabItem chatTab = item as TabItem;
                        HeaderedContentControl headerCtrView = chatTab.Header as HeaderedContentControl;
                        List<ChatTabHeaderViewModel> TabCaption = headerCtrView.Header as List<ChatTabHeaderViewModel>;
                        if (TabCaption[0].CaptionTab == "Многоадресное")
                        {
                            ChatTabViewModel viewmodelForChat = chatTab.DataContext as ChatTabViewModel;
                            if (viewmodelForChat.SrcSend != null && viewmodelForChat.SrcSend.Length == AbonentString.Length)
                            {
                                bool res = true;
                                foreach (String cvip in viewmodelForChat.SrcSend)
                                {
                                    if (!AbonentString.Contains(cvip))
                                    {
                                        res = false;
                                    }
                                }
                                if (res == true)
                                {
                                    int Index = MainTab.Items.IndexOf(item);
                                    MainTab.SelectedIndex = Index;
                                    focusCurrentTextBox();
                                    return;
                                }
                            }
                        }
                    }

                    // No match: a new multi-address tab is built, with no Cvip in its header.
                    listHeader = new List<ChatTabHeaderViewModel>();
                    Guid GuId = Guid.NewGuid();
                    listHeader.Add(new ChatTabHeaderViewModel
                    {
                        CaptionTab = "Многоадресное",
                        Guid = GuId,
                    });

                    // Unlike createTab, no ShowHistory handler is attached to this MessageControl.
                    MessageControl chatControlNew = new MessageControl();
                    ChatTabViewModel viewmodel = new ChatTabViewModel(MyVip, IdServLog)
                    {
                        NameInvSender = srcInvAbonent,
                        SrcSend = AbonentString,
                        MultiMess = Visibility.Visible
                    };

                    TabItem tab = new TabItem
                    {
                        Content = chatControlNew,
                        Header = AddTemplateForHeaderTabItem(listHeader, "False"),
                        DataContext = viewmodel,
                        Tag = GuId
                    };

                    // добавим вкладку
                    this.MainTab.Items.Add(tab);
                    // Same rule as for single tabs: switch only if the current text box is blank
                    // after trimming, otherwise mark the new tab "True".
                    if (((MainTab.SelectedItem as TabItem).Content as MessageControl).BoxTextMessage.Text.Trim().Length == 0)
                    {
                        MainTab.SelectedIndex = MainTab.Items.Count - 1;
                    }
                    else
                    {
                        (((MainTab.Items[MainTab.Items.Count - 1] as TabItem).Header as HeaderedContentControl).Tag) = "True";
                    }

                    // Pre-picks each requested abonent in the recipient list, taking the last
                    // NameInvSender entry whose Abonent.cVip equals the padded code.
                    foreach (String item in AbonentString)
                    {
                        ServerLoginAbonent test = (chatControlNew.MultiAbonent.DataContext as ChatTabViewModel).NameInvSender.Where(q => q.Abonent.cVip == item).LastOrDefault();
                        chatControlNew.MultiAbonent.SelectedItems.Add(test);
                    }

                    focusCurrentTextBox();
                }
            }

            catch (UIException Uiex)
            {
                // UIException messages are shown to the user as they are; other errors are logged
                // and a generic box is shown.
                MessageBox.Show(Uiex.Message, "Ошибка при открытии вкладки чата", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Ошибка при открытии вкладки чата. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Queued at Background priority, so focus moves only after the higher-priority layout and
        /// render work of the tab change.
        /// </summary>
        private void focusCurrentTextBox()
        {
            if (MainTab.SelectedItem != null)
            {
                this.Dispatcher.BeginInvoke(new Func<bool>(((MainTab.SelectedItem as TabItem).Content as MessageControl).BoxTextMessage.Focus), System.Windows.Threading.DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Builds a tab header from this control's "OnlyTabStyle", "titleText" and "contentText"
        /// resources. The caption list becomes the Header and the show string ("True" or "False")
        /// becomes the Tag.
        /// </summary>
        private HeaderedContentControl AddTemplateForHeaderTabItem(List<ChatTabHeaderViewModel> TabCaption, string show)
        {
            return new HeaderedContentControl()
            {
                Style = this.Resources["OnlyTabStyle"] as Style,
                HeaderTemplate = this.Resources["titleText"] as DataTemplate,
                ContentTemplate = this.Resources["contentText"] as DataTemplate,
                Header = TabCaption,
                Tag = show, // для признака выводить или нет камушек
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch
            };
        }

        /// <summary>
        /// Sends the selected tab's text (with any attachments) to each recipient. It checks the
        /// connection, builds attachments reused by hash, saves one Message per recipient, queues
        /// them, raises SendMessage, shows the result and clears the inputs.
        /// </summary>
        private void BtnSendMessage_Click(object sender, RoutedEventArgs e)
        {
            if (MainTab.Items.Count != 0)
            {
                TabItem tab = MainTab.SelectedItem as TabItem;
                MessageControl Tab_item = tab.Content as MessageControl;
                // Empty text cancels the send; whitespace alone does not.
                if (string.IsNullOrEmpty(Tab_item.BoxTextMessage.Text))
                {
                    return;
                }

                int[] Vip = new int[0];
                string MessId = "";
                List<string> MsgsIds = new List<string>();
                {
                    context = GetContext();
                    HeaderedContentControl headerCtrView = tab.Header as HeaderedContentControl;
                    // A single-abonent tab sends to the Cvip values of its header list.
                    if ((headerCtrView.Header as List<ChatTabHeaderViewModel>)[0].CaptionTab != "Многоадресное")
                    {
                        Vip = (headerCtrView.Header as List<ChatTabHeaderViewModel>).Select(x => x.Cvip).ToArray();
                    }
                    else
                    {
                        // A multi-address tab needs at least one picked recipient; otherwise the
                        // user is told and nothing is sent.
                        if (Tab_item.MultiAbonent.SelectedItems.Count == 0)
                        {
                            MessageBox.Show("Выберите абонентов кому передать сообщение!", "Разговор - Информационное сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                        Vip = Tab_item.MultiAbonent.SelectedItems.Cast<ServerLoginAbonent>().Select(x => int.Parse(x.Abonent.cVip)).ToArray();
                    }

                    ILinkingClient Server = RC.Get<ILinkingClient>();
                    if (Server != null)
                    {
                        // Codes go here unpadded, e.g. 42 as "42".
                        Server.TestConnection(Vip.Select(o => o.ToString()).ToArray());
                    }

                    // Without the login record the method returns silently, before anything is
                    // saved.
                    ServerLogin serverLogin = context.GetList<ServerLogin>(x => x.Where(Q => Q.id == IdServLog)).FirstOrDefault();
                    if (serverLogin == null)
                    {
                        return;
                    }
                    string login = serverLogin.cUserID;

                    List<FileContent> filecontents = new List<FileContent>();
                    // Attachment menu items with a Tag hold a file path in the Tag and a display
                    // name in the Header.
                    if (!string.IsNullOrEmpty(Tab_item.BoxAllAddFiles.Text))
                    {
                        foreach (object fileEntry in Tab_item.MenuForAddFile.Items)
                        {
                            MenuItem mnu = fileEntry as MenuItem;
                            if ((mnu != null) && (mnu.Tag != null))
                            {
                                string fileID = cGuid.Guid();
                                string fileName = mnu.Header.ToString();
                                string filePath = mnu.Tag.ToString();
                                byte[] data;
                                try
                                {
                                    // Any unreadable file cancels the whole send after a warning;
                                    // nothing is saved.
                                    data = File.ReadAllBytes(filePath);
                                }
                                catch (Exception ex)
                                {
                                    RC.Get<ILog>().Error(ex, true);
                                    MessageBox.Show("Ошибка доступа к файлу - " + fileName + "\n" + ex, "Разговор - Информационное сообщение", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return;
                                }
                                int dataSize = data.Length;
                                byte[] hashByte = null;
                                // The 16-byte MD5 digest is turned into text with code page 1251
                                // and used as the cHash lookup key.
                                using (HashAlgorithm hash = MD5.Create())
                                {
                                    hashByte = hash.ComputeHash(data);
                                }
                                string hashString = Encoding.GetEncoding(1251).GetString(hashByte);

                                // Content with the same hash is reused instead of being stored
                                // again.
                                FileContent existsContents = context.GetList<FileContent>(x => x.Where(Q => Q.cHash == hashString)).FirstOrDefault();
                                if (existsContents != null)
                                {
                                    fileID = existsContents.id;

                                    try
                                    {
                                        filecontents.Add(existsContents);
                                    }
                                    catch (Exception ex)
                                    {
                                        RC.Get<ILog>().Error(ex, true);
                                    }
                                }
                                else
                                {
                                    // New content gets a fresh cGuid id and stores the bytes, the
                                    // hash, the display name and the byte count.
                                    filecontents.Add(new FileContent()
                                    {
                                        id = fileID,
                                        bData = data,
                                        cHash = hashString,
                                        cFileName = fileName,
                                        nSize = dataSize
                                    });
                                }
                            }
                        }
                    }

                    // Builds one Message per recipient, each with its own id, idMain equal to that
                    // id, and the same FileContent objects. For example, 3 recipients and 2 files
                    // give 3 messages, each linked to the same 2 contents.
                    List<Message> MessageList = new List<Message>();
                    foreach (int TempVip in Vip)
                    {
                        // After the loop MessId holds the last id, which is the only one when
                        // there is a single recipient.
                        MessId = cGuid.Guid();
                        MsgsIds.Add(MessId);
                        Message msg = new Message()
                        {
                            id = MessId,
                            cText = Tab_item.BoxTextMessage.Text,
                            dDate = System.DateTime.Now,
                            idMain = MessId,
                            cVipSource = MyVip,
                            bIncoming = false,
                            cVipDest = TempVip.ToString("00000"),
                            cUserID = login
                        };
                        MessageList.Add(msg);
                        filecontents.ForEach(x => msg.FileContent.Add(x));
                    }
                    // A save failure is logged and shown, and nothing is queued.
                    try { context.SaveObject(MessageList); }
                    catch (Exception ex) { RC.Get<ILog>().Error(ex, true); MessageBox.Show("Ошибка сохранения сообщения. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error); return; }

                    // Формиирование очереди на передачу
                    try
                    {
                        // MakeQueueRecords returns queue ids for the saved "_Message" ids, and
                        // SendByQueueId sends them. A failure here is reported but does not stop
                        // the rest of the method.
                        string[] list = RC.Get<IQueueMaker>().MakeQueueRecords(MyVip, "_Message", MsgsIds.ToArray());
                        RC.Get<ILinkingClient>().SendByQueueId(list);

                    }
                    catch (UIException Uiex)
                    {
                        MessageBox.Show(Uiex.Message, "Ошибка передачи сообщения в очередь", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    catch (Exception ex)
                    {
                        RC.Get<ILog>().Error(ex, true);
                        MessageBox.Show("Ошибка передачи сообщения в очередь. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    // Raised even if queueing failed, since the messages are already saved.
                    if (SendMessage != null)
                    {
                        SendMessage();
                    }
                    // One recipient is shown through MessageForAbonent, which may open that
                    // abonent's tab; several go through MultiMessage.
                    if (Vip.Count() == 1)
                    {
                        MessageForAbonent(Vip[0], MessId, true);
                    }
                    else
                    {
                        MultiMessage(Vip, MsgsIds.ToArray());
                    }
                    Tab_item.BoxTextMessage.Text = null;
                    Tab_item.MenuForAddFile.Tag = null;
                    // Removes attachment entries from the end until only the first two menu items
                    // remain.
                    while (Tab_item.MenuForAddFile.Items.Count != 2)
                    {
                        Tab_item.MenuForAddFile.Items.RemoveAt(Tab_item.MenuForAddFile.Items.Count - 1);
                    }
                    Tab_item.listFiles.Clear();
                }
            }
        }

        /// <summary>
        /// Clears the unseen marker of the newly selected tab, then queues a scroll to its last
        /// message and a text-box focus, so both run after the selection change has finished.
        /// </summary>
        private void MainTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MainTab.SelectedItem != null)
            {
                // Header Tags are the strings "True" and "False" set by
                // AddTemplateForHeaderTabItem and OpenTab.
                if (((MainTab.SelectedItem as TabItem).Header as HeaderedContentControl).Tag.ToString() == "True")
                {
                    ((MainTab.SelectedItem as TabItem).Header as HeaderedContentControl).Tag = "False";
                }
                if (e.AddedItems.Count > 0)
                {
                    TabItem tab = e.AddedItems[0] as TabItem;
                    if (tab != null)
                    {
                        MessageControl msgControl = tab.Content as MessageControl;

                        if (msgControl.ListBoxHistoryMessage.Items.Count > 0)
                        {
                            // The tab index is looked up when the queued action runs, not when it
                            // is queued.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                FocusOnLastMessage(MainTab.Items.IndexOf(tab), msgControl.ListBoxHistoryMessage.Items.Count - 1);
                            }));
                        }
                        Dispatcher.BeginInvoke(new Action(() => { msgControl.BoxTextMessage.Focus(); }));
                    }
                }
            }
        }

        /// <summary>
        ///     Почвлялет вкладку чата для абонента поиска сообщения по id и переход на конкретное сообщение
        /// </summary>
        /// <param name="messageId">id Сообщения</param>
        public void HighlightMessage(string messageId)
        {
            // Finds the first Message whose idMain equals the given id; an unknown id does
            // nothing.
            Message msg = GetContext().GetList<Message>().FirstOrDefault(x => x.idMain == messageId);
            if(msg != null)
            {
                // The chat partner is the source for incoming messages and the destination for
                // outgoing ones, e.g. "00042" becomes 42.
                int vip = Convert.ToInt32(msg.bIncoming ? msg.cVipSource : msg.cVipDest);
                TabItem tab = getChatTab(vip);
                // createTab does not select the tab, so the selection is set explicitly right
                // after.
                if (tab == null)
                {
                    tab = createTab(vip);
                }
                MainTab.SelectedItem = tab;
                ChatTabViewModel mv = tab.DataContext as ChatTabViewModel;
                // If the tab's history starts later than the message date, the start is moved back
                // to that date, so the message can be shown and then selected through
                // SelectMessageId.
                if (mv.ShowMessagesFrom > msg.dDate)
                {
                    mv.ShowMessagesFrom = msg.dDate;
                }
                (tab.Content as MessageControl).SelectMessageId = msg.id;
            }
            
        }
    }
}
