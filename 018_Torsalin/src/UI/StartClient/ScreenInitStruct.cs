namespace Torsalin.UI.StartClient
{
    #nullable enable
    /// <summary>
    /// Result of one startup step; the fields left unset keep their defaults, so Result is false
    /// and the strings are null unless a step fills them.
    /// </summary>
    public class ScreenInitStruct
    {
        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string ErrorMessage;
        /// <summary>
        /// Описание проблемы
        /// </summary>
        public string DescriptionMessage;
        /// <summary>
        /// Показвать ссылку на настройки
        /// </summary>
        public bool ShowSettingsLink;
        /// <summary>
        /// Автоматически зайти в настройки при ошибке
        /// </summary>
        public bool AutoShowSettings;
        /// <summary>
        /// Подпись кнопки
        /// </summary>
        public string ButtonCaption;
        /// <summary>
        /// Результат инициализации
        /// </summary>
        public bool Result;
        /// <summary>
        /// Главное окно уже показано
        /// </summary>
        public bool WindowShowed;

        /// <summary>
        /// Складывает результат следующего шага с накопленным: успех, только если оба успешны;
        /// сообщения берутся от последнего шага, который их дал.
        /// </summary>
        public ScreenInitStruct MergeWith(ScreenInitStruct next)
        {
            if (next == null)
                return this;
            return new ScreenInitStruct
            {
                Result = Result && next.Result,
                ErrorMessage = next.ErrorMessage ?? ErrorMessage,
                DescriptionMessage = next.DescriptionMessage ?? DescriptionMessage,
                ShowSettingsLink = next.ShowSettingsLink,
                AutoShowSettings = next.AutoShowSettings,
                ButtonCaption = next.ButtonCaption ?? ButtonCaption,
                WindowShowed = WindowShowed || next.WindowShowed
            };
        }

    }
}
