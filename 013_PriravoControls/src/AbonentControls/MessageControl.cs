using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Data.Linking.Model.Old;
using Torsalin;
using Torsalin.Interfaces.Logging;
using Priravo.Controls.AbonentControls.ViewModel;
using Torsalin.ReferenceCollector;
using System.Windows.Data;

namespace Priravo.Controls.AbonentControls {
	/// <summary>
	/// Логика взаимодействия для MessageControl.xaml
	/// </summary>
	public partial class MessageControl : UserControl {
		public event EventHandler<ShowMessageHistoryEventArgs> ShowHistory;

		/// <summary>
		/// Идентификатор сообщения которуе необходимо выделить в истории
		/// </summary>
		private string selectMessageId;
		public string SelectMessageId {
			get {
				return selectMessageId;
			}
			//Задачется идентификайор выделенной истории и прокручивание истории до выделенного сообщения
			set {
				// Looks up the message among the items already bound; when it is not loaded yet,
				// only the id is stored and the scroll happens later in
				// ListBoxHistoryMessage_TargetUpdated.
				var item = ListBoxHistoryMessage.Items.Cast<ChatMessageViewModel>().FirstOrDefault(x => x.AllMessage.id == value);

				if (item != null) {
					ListBoxHistoryMessage.ScrollIntoView(item);
				}
				// Stored even when no item matched, so a later history load can still scroll to
				// this message.
				selectMessageId = value;
			}
		}

		protected virtual void OnShowHistory(ShowMessageHistoryEventArgs evnt) {
			if (ShowHistory != null)
				ShowHistory(this, evnt);
		}

		/// <summary>
		/// Спсиок файлов которые подклеплялись к сообщению
		/// </summary>
		public List<string> listFiles = new List<string>();

		/// <summary>
		/// Создание новой команды, проброшенной в контекстное меню об удалении файлов, которые были добавлены к отправляемому сообщению
		/// </summary>
		public static RoutedCommand DeleteAllFilesCommand = new RoutedCommand();

		public MessageControl() {
			InitializeComponent();

			// The binding is added to this control's CommandBindings, so the command only routes
			// to it from menu items inside this control.
			CommandBinding deleteAllFiles = new CommandBinding(DeleteAllFilesCommand, DeleteAllFilesExecuted, DeleteAllFilesCanExecute);
			this.CommandBindings.Add(deleteAllFiles);
			ItemDeleteAllFiles.Command = DeleteAllFilesCommand;
		}

		/// <summary>
		/// Удаление всех присоединённых файлов к сообщению
		/// </summary>
		private void DeleteAllFilesExecuted(object sender, ExecutedRoutedEventArgs e) {
			// The first two items of the Files menu are the add-file and delete-all entries;
			// everything after them (separator and file entries) is removed.
			while (MenuForAddFile.Items.Count != 2) {
				MenuForAddFile.Items.RemoveAt(MenuForAddFile.Items.Count - 1);
			}

			// A null Tag means no size total, which the add and delete-all paths both treat as "no
			// files attached".
			MenuForAddFile.Tag = null;
			listFiles.Clear();
		}

		/// <summary>
		/// Доступность кнопки
		/// </summary>
		private void DeleteAllFilesCanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Disables the delete-all menu item while no file is attached.
			e.CanExecute = listFiles.Count > 0;
			e.Handled = true;
		}

