/*
 * A start-up step that only prompts for a password by writing the enter-password text into the
 * form's message area. The base initializer receives the password, repair and description screen
 * strings.
 */
using System.Windows;
using Torsalin.Server.Management;
using Torsalin.UI.Authentication;

#nullable enable

namespace Torsalin.UI.StartClient
{
    /// <summary>
    /// Инициализатор универсальный
    /// </summary>
    public class ForgetPasswordInitialization : BaseInitialization
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ForgetPasswordInitialization()
            : base(StartClientStrings.TryPasswordScreen, StartClientStrings.TryRepairScreen, StartClientStrings.DescriptionScreen)
        {
        }

        /// <inheritdoc />
        protected override void executeWithoutTryCatch(IAuthenticationForm form)
        {
            // The prompt goes through the error-message slot.
            form.SetErrorMessage(StartClientStrings.EnterPassword);
        }
    }
}
