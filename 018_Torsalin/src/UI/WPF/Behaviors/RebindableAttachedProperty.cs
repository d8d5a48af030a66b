using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Attached behaviour: one instance is kept per control in the private attached property and is
    /// reused whenever the item list or the shared data context changes, so earlier handlers can be
    /// removed first.
    /// </summary>
    public class RebindableAttachedProperty
    {
        /// DependencyProperty definitions
        /// <summary>Collection of the child controls and its attached properties to be rebinded in case of data context changed</summary>
        public static readonly DependencyProperty AttachedItemsProperty = DependencyProperty.RegisterAttached("AttachedItems", typeof(AttachedList), typeof(RebindableAttachedProperty), new PropertyMetadata(null, AttachedItemsChanged));

        /// <summary>Data Context to be rebinded to child controls</summary>
        public static readonly DependencyProperty DataContextProperty = DependencyProperty.RegisterAttached("DataContext", typeof(Object), typeof(RebindableAttachedProperty), new PropertyMetadata(null, DataContextChanged));

        /// <summary>Working Object to redefine data context for child controls</summary>
        private static readonly DependencyProperty RebindableAttachedPropertyProperty = DependencyProperty.RegisterAttached("RebindableAttachedProperty", typeof(RebindableAttachedProperty), typeof(RebindableAttachedProperty), new UIPropertyMetadata(null));

        /// <summary>Child control to be set the rebindable attached property and redefine its data context during update</summary>
        private DependencyObject currentcontrol;
        /// <summary>List of the params for child control to be rebinded</summary>
        private List<AttachedProperty> currentparm;


        #region Getter/Setter of AttachedItemsProperty
        public static AttachedList GetAttachedItems(DependencyObject obj)
        {
            return (AttachedList)(obj.GetValue(AttachedItemsProperty));
        }

        public static void SetAttachedItems(DependencyObject obj, AttachedList value)
        {
            obj.SetValue(AttachedItemsProperty, value);
        }

        /// <summary>
        /// AttachedItemsProperty changed event handler
        /// </summary>
        /// <param name="sender">Control sender</param>
        /// <param name="e">Event args</param>
        private static void AttachedItemsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The sender can be any DependencyObject; Attach is reached only for a non-null list,
            // so clearing the list leaves the previous handlers in place.
            var current = sender as DependencyObject;
            if (e.NewValue != null)
            {
                (GetRebindableAttachedProperty(current) ?? new RebindableAttachedProperty()).Attach(current, e.NewValue as List<AttachedProperty>);
            }
        }
        #endregion

        #region Getter/Setter of DataContextProperty
        public static Object GetDataContext(DependencyObject obj)
        {
            return obj.GetValue(DataContextProperty);
        }

        public static void SetDataContext(DependencyObject obj, Object value)
        {
            obj.SetValue(DataContextProperty, value);
        }

        /// <summary>
        /// DataContext changed event handler - rebinds attached elements to the new data context
        /// </summary>
        /// <param name="sender">Control sender</param>
        /// <param name="e">Event args</param>
        private static void DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var current = sender as DependencyObject;
            // A null context does nothing, so existing bindings keep their last source until a
            // non-null context arrives.
            if (e.NewValue != null)
            {
                (GetRebindableAttachedProperty(current) ?? new RebindableAttachedProperty()).Attach(current, GetAttachedItems(current));
            }
        }
        #endregion

        /// <summary>
        /// Get child control properties to be rebinded
        /// </summary>
        /// <param name="obj">Child parameters</param>
        /// <returns>Returns child parameter </returns>
        private static RebindableAttachedProperty GetRebindableAttachedProperty(Object obj)
        {
            // Throws if obj is not a DependencyObject, because the cast yields null before
            // GetValue is called.
            return (RebindableAttachedProperty)((obj as DependencyObject).GetValue(RebindableAttachedPropertyProperty));
        }

        /// <summary>
        /// Set child control properties to be rebinded
        /// </summary>
        /// <param name="obj">Child parameters</param>
        private static void SetRebindableAttachedProperty(Object obj, Object value)
        {
            (obj as DependencyObject).SetValue(RebindableAttachedPropertyProperty, value);
        }

        /// <summary>
        /// Set current properties to be rebinded and add handler to PropertyChanged
        /// </summary>
        /// <param name="control">Child control</param>
        /// <param name="parm">Child params to be rebinded</param>
        private void Attach(DependencyObject control, List<AttachedProperty> parm)
        {
            // A Popup's content is not in the owner's visual tree, so the data context is applied
            // to its Child; without this the popup content would not see the new context.
            if (control is Popup)
            {
                currentcontrol = (control as Popup).Child as DependencyObject;
            }
            else
            {
                currentcontrol = control as DependencyObject;
            }
            // The instance is stored on the sender, where the lookup in the change handlers reads it.
            SetRebindableAttachedProperty(control, this);

            // Detach must run before currentparm is replaced; it removes handlers only from the
            // old list, so doing it later would leave the new items subscribed twice.
            Detach();
            currentparm = parm;
            // Both the item list and the context are required; with either missing, the items stay
            // unsubscribed after Detach.
            if (currentparm != null && GetDataContext(control) != null)
            {
                // Each item's DataContext binds to the shared source, so bindings declared on its
                // Value resolve against that context and raise Value changes when they update.
                foreach (AttachedProperty attachedProperty in currentparm)
                {
                    // установка привязок для параметров, нужно для последующих операций
                    BindingOperations.SetBinding(attachedProperty, FrameworkElement.DataContextProperty, new System.Windows.Data.Binding() { Source = GetDataContext(control) });
                    // назначение обработчиков для обновления привязанных элементов
                    attachedProperty.PropertyChanged += new PropertyChangedEventHandler(attachedProperty_PropertyChanged);
                }
                // установка привязки для контекста данных - это вызовет обновление родителя
                if (currentcontrol != null)
                    BindingOperations.SetBinding(currentcontrol, FrameworkElement.DataContextProperty, new System.Windows.Data.Binding() { Source = GetDataContext(control) });
            }
        }

        /// <summary>
        /// Detach the current params from the change handler
        /// </summary>
        private void Detach()
        {
            // Null means nothing was attached yet, which is the case on the first Attach.
            if (currentparm == null) return;
            foreach (AttachedProperty attachedProperty in currentparm)
            {
                // A new delegate to the same instance method compares equal, so this removes the
                // handler added in Attach.
                attachedProperty.PropertyChanged -= new PropertyChangedEventHandler(attachedProperty_PropertyChanged);
            }
        }

        /// <summary>
        /// Change property handler of attached property (called when attached property is changed)
        /// </summary>
        /// <param name="sender">Control sender</param>
        /// <param name="e">Event params</param>
        void attachedProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var parm = sender as AttachedProperty;
            // IsUpdating lets a caller suppress propagation while it sets Value itself.
            if (parm.IsUpdating) return;
            // Every item must name its target element; an item without one fails loudly on its
            // first value change.
            if (parm.ElementBindedTo == null)
            {
                throw new InvalidOperationException();
            }
            // Only Visual and Visual3D targets receive the value as their DataContext; other
            // targets are skipped.
            if (parm.ElementBindedTo is System.Windows.Media.Visual || parm.ElementBindedTo is System.Windows.Media.Media3D.Visual3D)
            {
                parm.ElementBindedTo.SetValue(FrameworkElement.DataContextProperty, parm.Value);
            }
        }
    }


    /// <summary>
    /// Kept as a FrameworkElement so it owns a DataContext and Value bindings can resolve against
    /// it while it stays outside the visual tree.
    /// </summary>
    public class AttachedProperty : FrameworkElement, INotifyPropertyChanged
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(Object), typeof(AttachedProperty), new PropertyMetadata(null, propertyValueChanged));

        private DependencyObject elementBindedTo;
        /// <summary>
        /// Index is set and read only outside this file.
        /// </summary>
        private int index;
        private Boolean isUpdating = false;
        private PropertyChangedEventHandler propertyChangedHandler;

        #region Getter/Setter of ValueProperty
        public Object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        #endregion

        #region Getter/Setter of ElementBindedToProperty
        public DependencyObject ElementBindedTo
        {
            get { return elementBindedTo; }
            set { elementBindedTo = value; }
        }
        #endregion

        #region Getter/Setter of IndexProperty
        internal Int32 Index
        {
            get { return index; }
            set { index = value; }
        }
        #endregion

        #region Getter/Setter of IsUpdatingProperty
        internal Boolean IsUpdating
        {
            get { return isUpdating; }
            set { isUpdating = value; }
        }
        #endregion

        /// <summary>
        /// Event handler for value changed
        /// </summary>
        /// <param name="sender">Control sender</param>
        /// <param name="e">Event params</param>
        private static void propertyValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as AttachedProperty).fireChanged("Value");
        }

        /// <summary>
        /// Расширение для события PropertyChanged, вызывает обработчик обновления
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                propertyChangedHandler += value;
            }
            remove
            {
                propertyChangedHandler -= value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged on the dispatcher thread of the object
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void fireChanged(string propertyName)
        {
            if (base.Dispatcher != null)
            {
                // The notification is queued on the dispatcher and not raised inline, so handlers
                // run after the current property change has finished and on the UI thread.
                base.Dispatcher.BeginInvoke(new Action(delegate
                {
                    var handler = this.propertyChangedHandler;
                    if (handler != null) handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }));
                return;
            }
            // if we don't have a dispatcher, then fall back to untargeted invoke (less optimal)
            var directHandler = this.propertyChangedHandler;
            if (directHandler != null) directHandler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Named subclass that gives XAML a concrete collection type for the AttachedItems property.
    /// </summary>
    public class AttachedList : List<AttachedProperty>
    {

    }
}
