/*
 * Shows the abonents tied to the current server login in a data grid, with one status column per
 * link channel, and keeps the rows current from events raised by IClientPriravoMessageProcess.
 * OnInitialized subscribes to those events, reads the login number and channel list from
 * ILinkingClient and builds the rows through SetDataContext, which reloads ServerLoginAbonent rows
 * from the LinkingEntities context into an observable collection. Each row's ChannelST entries are
 * then updated in place by the state handlers, matched by abonent cVip and channel id. Menu,
 * double-click and command handlers turn the selected rows into integer abonent numbers and pass
 * them to the message process or, for properties, edit and save the abonent and its channel
 * options.
 */
using Priravo.Client.Interfaces;
using Priravo.Client.Linking;
using Priravo.Common.Interfaces;
using Priravo.Common.Linking.Model;
using Priravo.Controls.AbonentControls.ViewModel;
using Data.Linking.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Torsalin.Exceptions;

namespace Priravo.Controls.AbonentControls
{
	/// <summary>
	/// Interaction logic for AbonentsList.xaml
	/// </summary>
	public partial class AbonentsList : UserControl, IDisposable
	{
		public static RoutedCommand AskBalance = new RoutedCommand();
		public static RoutedCommand AddToShowGroupCommand = new RoutedCommand();
		public static RoutedCommand RemoveFromShowGroupCommand = new RoutedCommand();
		/// <summary>
		/// Channel list taken from ILinkingClient in OnInitialized; it stays null until then, and
		/// the channel handlers look channels up in it by ChannelID.
		/// </summary>
		private IList<ChannelInfo> HaveChannel;
		/// <summary>
		/// Login number that SetDataContext uses to filter ServerLoginAbonent rows by
		/// cServerLoginID.
		/// </summary>
		public string IdServerlogin;
		public string SystemType;
		/// <summary>
		/// Set in OnInitialized and set again on every SetDataContext call, so saves and lookups
		/// use the context from the latest reload.
		/// </summary>
		private IClientContext context;

		public AbonentsList()
		{
			InitializeComponent();
			// Default sort key read by Sort; DataGridAbonent_Sorting changes it when the user
			// sorts by the first or second column.
			AbonentFormSortingBy = "Name";

			IPriravoAssociation avtest = RC.Get<IPriravoAssociation>();
			// The properties menu item and multi-row selection are only added when an
			// IPriravoAssociation is registered.
			if (avtest != null)
			{
				this.DataGridAbonent.SelectionMode = DataGridSelectionMode.Extended;

				MenuItem Properties = new MenuItem { Name = "Property", Header = "Свойства" };
				Image img = new Image
				{
					Source = new BitmapImage( new Uri("pack://application:,,,/Priravo.Controls;component/Images/Configure.ico")),
					Width = 16,
					Height = 16
				};
				Properties.Icon = img;
				Properties.Click += this.PropertyMenu_Click;
				DataGridAbonent.ContextMenu.Items.Add(Properties); 
				
				
				
				// Mobile and RST branches lose the SendMenu item, so SendAllData can then only be
				// reached by calling it directly.
				if (avtest.BranchType == Common.Model.PriravoBranchType.Mobile || avtest.BranchType == Common.Model.PriravoBranchType.RST)
				{
					DataGridAbonent.ContextMenu.Items.Remove(SendMenu);
				}
			}
			// A menu left with no items is removed, so right-clicking shows nothing instead of an
			// empty popup.
			if (DataGridAbonent.ContextMenu.Items.Count == 0)
				DataGridAbonent.ContextMenu = null;
		}

		public string AbonentFormSortingBy { get; set; }

		#region IDisposable Members

