namespace Torsalin.UI.WPF.Data
{
    /// <summary>
    /// Arguments to pass to Command.
    /// </summary>
    public class MouseCommandArgs
    {
        //КомандЫ, к которой относятся данные
        public object Param { get; private set; }
        /// <summary>
        /// Carries the mouse event that triggered the command alongside the command parameter.
        /// </summary>
        public System.Windows.Input.MouseEventArgs Args { get; private set; }

        /// <summary>
        /// Both values are stored as given; null is accepted for either one.
        /// </summary>
        public MouseCommandArgs(object param, System.Windows.Input.MouseEventArgs e)
        {
            Param = param;
            Args = e;
        }
    }
}
