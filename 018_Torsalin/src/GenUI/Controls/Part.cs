/*
 * Hosts one generated-UI part as a WPF UserControl that implements IPart. A caller creates it,
 * optionally from a PartDefinition, and then passes the part's record or list to Initialize.
 * Initialize keeps that object in a private field and in the Data dependency property, where
 * bindings can read it. Most lifecycle, registration and combo-box hooks are virtual so derived
 * parts can supply their own behaviour. The nested ComboItemsComparerExt orders objects by a list
 * of SortMode keys: the first key that tells two items apart decides their order.
 */
namespace Torsalin.GenUI.Controls
{
    using Torsalin.Common.Extensions;
    using Torsalin.GenUI.Enums;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.MetaData.Configuration;
    using Torsalin.MetaData.Configuration.Card;
    using Torsalin.MetaData.Configuration.Part;
    using Torsalin.MetaData.Helpers;
    using Torsalin.UI.WPF;
    using Torsalin.UI.WPF.Common;
    using Torsalin.UI.WPF.Controls;
    using Torsalin.UI.WPF.Controls.ComboDateRangePopup;
    using Torsalin.UI.WPF.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using ItemList = System.Windows.Controls.UserControl; // the item list (ItemList.xaml.cs) is out of the build; it is a UserControl

    public class Part : UserControl, IPart
    {
        private readonly Dictionary<string, List<object>> dependencies;
        private readonly Dictionary<ConfigItemDefinition, UIElement> registeredItems;
        private readonly List<ItemList> registeredItemLists;
        private object data;
        private readonly Dictionary<string, MethodInfo> validateMethods;

        /// <summary>
        /// Данные части (запись или список), переданные в Initialize
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(Part));

        /// <summary>
        /// This constructor leaves PartDefinition null and does not subscribe to Loaded; only the
        /// PartDefinition constructor wires up OnLoaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Part()
        {
            this.dependencies = new Dictionary<string, List<object>>();
            this.registeredItems = new Dictionary<ConfigItemDefinition, UIElement>();
            this.registeredItemLists = new List<ItemList>();
            this.validateMethods = new Dictionary<string, MethodInfo>();
        }

