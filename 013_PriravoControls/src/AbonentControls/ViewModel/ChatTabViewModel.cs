using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Data.Linking.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Message = Data.Linking.Model.Old.Message;

namespace Priravo.Controls.AbonentControls.ViewModel {

	/// <summary>
	/// Заголовок вкладки чата: абонент вкладки (для многоадресной - только подпись) и её Guid для кнопки закрытия
	/// </summary>
	public class ChatTabHeaderViewModel {
		public int Cvip { get; set; }
		public string CaptionTab { get; set; }
		public Guid Guid { get; set; }
	}

	/// <summary>
	/// Одно сообщение в ленте чата
	/// </summary>
	public class ChatMessageViewModel : BaseViewModel {
		private Message allMessage;
		public Message AllMessage {
			get { return allMessage; }
			set { allMessage = value; RaisePC("AllMessage"); }
		}

		private int srcMyVip;
		/// <summary>
		/// Номер своего абонента: по нему сообщение отличается как своё или чужое
		/// </summary>
		public int SrcMyVip {
			get { return srcMyVip; }
			set { srcMyVip = value; RaisePC("SrcMyVip"); }
		}

		private string messageStatus;
		/// <summary>
		/// Состояние доставки ("deliver" - доставлено)
		/// </summary>
		public string MessageStatus {
			get { return messageStatus; }
			set { messageStatus = value; RaisePC("MessageStatus"); }
		}

		private string nameSender;
		public string NameSender {
			get { return nameSender; }
			set { nameSender = value; RaisePC("NameSender"); }
		}
	}

	/// <summary>
	/// Вкладка чата: лента сообщений с абонентами SrcSend начиная с ShowMessagesFrom, список получателей
	/// </summary>
	public class ChatTabViewModel : BaseViewModel {
		private readonly string myVip;
		private readonly string idServLog;
		private DateTime showMessagesFrom = DateTime.Today;
		private string[] srcSend;

		public ChatTabViewModel(string myVip, string idServLog) {
			this.myVip = myVip;
			this.idServLog = idServLog;
			DataMessage = new ObservableCollection<INotifyPropertyChanged>();
		}

		public ObservableCollection<INotifyPropertyChanged> DataMessage { get; private set; }

		/// <summary>
		/// Абоненты, которым можно отправить многоадресное сообщение
		/// </summary>
		public IList<ServerLoginAbonent> NameInvSender { get; set; }

		public Visibility MultiMess { get; set; }

		/// <summary>
		/// Абоненты вкладки; история загружается, как только они заданы
		/// </summary>
		public string[] SrcSend {
			get { return srcSend; }
			set { srcSend = value; LoadMessages(); }
		}

		/// <summary>
		/// Начало показываемой истории (по умолчанию - сегодня); смена даты перечитывает ленту
		/// </summary>
		public DateTime ShowMessagesFrom {
			get { return showMessagesFrom; }
			set { showMessagesFrom = value; LoadMessages(); RaisePC("ShowMessagesFrom"); }
		}

		/// <summary>
		/// Сообщения очереди этого логина сервера (тип _Message) с абонентами вкладки, не раньше ShowMessagesFrom, по времени
		/// </summary>
		private void LoadMessages() {
			if (srcSend == null || srcSend.Length == 0) return;
			IClientContext context = RC.GetContext<LinkingEntities>();
			if (context == null) return;

			string[] abonents = srcSend;
			string serverLogin = idServLog;
			DateTime from = showMessagesFrom;
			IList<Message> messages = context.GetListExt<Queue, Message>(q =>
				q.Where(x => x.MessageType.cTable == "_Message" && x.cServerLogin == serverLogin && abonents.Contains(x.cAbonent))
				.Join((q.Context as LinkingEntities).Message.Include("FileContent"), x => x.cKeyID, y => y.id, (x, y) => y)
				.Where(y => y.dDate >= from)
				.OrderBy(y => y.dDate));

			string[] vips = messages.Select(m => m.cVipSource).Distinct().ToArray();
			Dictionary<string, string> names = context.GetList<Abonent>(x => x.Where(a => vips.Contains(a.cVip)))
				.GroupBy(a => a.cVip).ToDictionary(g => g.Key, g => g.First().cName);

			int me = Convert.ToInt32(myVip);
			DataMessage.Clear();
			foreach (Message message in messages.GroupBy(m => m.id).Select(g => g.First())) {
				string name;
				names.TryGetValue(message.cVipSource ?? "", out name);
				DataMessage.Add(new ChatMessageViewModel { AllMessage = message, SrcMyVip = me, NameSender = name });
			}
		}
	}
}
