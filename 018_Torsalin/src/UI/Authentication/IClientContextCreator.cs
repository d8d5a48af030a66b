using System;

namespace Torsalin.UI.Authentication
{
    /// <summary>
    /// Нужен для формы входа, используется для инкапсуляции создания расширенного EasyClientContext
    /// </summary>
    interface IClientContextCreator
    {
        /// <summary>
        /// Takes the service root address and credentials, and yields a paired context.
        /// </summary>
        IUserClientContext Create(String wcfRoot, String login, String password);
    }
}
