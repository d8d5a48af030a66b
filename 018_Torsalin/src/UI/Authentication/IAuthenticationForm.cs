using System;
using System.Collections.Generic;

using Torsalin.Interfaces.Environment;

namespace Torsalin.UI.Authentication
{
    /// <summary>
    /// Интерфейс формы аутентификации
    /// </summary>
    public interface IAuthenticationForm
    {
        /// <summary>
        /// Возможность сохранения пароля
        /// </summary>
        bool AllowSavePassword { set; }

        /// <summary>
        /// Смена пароля разрешена?
        /// </summary>
        bool ResetPassword { set; }

        /// <summary>
        /// Имя приложения
        /// </summary>
        String ApplicationName { set; }

        /// <summary>
        /// Добавить поле комбобокса для выбора
        /// </summary>
        /// <param name="label">название</param>
        /// <param name="list">словарь объект-имя</param>
        void AddCombo(String label, Dictionary<Object, String> list);

        /// <summary>
        /// Установить список пользователей в комбобокс
        /// </summary>
        /// <param name="usersList"></param>
        void SetUsersComboBox(IList<IUser> usersList);

        /// <summary>
        /// Сделать сохраненный вход
        /// </summary>
        void TryExecuteFromCurrentStage();

        /// <summary>
        /// The form is driven only through this interface. Its properties are set-only and its
        /// methods return nothing, so a loader cannot read state back from it. This call takes the
        /// border's enabled state as a plain flag.
        /// </summary>
        void SetBorderEnabled(Boolean enabled);

        /// <summary>
        /// Устанавливает название программы
        /// </summary>
        /// <param name="productName"></param>
        void SetProductName(String productName);

        /// <summary>
        /// Выводит сообщение шага запуска в информационной строке
        /// </summary>
        void SetErrorMessage(String message);

        /// <summary>
        /// Адрес сервера, к которому подключается клиент
        /// </summary>
        String Server { get; }

        /// <summary>
        /// Вошедший пользователь (null до входа)
        /// </summary>
        IUser User { get; }

        /// <summary>
        /// Введённые в окне логин и пароль (null, пока пользователь их не ввёл)
        /// </summary>
        ILoginPassword LoginPassword { get; }
    }
}
