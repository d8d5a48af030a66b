using Torsalin.MetaData.Interfaces;
using System;
using System.Windows;
using System.Windows.Input;

namespace Torsalin.GenUI.Interfaces
{
    /// <summary>
    /// Command that asks the user for confirmation and then runs the executor with itself as the
    /// argument.
    /// </summary>
    public class GridCommand : ICommand
    {
        #region Propertyes

        public IClientMethod Method
        {
            get;
            private set;
        }

        public Boolean IsActive
        {
            get { return this.isActive; }
            set
            {
                // CanExecuteChanged fires only when the value really changes.
                if (this.isActive == value)
                    return;

                this.isActive = value;

                EventHandler handler = this.CanExecuteChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Constructor

        public GridCommand(IClientMethod method, Action<GridCommand> executor)
        {
            this.Method = method;
            // Set before Executor; no handler can be attached yet, so no event fires here.
            this.IsActive = true;
            this.Executor = executor;
        }

        #endregion

        #region ICommand member

        // Defines the method that determines whether the command can execute in its current state.
        public Boolean CanExecute(Object parameter)
        {
            return this.IsActive;
        }

        // Occurs when changes occur that affect whether or not the command should execute.
        public event EventHandler CanExecuteChanged;

        // Defines the method to be called when the command is invoked.
        public void Execute(Object parameter)
        {
            // The executor runs only on Yes; Execute does not check IsActive itself.
            if(MessageBox.Show("Вы уверенны, что хотите выполнить действие?", "Предупреждение", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                this.Executor(this);
        }

        #endregion

        #region Private Member

        bool isActive;
        System.Action<GridCommand> Executor;
        #endregion
    }
}
