using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace Priravo.Controls.AbonentControls.ViewModel {

	/// <summary>
	/// База для классов, расширющих List внутренней модели MessageContent, для их возможности контроля:
	/// Назначение каналов к передаче сообщения
	/// Отправка подтверждения о готовности принимать сообщения
	/// Получение подтвержения о готовности принять сообщение
	/// Получение файла
	/// Передачи сообщения
	/// и так дальше
	/// </summary>
	public class BaseViewModel : INotifyPropertyChanged {

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises PropertyChanged for the given property name; bindings update only for names that
		/// match exactly.
		/// </summary>
		protected void RaisePC(string prop) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(prop));
			}
		}

	}

	public class ChannelInfoViewModel : BaseViewModel {
        private string idChannel;
        /// <summary>
		/// Идентификатор канала передачи данных
		/// </summary>
		public string IdChannel {
			get { return idChannel; }
			set { idChannel = value; RaisePC("IdChannel"); }
		}

		private BitmapImage imageStatus;
		public BitmapImage ImageStatus {
			get { return imageStatus; }
			set { imageStatus = value; RaisePC("ImageStatus"); }
        }

		/// <summary>
		/// int.MaxValue means the total is not known yet, and the progress label stays hidden.
		/// </summary>
		private int totalCount = int.MaxValue;
		public int TotalCount {
			get { return totalCount; }
			// ProgressLabelVisibility is derived from TotalCount, so its change is raised here
			// too.
			set { totalCount = value; RaisePC("TotalCount"); RaisePC("ProgressLabelVisibility"); }
		}

		private int sendCount;
		public int SentCount {
			get { return sendCount; }
			set { sendCount = value; RaisePC("SentCount"); }
        }

		private System.Windows.Media.Brush progressBrush;
		public System.Windows.Media.Brush ProgressBrush {
			get { return  progressBrush; }
			set { progressBrush = value; RaisePC("ProgressBrush"); }
		}

		public System.Windows.Visibility ProgressLabelVisibility {
			get {
				if(totalCount != Int32.MaxValue)
					return System.Windows.Visibility.Visible;
				// Hidden rather than Collapsed, so the label keeps its space in the layout.
				return System.Windows.Visibility.Hidden;
			}
		}

	}

	/// <summary>
	/// Строка списка абонентов: запись логина сервера (SLA) и состояние передачи по каждому каналу
	/// </summary>
	public class SLAWithStatusViewModel : BaseViewModel {
		private Data.Linking.Model.Old.ServerLoginAbonent sla;
		public Data.Linking.Model.Old.ServerLoginAbonent SLA {
			get { return sla; }
			set { sla = value; RaisePC("SLA"); }
		}

		private readonly System.Collections.ObjectModel.ObservableCollection<ChannelInfoViewModel> channelST = new System.Collections.ObjectModel.ObservableCollection<ChannelInfoViewModel>();
		/// <summary>
		/// Один ChannelInfoViewModel на канал, сопоставляется по IdChannel
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<ChannelInfoViewModel> ChannelST {
			get { return channelST; }
		}
	}

}
