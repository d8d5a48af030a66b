using System;

namespace Torsalin.UI.StartClient
{
    /// <summary>
    /// Base for a startup step: subclasses do the work and set progress, this class turns the
    /// outcome into a ScreenInitStruct.
    /// </summary>
    public abstract class BaseInitialization : IScreenInitialization
    {
        /// <summary>
        /// Execute treats a step as completed only when progress equals exactly 100.
        /// </summary>
        protected int progress = 0;
        protected bool isPostAuthentication = true;
        protected string name = "";
        /// <summary>
        /// Subclasses set this before throwing so the failure result carries a readable message
        /// next to the exception.
        /// </summary>
        protected string errorMessage = null;
        /// <summary>
        /// Сообщение при восстановлении и описание при ошибке
        /// </summary>
        protected string repairMessage = null;
        protected string description = null;

        protected BaseInitialization()
        {
        }

        protected BaseInitialization(string name, string repairMessage, string description)
        {
            this.name = name;
            this.repairMessage = repairMessage;
            this.description = description;
        }

        public int Progress
        {
            get { return this.progress; }
            set { this.progress = value; }
        }

        public bool IsPostAuthentication
        {
            get { return this.isPostAuthentication; }
            set { this.isPostAuthentication = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Any exception from the step is returned in the result (its message, or errorMessage when
        /// set), never rethrown.
        /// </summary>
        public ScreenInitStruct Execute(Torsalin.UI.Authentication.IAuthenticationForm form)

        {
            try
            {
                this.executeWithoutTryCatch(form);

                return new ScreenInitStruct()
                {
                    Result = this.progress == 100
                };
            }
            catch (Exception ex)
            {
                return new ScreenInitStruct()
                {
                    Result = false,
                    ErrorMessage = this.errorMessage ?? ex.Message,
                    DescriptionMessage = this.description
                };
            }
        }

        /// <summary>
        /// Repair is not supported here: it always reports not completed, with the repair message.
        /// </summary>
        public ScreenInitStruct TryRepair(Torsalin.UI.Authentication.IAuthenticationForm form)
        {
            return new ScreenInitStruct()
            {
                Result = false,
                ErrorMessage = this.repairMessage
            };
        }

        /// <summary>
        /// Implementations must set progress to 100 on success, or Execute reports the step as
        /// incomplete.
        /// </summary>
        protected abstract void executeWithoutTryCatch(Torsalin.UI.Authentication.IAuthenticationForm form);

        public void SettingsLinkClick(Torsalin.UI.Authentication.IAuthenticationForm form)
        {
        }
    }
}
