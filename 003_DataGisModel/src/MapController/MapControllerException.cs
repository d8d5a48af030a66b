using Torsalin.Exceptions;

namespace Data.Gis.Model.MapController{
    /// <summary>
    /// Представляет ошибки контроллеров пользовательского интерфейса
    /// </summary>
    /// <remarks>
    /// Следует наследовать классы исключений контроллеров пользовательского интерфейса от этого класса
    /// </remarks>
    public class MapControllerException : UIException {
        /// <summary>
        /// Создает новый экземпляр "Data.gis.Model.MapController.MapControllerException" с заданным сообщением об ошибке
        /// </summary>
        /// <param name="uiMessage">Сообщение, которое описывает текущее исключение</param>
        public MapControllerException(string uiMessage) : base("") {
            // The base class gets an empty message; the text is kept only in UIMessage.
            UIMessage = uiMessage;
        }

    }
}
