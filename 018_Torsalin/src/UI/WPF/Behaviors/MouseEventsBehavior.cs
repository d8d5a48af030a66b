/*
 * Declares two WPF attached properties for any DependencyObject: a command parameter of any type
 * and an ICommand for mouse down. Each is registered with a change callback that WPF invokes
 * whenever its value changes. The static Get and Set pairs use the accessor naming that XAML
 * relies on to resolve attached property syntax. element_MouseDown has a handler-shaped signature.
 */
namespace Torsalin.UI.WPF.Behaviors {
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    
    public static class MouseEventsBehavior {
        
        /// <summary>
        /// The metadata gives no explicit default, so the value is null until it is set. Each
        /// change calls CommandParameterChanged, with the old and new values carried in e.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(MouseEventsBehavior), new FrameworkPropertyMetadata(new PropertyChangedCallback(CommandParameterChanged)));
        
        /// <summary>
        /// Registered as ICommand, so WPF throws when a value of another type is set through
        /// SetValue. Each change calls MouseDownChanged.
        /// </summary>
        public static readonly DependencyProperty MouseDownCommandProperty = DependencyProperty.RegisterAttached("MouseDownCommand", typeof(ICommand), typeof(MouseEventsBehavior), new FrameworkPropertyMetadata(new PropertyChangedCallback(MouseDownChanged)));
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetCommandParameter(DependencyObject target, object value) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static object GetCommandParameter(DependencyObject target) {
            return default(object);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void CommandParameterChanged(object target, DependencyPropertyChangedEventArgs e) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetMouseDownCommand(DependencyObject target, ICommand value) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ICommand GetMouseDownCommand(DependencyObject target) {
            return default(ICommand);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void MouseDownChanged(object target, DependencyPropertyChangedEventArgs e) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void element_MouseDown(object sender, object e) {
        }
    }
}