		/// <summary>
		/// Добавление файла к отправляемому сообщению
		/// </summary>
		private void ItemAddFile_Click(object sender, RoutedEventArgs e) {
			
			//Проверка храниться ли в теге контекстного меню общий размер файлов который планируется отправлять, если да то происходит проверка не привышен ли предел 20МВ.
			//Если предел привышен то выводится информационное сообщение, если нет начинается процесс добавления файла
			if (MenuForAddFile.Tag != null && (int)MenuForAddFile.Tag == 20971520) {
				InformationMessage();
				return;
			}

			//Создание файлового диалога, для выбора файлов, которые пользователь хочет добавить в соощение.
			//Его свойства задаются в using и выполняется метод ShowDialog тем самым вызывается диалоговое окно
			//Также Filter устонавливает форматы файлов, которые можно прикреплять, но так как нельзя сканировать диалогово окно браузера на наличие сообщений,
			//задан формат который позволяет прикреплять все файлы
			//Multiselect позволяет получить множество файлов
			//Далее если диалоговое окно возвращает OK то начинается процесс считывания полученных файлов.

			string globalPatch = null;
			string shameFileName = null;

			using (System.Windows.Forms.OpenFileDialog shareFileMenu = new System.Windows.Forms.OpenFileDialog()) {
				shareFileMenu.InitialDirectory = "./";
				shareFileMenu.Filter = "All files (*.*)|*.*";
				shareFileMenu.FilterIndex = 2;
				shareFileMenu.RestoreDirectory = true;
				shareFileMenu.Multiselect = true;

				if (shareFileMenu.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					int countSuccessAddFiles = 0;

					foreach (string file in shareFileMenu.FileNames) {
						globalPatch = file;
						shameFileName = Path.GetFileName(globalPatch);

						// Duplicates are matched by full path, so the same file name from two
						// folders can both be attached.
						if (listFiles.Contains(globalPatch)) {
							MessageBox.Show(("Файл " + shameFileName) + " уже добавлен!", "Разговор - Добавление файла", MessageBoxButton.OK, MessageBoxImage.Asterisk);
						}
						else if (AddFile(globalPatch, shameFileName)) {
							countSuccessAddFiles++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Добавление файла
		/// </summary>
		/// <param name="fileName">Путь к файлу</param>
		/// <param name="shameFileName">Короткое имя файла</param>
		/// <returns></returns>
		private bool AddFile(string fileName, string shameFileName) {
			try {
				// Reads the whole file just to get its length, so a large file is loaded into
				// memory once before the limit check.
				int sizeFile = File.ReadAllBytes(fileName).Length;

				if (MenuForAddFile.Tag != null) {
					// The limit is 20971520 bytes = 20 * 1024 * 1024; a 15 MB file on top of 6 MB
					// already attached is refused.
					if (sizeFile > 20971520 || (int)MenuForAddFile.Tag + sizeFile > 20971520) {
						InformationMessage();
						return false;
					}
					MenuForAddFile.Tag = (int)MenuForAddFile.Tag + sizeFile;
				}
				else {
					if (sizeFile > 20971520) {
						InformationMessage();
						return false;
					}
					MenuForAddFile.Tag = sizeFile;
				}

				listFiles.Add(fileName);

				// BoxAllAddFiles shows the Tag total, so an empty text means this is the first
				// file and a separator goes in before its entry.
				if (!string.IsNullOrEmpty(BoxAllAddFiles.Text)) {
					AddNameInContextMenu(shameFileName);
				}
				else {
					MenuForAddFile.Items.Add(new System.Windows.Controls.Separator());
					AddNameInContextMenu(shameFileName);
				}
				return true;
			}
			catch (Exception ex) {
				//Если во время загрузки файла произошла ошибка то пользователю выводится информационное
				//сообщение об ошибке
				MessageBox.Show("Не удалось добавить файл.\n" + ex.Message, "Разговор - Информационное сообщение", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
		}
		
		/// <summary>
		/// Информирование о привышение 20МВ общем весе файлов
		/// </summary>
		private void InformationMessage() {
			MessageBox.Show("Суммарный размер добавляемых файлов \n не может превышать 20 МВ.", "Добавление файлов - Информационное сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
		}

		/// <summary>
		/// Добавление в контекстное поле - имени файла
		/// </summary>
		/// <param name="itemMenu">Имя файла который добавляется в контекстное меню</param>
		private void AddNameInContextMenu(string itemMenu) {
			MenuItem tmp = new MenuItem();
			tmp.Header = itemMenu;
			tmp.Style = (Style)this.FindResource("ItemsFileMenu");
			// The entry's Tag holds the full path, which the open and remove operations read back;
			// this relies on the file having just been added to listFiles.
			tmp.Tag = listFiles.Last();
			MenuForAddFile.Items.Add(tmp);
		}

		private void OperationWithFile(object sender, RoutedEventArgs e) {
			var header = sender as MenuItem;
			if (header != null) {
				// The clicked sub-item does not know its file, so the file entry whose submenu is
				// open is taken as the target.
				if (header.Header.ToString() == "Открыть файл") {
					foreach (object item in MenuForAddFile.Items) {
						MenuItem itemMenu = item as MenuItem;
						if (itemMenu != null) {
							if (itemMenu.IsSubmenuOpen == true) {
								string patchFile = itemMenu.Tag.ToString();
								OpenFile(patchFile);
								return;
							}
						}
					}
				}

				if (header.Header.ToString() == "Удалить файл из списка добавленных") {
					foreach (object item in MenuForAddFile.Items) {
						MenuItem itemMenu = item as MenuItem;
						if (itemMenu != null) {
							if (itemMenu.IsSubmenuOpen == true) {
								int sizeOldFile = 0;

								try {
									// The size is read again from disk, so if the file changed
									// since it was added the subtracted amount differs from what
									// was counted.
									sizeOldFile = File.ReadAllBytes(itemMenu.Tag.ToString()).Length;

									MenuForAddFile.Tag = Convert.ToInt32(MenuForAddFile.Tag) - sizeOldFile;
									MenuForAddFile.Items.Remove(itemMenu);
									listFiles.Remove(itemMenu.Tag.ToString());

									// Three items left means only the two fixed entries and the
									// separator, so the separator is removed and the total reset.
									if (MenuForAddFile.Items.Count == 3) {
										MenuForAddFile.Tag = null;
										MenuForAddFile.Items.RemoveAt(2);
									}

									return;
								}
								catch (Exception ex) {
									RC.Get<ILog>().Error(ex, true);
									MessageBox.Show("Возникала ошибка при исключени файла из списка добавленных.\n" + ex, "Разговор - Исключение файла", MessageBoxButton.OK, MessageBoxImage.Asterisk);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Отображение истории переписки между пользователями начиная с выбранной даты
		/// </summary>
		private void ShowHistoryMessage_Click(object sender, RoutedEventArgs e) {
			DateTime messageForDate = new DateTime();
			var senderHeader = sender as Hyperlink;

			if (senderHeader.Name == "YesterdayMessage") {
				messageForDate = DateTime.Now.AddDays(-1).Date;
			} else if (senderHeader.Name == "ForSevenDayMessage") {
				messageForDate = DateTime.Now.AddDays(-7).Date;
			} else if (senderHeader.Name == "ForThirtyDayMessage") {
				messageForDate = DateTime.Now.AddDays(-30).Date;
			} else if (senderHeader.Name == "ForThreeMounthMessage") {
				messageForDate = DateTime.Now.AddMonths(-3).Date;
			} else if (senderHeader.Name == "ForSixMounthMessage") {
				messageForDate = DateTime.Now.AddMonths(-6).Date;
			} else if (senderHeader.Name == "ForOneYearMessage") {
				messageForDate = DateTime.Now.AddYears(-1).Date;
			} else if (senderHeader.Name == "AllMessage") {
				// The "all" link asks for history from 1 January 2000 onward.
				messageForDate = new DateTime(2000, 01, 01, 0, 0, 0);
			}

			// When the sender matches none of the names, the date stays DateTime.MinValue.
			ShowMessageHistoryEventArgs e1 = new ShowMessageHistoryEventArgs() { MessageForDate = messageForDate };
			OnShowHistory(e1);
		}

		/// <summary>
		/// Операция связанная с файлом, принятым по сообщению
		/// </summary>
		private void OperationWithRecFile_Click(object sender, RoutedEventArgs e) {
			var header = sender as MenuItem;
			if (header != null) {
				// The Tag is bound to the parent menu item's DataContext, which is the received
				// FileContent.
				var fileContnetItem = header.Tag as FileContent;

				try {
					//Считывание файла
					byte[] tmpBFile = fileContnetItem.bData;
					// The buffer is cut to nSize bytes before writing, so any bytes in bData past
					// nSize are dropped.
					Array.Resize(ref tmpBFile, Convert.ToInt32(fileContnetItem.nSize));

					//Если действие совершается над файлом, то происходит проверка - специально создаётся для этого метод, занят ли этот файл.
					//Если файл свободен, то он открывается, если нет к имени приклеивается (n), это позволяет открыть более одного документа с одинаковым именем
					if (header.Header.ToString() == "Открыть файл") {
						// Received files go to the temp folder; GetReceivedFilePath throws if the
						// name would leave that folder.
						string pathFile = GetReceivedFilePath(Path.GetTempPath(), fileContnetItem.cFileName.ToString());
						int tmp = 1;

						// For a locked report.pdf the names tried are report(1).pdf, report(2).pdf
						// and so on until one is free.
						while (FileIsBusy(pathFile)) {
							string fileExt, fileNameDescription;
							fileExt = Path.GetExtension(fileContnetItem.cFileName);
							fileNameDescription = Path.GetFileNameWithoutExtension(fileContnetItem.cFileName);
							pathFile = GetReceivedFilePath(Path.GetTempPath(), fileNameDescription + string.Format("({0})", tmp) + fileExt);
							tmp++;
						}

						File.WriteAllBytes(pathFile, tmpBFile);
						OpenFile(pathFile);
					}

					if (header.Header.ToString() == "Сохранить файл") {
						using (System.Windows.Forms.SaveFileDialog saveShareMenu = new System.Windows.Forms.SaveFileDialog()) {
							saveShareMenu.InitialDirectory = "./";
							saveShareMenu.FileName = fileContnetItem.cFileName.ToString();

							if (saveShareMenu.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
								File.WriteAllBytes(saveShareMenu.FileName, tmpBFile);
							}
						}
					}
				}
				catch (Exception ex) {
					RC.Get<ILog>().Error(ex, true);
					string message = "";

					// Any exception other than one from opening is reported as a save error.
					if (header.Header.ToString() == "Открыть файл")
						message = "Возникла ошибка при попытке открыть принятый файл.\n";
					else
						message = "Возникла ошибка при попытке сохранить принятый файл.\n";

					MessageBox.Show(message + ex, "Разговор - Информационное сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
			}
		}

		/// <summary>
		/// Путь для принятого файла внутри указанной папки
		/// </summary>
		/// <param name="folder">Папка для файла</param>
		/// <param name="fileName">Имя принятого файла</param>
		private static string GetReceivedFilePath(string folder, string fileName) {
			// Only the last part of the name is kept, so "a\b.txt" becomes b.txt in the folder.
			string path = Path.Combine(folder, Path.GetFileName(fileName));
			char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
			string fullFolder = Path.GetFullPath(folder).TrimEnd(separators);
			string parent = Path.GetDirectoryName(Path.GetFullPath(path));

			// Compared case-insensitively with separators trimmed; a name resolving to a different
			// parent, such as "..", is rejected with ArgumentException.
			if (parent == null || !string.Equals(parent.TrimEnd(separators), fullFolder, StringComparison.OrdinalIgnoreCase)) {
				throw new ArgumentException("Недопустимое имя файла: " + fileName);
			}
			return path;
		}

		/// <summary>
		/// Проверка свободен ли переданный файл
		/// </summary>
		/// <param name="filePatch">Полный путь к файлу</param>
		private bool FileIsBusy(string filePatch) {
			try {
				// A failure while checking existence counts as busy, so the caller tries the next
				// numbered name.
				if (!File.Exists(filePatch)) {
					return false;
				}
			}
			catch (Exception) {
				return true;
			}

			try {
				// Opening with FileShare.None fails while another process holds the file, which
				// marks it busy.
				using (File.Open(filePatch, FileMode.Open, FileAccess.Read, FileShare.None)) {
				}
				return false;
			}
			catch (Exception) {
				return true;
			}
		}

		/// <summary>
		/// Открытие файла по пути
		/// </summary>
		/// <param name="PathFile">Полный путь к файлу</param>
		private void OpenFile(string PathFile) {
			try {
				System.Diagnostics.Process.Start(PathFile);
			}
			catch (Exception ex) {
				RC.Get<ILog>().Error(ex, true);
				MessageBox.Show("Не удалось открыть файл. Возможно этому файлу не сопосотавлено ни одно приложение.\n" + ex.Message, "Разговор - Информационное сообщение", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		private void SaveAllRecFile_Click(object sender, RoutedEventArgs e) {
			string pathSave = null;

			using (System.Windows.Forms.FolderBrowserDialog saveAllFilesMenu = new System.Windows.Forms.FolderBrowserDialog()) {
				saveAllFilesMenu.ShowNewFolderButton = true;
				saveAllFilesMenu.Description = "Выберите папку для сохранения файлов";
				saveAllFilesMenu.ShowDialog();

				pathSave = saveAllFilesMenu.SelectedPath;
			}

			if (!string.IsNullOrEmpty(pathSave)) {
				// Relies on the hyperlink sitting in a TextBlock whose parent Grid has a MenuItem
				// named ListRecFiles.
				MenuItem menuItem = (((sender as Hyperlink).Parent as TextBlock).Parent as Grid).FindName("ListRecFiles") as MenuItem;

				foreach (var selectFile in menuItem.ItemsSource) {
					try {
						var fileContnetItem = selectFile as FileContent;

						byte[] tmpBFile = fileContnetItem.bData;
						Array.Resize(ref tmpBFile, Convert.ToInt32(fileContnetItem.nSize));
						// Each file is written under its own try, so one failing file does not
						// stop the rest from being saved.
						File.WriteAllBytes(GetReceivedFilePath(pathSave, fileContnetItem.cFileName.ToString()), tmpBFile);
					}
					catch (Exception ex) {
						RC.Get<ILog>().Error(ex, true);
						MessageBox.Show("Возникла ошибка при сохранении файла.\n" + ex, "Разговор - Сохранение принятых файлов", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					}
				}
			}
		}

		/// <summary>
		/// Событие изменения свойства DataContext - срабатывает при добавлении и удалении сообщения в список, просмотра истории
		/// </summary>
		private void ListBoxHistoryMessage_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			// Проверка на нулл и число элементов в контексте, идёт прокрутка до последего сообщения если условие выполняется
			if (ListBoxHistoryMessage.Items != null && ListBoxHistoryMessage.Items.Count > 0 ) {
				ListBoxHistoryMessage.ScrollIntoView(ListBoxHistoryMessage.Items[ListBoxHistoryMessage.Items.Count - 1]);
			}
		}

		/// <summary>
		/// Событие загрузки истории
		/// </summary>
		private void ListBoxHistoryMessage_Loaded(object sender, RoutedEventArgs e) {
			
		}

		private void Binding_TargetUpdated(object sender, DataTransferEventArgs e) {
			return;
		}

		private void ListBoxHistoryMessage_TargetUpdated(object sender, DataTransferEventArgs e) {
			// если не установленно значение идентификатора сообщения, которое нужно выделить, то прокручиваем до последнего сообщения
			if (string.IsNullOrEmpty(selectMessageId)) {
				if (ListBoxHistoryMessage.Items != null && ListBoxHistoryMessage.Items.Count > 0) {
					ListBoxHistoryMessage.ScrollIntoView(ListBoxHistoryMessage.Items[ListBoxHistoryMessage.Items.Count - 1]);
				}
			} else {// иначе прокручиваем до сообщения с заданным идентификатором
				var item = ListBoxHistoryMessage.Items.Cast<ChatMessageViewModel>().FirstOrDefault(x => x.AllMessage.id == selectMessageId);

				if (item != null) {
					ListBoxHistoryMessage.ScrollIntoView(item);
				} else {
					if (ListBoxHistoryMessage.Items != null && ListBoxHistoryMessage.Items.Count > 0) {
						ListBoxHistoryMessage.ScrollIntoView(ListBoxHistoryMessage.Items[ListBoxHistoryMessage.Items.Count - 1]);
					}
				}
			}
		}

	}

}