        /// <summary>
        /// Creates the same four empty collections, records the definition, and subscribes OnLoaded
        /// to this control's Loaded event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Part(PartDefinition partDefinition)
        {
            this.dependencies = new Dictionary<string, List<object>>();
            this.registeredItems = new Dictionary<ConfigItemDefinition, UIElement>();
            this.registeredItemLists = new List<ItemList>();
            this.validateMethods = new Dictionary<string, MethodInfo>();
            this.PartDefinition = partDefinition;
            base.Loaded += new RoutedEventHandler(this.OnLoaded);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Initialize(object data)
        {
            // The value is written twice, to the private field and through SetValue to
            // DataProperty, so anything bound to Data is notified of the new record or list.
            this.data = data;
            this.SetValue(DataProperty, data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
        }

        /// <summary>
        /// editMode and args are not passed on, because this overload only delegates to the
        /// one-argument Initialize. An override that needs them must read them itself, before
        /// calling base or instead of it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            this.Initialize(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Activated()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Deactivated()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void PartLoaded()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void PartUnloaded()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterAction(Button button)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnRegisterAction(Button button)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void RegisterItem(ConfigItemDefinition item, UIElement control)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void RegisterItemList(ItemList control)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InitializeUIControls()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void dateRangeControl_PropertyChangedExtended(object sender, PropertyChangedExtendedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void comboDateRangePopupControl_PropertyChangedExtended(object sender, PropertyChangedExtendedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void AddDependencyToComboDateRangePopupControl(ConfigItemDefinition item, ComboDateRangePopupControl popupControl)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void AddDependency(ConfigItemDefinition item, ComboBox comboBox)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void EditObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual ConfigItemDefinition GetConfigItemDefinition(UIElement control)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void FillComboBox(ConfigItemDefinition item, ComboBox comboBox)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExecuteAction(ActionDefinition definition)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool ExecuteEmbeddedAction(ActionDefinition definition)
        {
            return true;
        }

        /// <summary>
        /// Set by the definition constructor, or by derived classes through the protected setter;
        /// it stays null after the parameterless constructor.
        /// </summary>
        public PartDefinition PartDefinition { get; protected set; }

        private class ComboItemsComparer : IComparer<object>
        {
            private readonly object prop;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ComboItemsComparer(PropertyInfo prop)
            {
                this.prop = prop;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public int Compare(object a, object b)
            {
                return 0;
            }
        }

        /// <summary>
        /// Multi-key comparer: each SortMode in sortDirective is one key, tried in list order, and
        /// the first key that finds a difference decides the result.
        /// </summary>
        private class ComboItemsComparerExt : IComparer<object>
        {
            private List<Part.SortMode> sortDirective;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ComboItemsComparerExt(List<Part.SortMode> sortDirective)
            {
                this.sortDirective = sortDirective;
            }

            /// <summary>
            /// Null items sort after any non-null item whatever the Direction, because these early
            /// returns skip the multiplication. For example, Compare(null, x) is 1, so null lands
            /// last in an ascending sort.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int Compare(object a, object b)
            {
                int comparison;
                if ((a == null) && (b == null))
                {
                    return 0;
                }
                if (a == null)
                {
                    return 1;
                }
                if (b == null)
                {
                    return -1;
                }
                // If every directive ties, or the list is empty, the loop ends and 0 is returned,
                // so the two items count as equal.
                using (List<Part.SortMode>.Enumerator enumerator = this.sortDirective.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Part.SortMode current = enumerator.Current;
                        // Mode 0 compares the raw property values. The Mode 1 test below is a
                        // separate if, not an else, so a tie here still continues into the text
                        // branches, which compare the same property as strings.
                        if (current.Mode == 0)
                        {
                            comparison = current.Property.GetValue(a, null).CompareNullValueTolerant(current.Property.GetValue(b, null), StringComparison.CurrentCulture);
                            if (comparison != 0)
                            {
                                // Direction scales the sign. With Direction -1, a result of -1
                                // becomes 1, which reverses the order for this key only.
                                return (comparison * current.Direction);
                            }
                        }
                        if (current.Mode == 1)
                        {
                            // Mode 1 compares numerically by converting both values to double; a
                            // value that is not convertible makes ToType throw, which aborts the
                            // sort.
                            IConvertible left = current.Property.GetValue(a, null) as IConvertible;
                            IConvertible right = current.Property.GetValue(b, null) as IConvertible;
                            object leftNumber = null;
                            if (left != null)
                            {
                                leftNumber = left.ToType(typeof(double), null);
                            }
                            object rightNumber = null;
                            if (right != null)
                            {
                                rightNumber = right.ToType(typeof(double), null);
                            }
                            // A null left number ranks below a non-null right one (-1), and two
                            // nulls tie. A non-null left against a null right goes to
                            // Double.CompareTo, which returns a positive value. For example, 3
                            // against 10 gives -1; with Direction -1 that becomes 1, so 10 comes
                            // first.
                            comparison = ((IComparable) leftNumber) != null ? ((IComparable) leftNumber).CompareTo(rightNumber) : ((rightNumber != null) ? -1 : 0);
                            if (comparison != 0)
                            {
                                return (comparison * current.Direction);
                            }
                        }
                        else if (current.IgnoreCase)
                        {
                            // Any Mode other than 0 or 1 reaches this branch or the next one, as
                            // does a Mode 0 tie. Both compare the GetStringValue text of the
                            // property, ignoring case only when IgnoreCase is set.
                            comparison = current.Property.GetStringValue(a).CompareNullValueTolerant(current.Property.GetStringValue(b), StringComparison.CurrentCultureIgnoreCase);
                            if (comparison != 0)
                            {
                                return (comparison * current.Direction);
                            }
                        }
                        else
                        {
                            // Case-sensitive current-culture text comparison, used when IgnoreCase
                            // is false.
                            comparison = current.Property.GetStringValue(a).CompareNullValueTolerant(current.Property.GetStringValue(b), StringComparison.CurrentCulture);
                            if (comparison != 0)
                            {
                                return (comparison * current.Direction);
                            }
                        }
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// One sort key for ComboItemsComparerExt. Property is read from each item, and Mode
        /// chooses a numeric (1), raw value (0) or text comparison. Direction is multiplied into
        /// each non-zero result, and IgnoreCase only affects the text branches.
        /// </summary>
        private class SortMode
        {
            /// <summary>
            /// Values are stored as given, with no range check. The comparer only multiplies
            /// Direction into its results, so the sign of Direction sets the order for this key.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SortMode(PropertyInfo property, int mode, int direction, bool ignoreCase)
            {
                this.Property = property;
                this.Direction = direction;
                this.IgnoreCase = ignoreCase;
                this.Mode = mode;
            }

            public PropertyInfo Property { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

            public int Direction { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

            public bool IgnoreCase { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

            public int Mode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        }
    }
}
