/*
 * Backs a card for adding or editing a Marka record. The constructor stores an optional callback
 * and calls LoadData, which either re-reads the record by id_marka with its StavkaNalet rows or
 * creates a new one, and in both modes fills fixed class (1 to 4) and group (1 to 8) number lists
 * for selection. Save checks that Marka1 is not blank, saves through the client context and
 * reports the outcome through UserText and UserTextBrush, red for a validation error and blue for
 * success, then runs the callback. Exceptions during loading or saving are shown in a message box
 * rather than propagated.
 */
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Marka = Data.Galretia.Model.Old.Marka;

namespace Priravo.Controls.DictionaryControls
{
    public class MarkaDictionaryCardViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Callback run after each successful save; null is allowed and skipped.
        /// </summary>
        private Action updateData;
        private ICommand saveCommand;
        private string userText;
        /// <summary>
        /// Colour for UserText; it stays null until ValidateSave or Save first sets it.
        /// </summary>
        private SolidColorBrush userTextBrush;

        #endregion

        #region Public Properties

        public string UserText
        {
            get
            {
                return userText;
            }
            private set
            {
                if (userText != value)
                {
                    userText = value;
                    RaisePropertyChanged("UserText");
                }
            }
        }

        public SolidColorBrush UserTextBrush
        {
            get { return userTextBrush; }
            set
            {
                if (userTextBrush != value)
                {
                    userTextBrush = value;
                    RaisePropertyChanged("UserTextBrush");
                }
            }
        }

        public Marka Marka
        {
            get;
            private set;
        }
        public string Title
        {
            get;
            private set;
        }

        /// <summary>
        /// Choices offered for the class field, each wrapping a byte value.
        /// </summary>
        public List<Numbers> ClassList
        {
            get;
            private set;
        }

        public List<Numbers> GruppaList
        {
            get;
            private set;
        }

        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    // Bound directly to Save, so the outcome is visible only through UserText,
                    // UserTextBrush or a message box.
                    saveCommand = new RelayCommand(Save);
                }
                return saveCommand;
            }
        }
        #endregion


        #region Ctor

        public MarkaDictionaryCardViewModel(Marka marka, Action updateData, Torsalin.GenUI.Enums.CardEditMode mode)
        {
            // In the designer the constructor returns early, leaving Marka and both lists null.
            if (this.IsInDesignMode)
                return;
            this.updateData = updateData;
            LoadData(marka, mode);
        }

        #endregion

        #region Custom Methods

        #region Supply

        private void FillGruppaList()
        {
            // Fixed group choices 1 to 8; the integer literals are constants that fit in a byte,
            // so they convert implicitly for the Numbers constructor.
            GruppaList = new List<Numbers>()
            {
                new Numbers(1),
                new Numbers(2),
                new Numbers(3),
                new Numbers(4),
                new Numbers(5),
                new Numbers(6),
                new Numbers(7),
                new Numbers(8),
            };
        }
        private void FillClassList()
        {
            ClassList = new List<Numbers>()
            {
                new Numbers(1),
                new Numbers(2),
                new Numbers(3),
                new Numbers(4)
            };
        }
        #endregion

        private void LoadData(Marka marka, Torsalin.GenUI.Enums.CardEditMode mode)
        {
            try
            {
                var context = Torsalin.ReferenceCollector.RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>();
                if (context == null)
                    throw new UIException("Ошибка получения объекта");

                if (mode == Torsalin.GenUI.Enums.CardEditMode.Update)
                {
                    Title = "Редактирование записи";
                    if (marka == null)
                        throw new UIException("Передан нулевой объект");

                    // Re-reads the record by id_marka with StavkaNalet included; the result is
                    // null if no row has that id.
                    Marka = context.GetList<Marka>(q => q.Include("StavkaNalet").Where(x => x.id_marka == marka.id_marka)).FirstOrDefault();

                    // The class and group lists are filled in both edit and add mode, so those
                    // choices always have items to bind to.
                    FillClassList();
                    FillGruppaList();
                }
                else
                {
                    Title = "Добавление записи";
                    FillClassList();
                    FillGruppaList();
                    Marka = context.New<Marka>();
                }

            }
            catch (UIException ex)
            {
                // Errors are shown and swallowed, so the constructor always finishes and Marka may
                // remain null.
                ModalMessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex);
            }
        }

        private bool ValidateSave()
        {
            // Clears the previous message first; on success Save overwrites it, so an earlier red
            // message does not outlive a valid save.
            UserText = "";
            // A name that is null, empty or only whitespace fails; the brush is set to red before
            // the text so the message appears in that colour.
            if (string.IsNullOrWhiteSpace(Marka.Marka1))
            {
                UserTextBrush = Brushes.Red;
                UserText = "Поле \"Наименование\" не может быть пустым.";
                return false;
            }
            return true;
        }
        private void Save()
        {
            try
            {
                if (!ValidateSave())
                    return;

                var context = Torsalin.ReferenceCollector.RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>();
                if (context == null)
                    throw new UIException("Невозможно сохранить объект");
                // The success text and blue brush are set only after SaveObject returns; if it
                // throws, UserText stays as cleared by ValidateSave and the error goes to a
                // message box.
                context.SaveObject(Marka);
                UserTextBrush = Brushes.Blue;
                UserText = "Сохранение выполнено успешно";
                if (updateData != null)
                    updateData();

            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }
        #endregion

        #region Numbers Class
        public class Numbers
        {
            public byte Number { get; set; }

            /// <summary>
            /// Takes a byte, so values above 255 cannot be stored in a Numbers item.
            /// </summary>
            public Numbers(byte number)
            {
                Number = number;
            }
        }
        #endregion

       
    }
}