		/// <summary>
		/// Освобождает ресурсы, используемые текущим экземпляром класса.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		private void PropertyMenu_Click(object sender, RoutedEventArgs e)
		{
			// Every selected cVip is parsed to an int; the lookups below format it back with
			// "00000", so 42 becomes "00042", and the match relies on cVip being stored in that
			// five-digit zero-padded form.
			int[] selected = DataGridAbonent.SelectedItems.Cast<SLAWithStatusViewModel>().Select(x => int.Parse(x.SLA.Abonent.cVip)).ToArray();

			IPriravoAssociation avtest = RC.Get<IPriravoAssociation>();

			// The dialog is opened only when exactly one row is selected; any other count does
			// nothing.
			if (selected.Count() == 1)
			{
				string abonenetId = string.Empty;
				AbonentPropertiesForm dialogForm = new AbonentPropertiesForm();
				try
				{
					string FromAbonent = selected[0].ToString("00000");
					Abonent localAbnt =
						context.GetList<Abonent>().Where(Q => Q.cVip == FromAbonent).FirstOrDefault();
					string abonentName = localAbnt.cName;
					// The nick field falls back to the name when no nick is stored.
					string abonentNick = string.IsNullOrEmpty(localAbnt.cNick)
												 ? localAbnt.cName
												 : localAbnt.cNick;
					dialogForm.Title = "Свойства абонента: " + abonentName;
					dialogForm.ValueNick = abonentNick;
					abonenetId = localAbnt.id;

					// Only RST branches show the address field, which is read from the
					// AbonentChannel options of the sub-channel whose idChannel is "A"; other
					// branches hide both address controls.
					if (avtest.BranchType == Common.Model.PriravoBranchType.RST)
					{
						ChannelSub subChnlA =
							context.GetList<ChannelSub>().Where(w => w.idChannel == "A").FirstOrDefault();
						AbonentChannel abntchannel = subChnlA == null ? null :
							context.GetList<AbonentChannel>().Where(w => (w.idAbonent == abonenetId) && (w.nSubChannel == subChnlA.id)).FirstOrDefault();
						if (abntchannel != null)
							dialogForm.ValueAdress = abntchannel.cOptions;
					}
					else
					{
						dialogForm.adressText.Visibility = System.Windows.Visibility.Collapsed;
						dialogForm.txtadressname.Visibility = Visibility.Collapsed;
					}
				}
				catch (ClientContextException ex)
				{
					RC.Get<ILog>().Error(ex, true);
					MessageBox.Show(ex.UIMessage, "Ошибка загрузки настроек.", MessageBoxButton.OK,
									MessageBoxImage.Error);
				}
				catch (Exception ex)
				{
					RC.Get<ILog>().Error(ex, true);
					MessageBox.Show("Ошибка загрузки настроек. Подробности в логе.", "Ошибка загрузки настроек", MessageBoxButton.OK, MessageBoxImage.Error);
				}

				// The dialog is shown even if loading failed, holding whatever values were set
				// before the error.
				dialogForm.ShowDialog();
				if (dialogForm.DialogResult != null)
				{
					if (dialogForm.DialogResult.Value)
					{
						try
						{
							if (avtest.BranchType == Common.Model.PriravoBranchType.RST)
							{
								ChannelSub subChnl =
									context.GetList<ChannelSub>().Where(w => w.idChannel == "A")
										.FirstOrDefault
										();
								if (subChnl != null)
								{
									// An existing AbonentChannel row for this abonent and
									// sub-channel is updated; if there is none, a new row is
									// created with the entered address.
									IList<AbonentChannel> AbnChannels = context.GetList<AbonentChannel>()
										.Where(w => ((w.idAbonent == abonenetId) &&
													 (w.nSubChannel == subChnl.id)))
										.ToList();
									if (AbnChannels != null)
									{
										if (AbnChannels.Count > 0)
										{
											// On update, an empty address is stored as null rather
											// than as an empty string.
											AbnChannels[0].cOptions = !String.IsNullOrEmpty(dialogForm.ValueAdress)
																		  ? dialogForm.ValueAdress
																		  : null;
											context.SaveObject(AbnChannels[0]);
										}
										else
										{
											AbonentChannel abnChannel = new AbonentChannel();
											abnChannel.idAbonent = abonenetId;
											abnChannel.cOptions = dialogForm.ValueAdress;
											abnChannel.nSubChannel = subChnl.id;
											context.SaveObject(abnChannel);
										}
									}
								}
							}

							// The abonent is looked up again here instead of reusing the one
							// loaded for the dialog, so its new nick is saved on the object from
							// the current context.
							string FromAbonent = selected[0].ToString("00000");
							Abonent localAbnt =
								context.GetList<Abonent>().Where(Q => Q.cVip == FromAbonent).FirstOrDefault();
							if (localAbnt != null)
							{
								localAbnt.cNick = dialogForm.ValueNick;
								context.SaveObject(localAbnt);
							}

							// Reloads the whole list so the saved nick shows in the grid.
							meditaor_AbonentListChanged();
						}
						catch (ClientContextException ex)
						{
							RC.Get<ILog>().Error(ex, true);
							MessageBox.Show(ex.UIMessage, "Ошибка сохранения настроек.", MessageBoxButton.OK,
											MessageBoxImage.Error);
						}
						catch (Exception ex)
						{
							RC.Get<ILog>().Error(ex, true);
							MessageBox.Show("Ошибка сохранения настроек. Подробности в логе.", "Ошибка сохранения настроек", MessageBoxButton.OK, MessageBoxImage.Error);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds an ascending sort on column 0 for "Icon" or column 1 for "Name"; any other value
		/// leaves the grid unsorted. Descriptions are added and never cleared here, so each reload
		/// appends another one.
		/// </summary>
		private void Sort()
		{
			switch (AbonentFormSortingBy)
			{
				case "Icon":
					DataGridAbonent.Columns[0].SortDirection = ListSortDirection.Ascending;
					DataGridAbonent.Items.SortDescriptions.Add(new SortDescription(DataGridAbonent.Columns[0].SortMemberPath, ListSortDirection.Ascending));
					break;
				case "Name":
					DataGridAbonent.Columns[1].SortDirection = ListSortDirection.Ascending;
					DataGridAbonent.Items.SortDescriptions.Add(new SortDescription(DataGridAbonent.Columns[1].SortMemberPath, ListSortDirection.Ascending));
					break;
			}
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			var client = RC.Get<ILinkingClient>();
			var clientPriravoMessageProcess = RC.Get<IClientPriravoMessageProcess>();
			// These subscriptions drive every live update of the grid, the log combo box and the
			// list reload.
			clientPriravoMessageProcess.AbonentStateChanged += new EventHandler<AbonentStateEventArgs>(meditaor_AbonentStateChanged);
			clientPriravoMessageProcess.ChannelStateChanged += new EventHandler<ChannelStateEventArgs>(meditaor_ChannelStateChanged);
			clientPriravoMessageProcess.SendStateChanged += new EventHandler<SendStateEventArgs>(meditaor_SendStateChanged);
			clientPriravoMessageProcess.OnLogLineFormed += new LogLineFormedEventHandler(meditaor_OnLogLineFormed);
			clientPriravoMessageProcess.AbonentListChanged += new Action(meditaor_AbonentListChanged);
			clientPriravoMessageProcess.NewUserSendOperation += new Action(meditaor_NewUserSendOperation);

			this.context = RC.GetContext<LinkingEntities>();
			
			IdServerlogin = client.LoginNumber;
			HaveChannel = client.Channels;
			// SetDataContext needs IdServerlogin and HaveChannel, so it must run after both are
			// set.
			SetDataContext();
			int num = 0;
			if (HaveChannel != null)
			{
				foreach (var channel in HaveChannel)
				{
					System.Windows.Visibility tempVisibility = System.Windows.Visibility.Visible;
					if (!channel.ShowToUser)
						tempVisibility = System.Windows.Visibility.Hidden;

					// Inserting at Count - 1 places each channel column just before the last
					// column, so that column stays rightmost; with three columns the first channel
					// goes to index 2.
					int InsertionIndex = DataGridAbonent.Columns.Count;
					this.DataGridAbonent.Columns.Insert(InsertionIndex - 1, new DataGridTemplateColumn
					{
						Header = channel,
						CellTemplate = window.Resources["ChannelTemplate"] as DataTemplate,
						HeaderStyle = window.Resources["headerStyle"] as Style,
						Visibility = tempVisibility,
						CanUserResize = true,
						CanUserSort = false
					});

					// Adds another ChannelInfoViewModel for this channel to every row loaded by
					// SetDataContext, with TotalCount starting at int.MaxValue.
					foreach (SLAWithStatusViewModel item in this.DataContext as IList<SLAWithStatusViewModel>)
					{
						item.ChannelST.Add(new ChannelInfoViewModel { IdChannel = channel.ChannelID, TotalCount = int.MaxValue });
					}

					++num;
				}
			}
		}

		private void meditaor_ChannelStateChanged(object sender, ChannelStateEventArgs e)
		{
			// The event's numeric ChannelId is compared as a string against ChannelID; unknown
			// channels are ignored, and a null BalanceString leaves the previous balance in place.
			ChannelInfo channelInfo = HaveChannel.FirstOrDefault(x => x.ChannelID == e.ChannelId.ToString());
			if (channelInfo != null)
			{
				channelInfo.LineLevel = e.SignalLevel;
				if (e.BalanceString != null)
				{
					channelInfo.BalanceString = e.BalanceString;
				}
			}
		}

		private void SetDataContext()
		{
			context = RC.GetContext<LinkingEntities>();
			// The old collection is emptied before the new one replaces it as DataContext.
			if (DataContext != null)
			{
				(DataContext as IList).Clear();
			}

			// Only active links (lState true) for this login are loaded, with each row's Abonent
			// and AbonentGroup included, ordered by nSortOrder, and each row is wrapped in a view
			// model.
			var list = context.GetList<ServerLoginAbonent>(l => l.Include("Abonent.AbonentGroup").Where(Q => (Q.cServerLoginID == IdServerlogin) && (Q.lState == true))
			                  .OrderBy(Q => Q.nSortOrder) ).ToList().Select(x => new SLAWithStatusViewModel { SLA = x }).ToList();

			ObservableCollection<SLAWithStatusViewModel> observableData = new ObservableCollection<SLAWithStatusViewModel>();
			list.ForEach(x => 
				observableData.Add(x));
			this.DataContext = observableData;

			Sort();
			var num = 0;
			
			// Every row gets one ChannelInfoViewModel per channel; with no channel list the rows
			// keep empty ChannelST collections.
			foreach (var channel in HaveChannel ?? new List<ChannelInfo>())
			{
				foreach (SLAWithStatusViewModel item in this.DataContext as IList<SLAWithStatusViewModel>)
				{
					item.ChannelST.Add(new ChannelInfoViewModel { IdChannel = channel.ChannelID, TotalCount = int.MaxValue });
				}
				++num;
			}
		}

		/// <summary>
		/// Clears the progress colour and resets TotalCount to int.MaxValue on every channel cell
		/// of every row when a new send starts.
		/// </summary>
		private void meditaor_NewUserSendOperation()
		{
			for (int index = 0; index < DataGridAbonent.Items.Count; index++)
			{
				foreach (var ch in HaveChannel)
				{
					ChannelInfoViewModel chInfo = (DataGridAbonent.Items[index] as SLAWithStatusViewModel).ChannelST.FirstOrDefault(x => x.IdChannel == ch.ChannelID);
					chInfo.ProgressBrush = null;
					chInfo.TotalCount = int.MaxValue;
				}
			}
		}

		private void meditaor_AbonentListChanged()
		{
			SetDataContext();
		}

		private void meditaor_OnLogLineFormed(object arg1, string arg2, System.Drawing.Color arg3, string arg4)
		{
			// Copies the System.Drawing colour channel by channel into a WPF colour for the item
			// brush.
			System.Windows.Media.Color color = new System.Windows.Media.Color { A = arg3.A, B = arg3.B, G = arg3.G, R = arg3.R };
			// Trims from the end while 200 or more items remain, so after the insert the log holds
			// at most 200 entries with the newest first; at exactly 200, one is removed and the
			// insert brings the count back to 200.
			while (Log.Items.Count >= 200)
			{
				Log.Items.RemoveAt(Log.Items.Count - 1);
			}

			Log.Items.Insert(0, new System.Windows.Controls.ComboBoxItem { Content = arg2, Background = new SolidColorBrush(color), Tag = arg4 });

			// Selecting the new entry makes the closed combo box show the latest line with its
			// background colour.
			Log.SelectedIndex = 0;
			Log.Background = (Log.SelectedItem as ComboBoxItem).Background;
		}

		private void meditaor_SendStateChanged(object sender, SendStateEventArgs e)
		{
			if (DataGridAbonent.ItemsSource != null)
			{
				// The row is found by formatting the event's abonent number as five digits and
				// comparing it with cVip.
				SLAWithStatusViewModel sLA = (DataGridAbonent.ItemsSource as IEnumerable<SLAWithStatusViewModel>).FirstOrDefault(x => x.SLA.Abonent.cVip == e.AbonentNumber.ToString("00000"));
				if (sLA != null)
				{
					// A non-zero channel updates only that channel's cell: an error turns it red,
					// any other state stores the counts and clears the colour. A zero channel only
					// has an effect for errors, which mark every channel of the row red.
					if (e.ChannelId != 0)
					{
						var p = sLA.ChannelST.FirstOrDefault(x => x.IdChannel == e.ChannelId.ToString());
						if (e.State == SendState.Error)
							p.ProgressBrush = Brushes.Red;
						else
						{
							p.TotalCount = e.TotalCount;
							p.SentCount = e.TotalSent;
							p.ProgressBrush = null;
						}
					}
					else if (e.State == SendState.Error)
					{
						foreach (var p in sLA.ChannelST)
						{
							p.ProgressBrush = Brushes.Red;
						}
					}
				}
			}
		}

		private void meditaor_AbonentStateChanged(object sender, AbonentStateEventArgs e)
		{
			try
			{
				// Events with no channel id are ignored; online shows the connect image on the
				// matching cell, offline clears it.
				if ((e != null) && (e.ChannelId != 0))
				{
					if (DataGridAbonent.ItemsSource != null)
					{
						SLAWithStatusViewModel sLA = (DataGridAbonent.ItemsSource as IEnumerable<SLAWithStatusViewModel>).FirstOrDefault(x => x.SLA.Abonent.cVip == e.AbonentNumber.ToString("00000"));
						if ((sLA != null) && (sLA.ChannelST != null))
						{
							ChannelInfoViewModel chnlInfo = sLA.ChannelST.FirstOrDefault(x => x.IdChannel == e.ChannelId.ToString());
							if (chnlInfo != null)
							{
								if (e.IsOnline)
								{
									var sourcePath = @"/Priravo.Controls;component/Images/Connect.png";
									chnlInfo.ImageStatus = new BitmapImage(new Uri(sourcePath, UriKind.Relative));
								}
								else
								{
									chnlInfo.ImageStatus = null;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are only logged, so a failed status update does not interrupt the event
				// source.
				RC.Get<ILog>().Error(ex, true);
			}
		}

		private void SendMenu_Click(object sender, RoutedEventArgs e)
		{
			SendAllData();
		}

		private void SendMessageMenu_Click(object sender, RoutedEventArgs e)
		{
			int[] selected = DataGridAbonent.SelectedItems.Cast<SLAWithStatusViewModel>().Select(x => int.Parse(x.SLA.Abonent.cVip)).ToArray();
			RC.Get<IClientPriravoMessageProcess>().OpenChatForm(selected, null);
		}

		public int[] GetSelectedAbonents()
		{
			var res = DataGridAbonent.SelectedItems.Cast<SLAWithStatusViewModel>().Select(x => int.Parse(x.SLA.Abonent.cVip)).ToArray();
			return res;
		}

		private void DataGridAbonent_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Walks up the visual tree from the click target and ignores double-clicks inside a
			// column header or scroll bar, so only clicks on rows open the chat form.
			DependencyObject originalSource = e.OriginalSource as DependencyObject;
			DependencyObject parent;
			while ((parent = System.Windows.Media.VisualTreeHelper.GetParent(originalSource)) != null)
			{
				if (parent.GetType().Name == "DataGridColumnHeader" || parent.GetType().Name == "ScrollBar")
				{
					return;
				}
				originalSource = parent;
			}

			int[] selected = DataGridAbonent.SelectedItems.Cast<SLAWithStatusViewModel>().Select(x => int.Parse(x.SLA.Abonent.cVip)).ToArray();
			RC.Get<IClientPriravoMessageProcess>().OpenChatForm(selected, null);
		}

		private void Log_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBoxItem selectedItem = Log.SelectedItem as ComboBoxItem;
			if (selectedItem != null)
				Log.Background = selectedItem.Background;
		}

		public void SendAllData()
		{
			try
			{
				// Sends to the selected abonents. UIException and TorsalinException show their own
				// message; any other exception is logged and a generic message is shown.
				int[] selected = DataGridAbonent.SelectedItems.Cast<SLAWithStatusViewModel>().Select(x => int.Parse(x.SLA.Abonent.cVip)).ToArray();
				RC.Get<IClientPriravoMessageProcess>().SendAllData(selected);
			}
			catch (UIException ex)
			{
				System.Windows.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (TorsalinException ex)
			{
				System.Windows.MessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				RC.Get<ILog>().Error(ex, true);
				System.Windows.MessageBox.Show("Нераспознаная ошибка при отправке данных.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Освобождает неуправляемые ресурсы, занятые объектом, и, при необходимости, освобождает управляемые ресурсы.
		/// </summary>
		/// <param name="disposing">
		/// Если <c>true</c> - освобождение управляемых и неуправляемых ресурсов,
		/// Если <c>false</c> - освобождение только неуправляемых.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion

		private void AskBalanceExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// The command parameter is the channel id; the cached line level is reset to 0 before
			// the client asks for fresh channel info, and a new level then arrives through
			// meditaor_ChannelStateChanged.
			ChannelInfo channelInfo = HaveChannel.FirstOrDefault(x => x.ChannelID == System.Convert.ToString(e.Parameter));
			if (channelInfo != null)
			{
				channelInfo.LineLevel = 0;
			}
			RC.Get<ILinkingClient>().RefreshChannelInfo(System.Convert.ToInt32(e.Parameter));
		}

		private void AskBalanceCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void DataGridAbonent_Sorting(object sender, DataGridSortingEventArgs e)
		{
			// Maps the clicked column's display position to the key Sort applies on the next
			// reload; sorting on any other column leaves the key unchanged.
			if (e.Column.DisplayIndex == 1)
			{
				AbonentFormSortingBy = "Name";
			}
			else if (e.Column.DisplayIndex == 0)
			{
				AbonentFormSortingBy = "Icon";
			}
		}

		private void AddToShowGroupCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{

		}

		private void AddToShowGroupCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void RemoveFromShowGroupCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{

		}

		private void RemoveFromShowGroupCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void mnuHide_Click(object sender, RoutedEventArgs e)
		{
			// Hides the selected abonents through the message process, then removes their rows
			// from the bound list directly instead of reloading, matching rows by the parsed cVip.
			int[] selected = GetSelectedAbonents();
			RC.Get<IClientPriravoMessageProcess>().HideAbonents(selected);
			
			var items = (DataGridAbonent.Items.Cast<SLAWithStatusViewModel>()).Where(x => selected.Contains(int.Parse(x.SLA.Abonent.cVip))).ToList();
			items.ForEach(x => (DataGridAbonent.ItemsSource as IList).Remove(x));
		}
	}
}
