/*
 * Backs a card for adding or editing one MarkEventType record. The constructor stores the record
 * passed in and the optional callback, then LoadData either builds a new record with a fresh Guid
 * and hot key "1" or reads the stored row again by its MarkId. SaveCommand runs Save, which checks
 * the name through ValidateSave, writes MarkEventType through the context and then passes the
 * saved object to the callback. Load and save errors are shown in a modal message box, and
 * unexpected ones are also logged.
 */
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Priravo.Controls.DictionaryControls
{
	/// <summary>
	/// Модель представления карточки <see cref="MarkEventType"/>.
	/// </summary>
	public class MarkEventTypeDictionaryCardViewModel : ViewModelBase
	{
		/// <summary>
		/// Делегат обновления данных.
		/// </summary>
		private Action<MarkEventType> updateData;

		/// <summary>
		/// Команда сохранения записи.
		/// </summary>
		private ICommand saveCommand;

		/// <summary>
		/// Свойство ошибки.
		/// </summary>
		private string errorText;

		/// <summary>
		/// Редактируемая метка.
		/// </summary>
		private MarkEventType realEditMark;

		/// <summary>
		/// Текущая метка.
		/// </summary>
		public MarkEventType MarkEventType
		{
			// Set by LoadData; it stays null in design mode, when loading throws, or when no row
			// has the given MarkId.
			get;
			private set;
		}

		/// <summary>
		/// Заголовок.
		/// </summary>
		public string Title
		{
			get;
			private set;
		}

		/// <summary>
		/// Обозначение ошибки.
		/// </summary>
		public string ErrorText
		{
			get
			{
				return errorText;
			}
			private set
			{
				// PropertyChanged is raised only on a real change, so setting the same error twice
				// does not notify the view again.
				if (errorText != value)
				{
					errorText = value;
					RaisePropertyChanged(nameof(ErrorText));
				}
			}
		}

		/// <summary>
		/// Команда сохранения.
		/// </summary>
		public ICommand SaveCommand
		{
			get
			{
				if (saveCommand == null)
				{
					// Created on first access and reused afterwards, so every binding gets the
					// same command instance.
					saveCommand = new RelayCommand(Save);
				}
				return saveCommand;
			}
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="editMark">Метка.</param>
		/// <param name="updateData">Метод обновления данных.</param>
		public MarkEventTypeDictionaryCardViewModel(MarkEventType editMark, Action<MarkEventType> updateData)
		{
			// In the designer nothing is stored or loaded, so MarkEventType and Title stay null.
			if (IsInDesignMode)
			{
				return;
			}
			realEditMark = editMark;
			if (updateData != null)
			{
				this.updateData = updateData;
			}
			LoadData();
		}

		/// <summary>
		/// Метод загрузки данных.
		/// </summary>
		private void LoadData()
		{
			try
			{
				// A null editMark means a new record; for example, passing null gives the add
				// title and a record with a new MarkId and HotKey "1".
				if (realEditMark == null)
				{
					Title = "Добавление записи";
					MarkEventType = new MarkEventType
					{
						MarkId = Guid.NewGuid(),
						HotKey = "1"
					};
				}
				else
				{
					Title = "Редактирование записи";
					var context = RC.GetContext<YasenOldEntities>();
					// The row is read again by MarkId instead of using the passed object, and
					// FirstOrDefault yields null when nothing matches.
					MarkEventType = context.GetList<MarkEventType>(q => q.Where(x => x.MarkId == realEditMark.MarkId)).FirstOrDefault();
					// An empty stored hot key is replaced by "1", the same default a new record
					// gets.
					if (MarkEventType != null && string.IsNullOrEmpty(MarkEventType.HotKey))
					{
						MarkEventType.HotKey = "1";
					}
				}
			}
			catch (UIException uiEx)
			{
				// UIException carries text meant for the user, so it is shown as is; other
				// exceptions get a generic text and are logged.
				Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show(uiEx.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
			}
		}

		/// <summary>
		/// Метод проверки объекта на корректность данных.
		/// </summary>
		/// <returns>Признак корректности.</returns>
		private bool ValidateSave(Torsalin.Common.Querying.IClientContext context)
		{
			// The name is checked first, so the database is queried for duplicates only when a
			// name is present.
			if (string.IsNullOrEmpty(MarkEventType.Name))
			{
				ErrorText = "Наименование метки не может быть пустым";
				return false;
			}

			var markId = MarkEventType.MarkId;
			// Excluding the record's own MarkId lets an edited record keep its name; saving "A"
			// fails only if a row with another MarkId is already named "A".
			if (context.GetList<MarkEventType>(q => q.Where(x => x.Name == MarkEventType.Name && x.MarkId != markId)).Count > 0)
			{
				ErrorText = "Метка с таким наименование уже существует";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Метод сохранения объекта.
		/// </summary>
		private void Save()
		{
			try
			{
				var context = RC.GetContext<YasenOldEntities>();
				if (context == null)
				{
					// Thrown as UIException so the catch below shows this text rather than the
					// generic one.
					throw new UIException("Невозможно сохранить объект");
				}

				if (!ValidateSave(context))
				{
					// ErrorText now holds the reason; nothing is saved and the callback is not
					// called.
					return;
				}
				context.SaveObject(MarkEventType);
				if (updateData != null)
				{
					// Reached only after SaveObject returns without throwing, so the caller
					// receives only saved records.
					updateData(MarkEventType);
				}
			}
			catch (UIException uiEx)
			{
				Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show(uiEx.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
			}
		}
	}
}
