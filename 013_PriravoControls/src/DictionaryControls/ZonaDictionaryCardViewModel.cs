/*
 * View model for a Zona card. The constructor stores the update callback and loads the record,
 * deciding editability by whether the current association is the center. LoadData re-reads the
 * zone from the client context by its code, so the card shows the stored copy rather than the
 * passed object. Save writes Zona through the same context and then passes it to the callback.
 * Both loading and saving report errors in a modal message box instead of throwing, and unexpected
 * exceptions are also logged.
 */
#region

using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Interfaces;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

#endregion

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    ///     Модель-представления карточки объекта типа Zona.
    /// </summary>
    public class ZonaDictionaryCardViewModel : ViewModelBase, IPersistable
    {
        //-------------------------------------------------------
        /// <summary>
        ///     Метод для обноаления записи в справочнике.
        /// </summary>
        private readonly Action<Zona> updateData;

        private string errorText;
        private bool isEdited;
        /// <summary>
        /// Starts true, so the card stays read-only unless LoadData finds the center association.
        /// </summary>
        private bool isReadOnly = true;
        private RelayCommand saveCommand;

        //-------------------------------------------------------
        /// <summary>
        ///     Конструктор.
        /// </summary>
        public ZonaDictionaryCardViewModel(Zona zona, Action<Zona> updateData, CardEditMode mode)
        {
            // In the designer nothing is loaded, so Zona, Title and the callback stay null.
            if (IsInDesignMode)
                return;

            this.updateData = updateData;
            this.LoadData(zona, mode);
        }

        #region IPersistable Members

        /// <summary>
        ///     Список должен удовлетворять данному свойству.
        /// </summary>
        public bool IsDirty
        {
            // Always false, so anything holding this object as IPersistable never sees unsaved
            // changes here.
            get { return false; }
        }

        /// <summary>
        ///     Сохранение.
        /// </summary>
        public bool Save()
        {
            try
            {
                // A missing context becomes a UIException, so the user sees its specific message
                // rather than the generic one.
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }

                context.SaveObject(this.Zona);
                // The callback runs only after SaveObject returns; if saving throws, it is never
                // called.
                if (this.updateData != null)
                {
                    this.updateData(this.Zona);
                }
            }
            catch (UIException optEx)
            {
                // A UIException carries a user-facing message that is shown as is; the method then
                // reports failure with false.
                ModalMessageBox.Show(optEx.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                return false;
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                // Any other exception gets a generic message, and its details go to the log.
                RC.Get<ILog>().Error(ex, true);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Отмена.
        /// </summary>
        public void Cancel()
        {
        }

        #endregion

        #region Свойства

        /// <summary>
        ///     Объект содержащий данные.
        /// </summary>
        public Zona Zona { get; private set; }

        /// <summary>
        ///     Заголовок закладки.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        ///     Текст ошибки, возникшей при сохранении.
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            private set
            {
                if (errorText != value)
                {
                    errorText = value;
                    this.RaisePropertyChanged("ErrorText");
                }
            }
        }

        /// <summary>
        ///     Признак возможности только для чтения/
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            private set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    this.RaisePropertyChanged("IsReadOnly");
                }
            }
        }

        /// <summary>
        ///     Признак объекта открытого для редактирования.
        /// </summary>
        public bool IsEdited
        {
            get { return isEdited; }
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    this.RaisePropertyChanged("IsEdited");
                }
            }
        }

        #endregion

        #region Команды

        /// <summary>
        ///     Команда для сохранения.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (this.saveCommand == null)
                {
                    this.saveCommand = new RelayCommand(this.SaveExecuted);
                }

                return this.saveCommand;
            }
        }

        #endregion

        #region Обработчики команд

        /// <summary>
        ///     Обработчик для команды сохранения.
        /// </summary>
        private void SaveExecuted()
        {
            this.Save();
        }

        #endregion

        /// <summary>
        ///     Загрузить данные.
        /// </summary>
        /// <param name="zona">Объект для отображения.</param>
        /// <param name="mode">Режим отображения.</param>
        private void LoadData(Zona zona, CardEditMode mode)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения объекта");
                }

                if (RC.GetUnsafe<IPriravoAssociation>().IsCenter)
                {
                    // The backing fields are set directly, without change notifications, because
                    // this runs from the constructor before any handler can be attached.
                    this.isReadOnly = false;
                    this.isEdited = true;
                    this.Title = "Редактирование записи";
                }
                else
                {
                    // Outside the center, the field defaults keep the card read-only and not in
                    // edit mode.
                    this.Title = "Просмотр записи";
                }

                // Данные загружаются только для просмотра и открытия для редактирования.
                if (mode == CardEditMode.Preview || mode == CardEditMode.Update)
                {
                    // A null argument is an error only in these two modes. Other modes skip the
                    // lookup and leave Zona null.
                    if (zona == null)
                    {
                        throw new UIException("Передан нулевой объект");
                    }

                    // FirstOrDefault yields null when no stored zone has this zon_kod, which
                    // leaves Zona null without raising an error.
                    this.Zona = context.GetList<Zona>(x => x.Where(q => q.zon_kod == zona.zon_kod)).FirstOrDefault();
                }
            }
            catch (UIException optEx)
            {
                // Errors are shown but swallowed, so the constructor completes even when Zona
                // could not be loaded.
                ModalMessageBox.Show(optEx.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }
        }
    }
}
