/*
 * Dependency objects for carrying values through bindings. ValueProxy holds only one object-typed
 * Value property, which defaults to null. Proxy copies each new value of In into Out from the In
 * change callback. Binding In to a source and Out to a target therefore carries the source value
 * across, while changes to Out never flow back into In.
 */
#region Include Directives

using System.Windows;
using System.Windows.Data;

#endregion

namespace Torsalin.UI.WPF.Helpers
{
    #region Class ValueProxy : DependencyObject

    public class ValueProxy : DependencyObject
    {
        #region Static Constructors

        static ValueProxy()
        {
            ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(ValueProxy), new UIPropertyMetadata(null));
        }

        #endregion

        #region Data Members

        public static readonly DependencyProperty ValueProperty;

        #endregion

        #region Properties

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        #endregion
    }

    #endregion

    #region Class Proxy : FrameworkElement

    public class Proxy : FrameworkElement
    {
        #region Static Constructors

        static Proxy()
        {
            // Out is two-way and updates its source on every change by default. This lets the
            // value the In callback sets reach Out's bound source; with a one-way binding on Out,
            // that SetValue would replace the binding instead.
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata((p, args) => { }) { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };

            // The callback casts its target to Proxy, so In works only on Proxy instances even
            // though it is registered as attached. For example, In bound to 5 sets Out to 5.
            InProperty = DependencyProperty.RegisterAttached(
              "In",
              typeof(object),
              typeof(Proxy),
              new FrameworkPropertyMetadata((p, args) =>
              {
                  ((Proxy)p).Out = args.NewValue;
              }){ BindsTwoWayByDefault = false, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            OutProperty = DependencyProperty.RegisterAttached(
              "Out",
              typeof(object),
              typeof(Proxy),
              metadata);
        }

        #endregion

        #region Constructors

        public Proxy()
        {
        }

        #endregion

        #region Properties



        #region AttachedPropertys

        public static readonly DependencyProperty InProperty;

        public static readonly DependencyProperty OutProperty;

        public object In
        {
            get { return GetValue(InProperty); }
            set { SetValue(InProperty, value); }
        }

        public object Out
        {
            get { return GetValue(OutProperty); }
            set { SetValue(OutProperty, value); }
        }

        #endregion

        #endregion
    }

    #endregion
}
