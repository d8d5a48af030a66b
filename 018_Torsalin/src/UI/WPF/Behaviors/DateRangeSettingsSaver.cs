/*
 * Attaches a settings-saver object to a ComboDateRangeExtendedControl through WPF attached
 * properties. A public string property UniqueName, defaulting to an empty string, is registered
 * with OnUniqueNameChanged as its change callback. A second, private attached property keeps one
 * DateRangeSettingsSaver per element. Every accessor uses a null-conditional call, so passing a
 * null element makes the call do nothing instead of throwing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Controls;
using Torsalin.UI.WPF.Controls.ComboDateRangeExtended;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Sealed, and its only constructor is private, so instances can only be made by this class's
    /// own static members.
    /// </summary>
    public sealed class DateRangeSettingsSaver
    {
        #region Attached Property

        /// <summary>
        ///     Уникальное имя (в рамках типа хозяина класса)
        /// </summary>
        public static readonly DependencyProperty UniqueNameProperty =
            DependencyProperty.RegisterAttached("UniqueName", typeof(string), typeof(DateRangeSettingsSaver),
                new PropertyMetadata(string.Empty, OnUniqueNameChanged));

        /// <summary>
        ///     Прикреплённое свойство для сохранения настроек выбранного в типе хозяина класса
        /// </summary>
        private static readonly DependencyProperty DateRangeSettingsSaverProperty =
            DependencyProperty.RegisterAttached(
                "DateRangeSettingsSaver",
                typeof(DateRangeSettingsSaver), typeof(DateRangeSettingsSaver),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Returns null for a null control, and also when the stored value is not a string. An
        /// unset property returns its registered default, the empty string, not null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetUniqueName(ComboDateRangeExtendedControl obj)
        {
            return obj?.GetValue(UniqueNameProperty) as string;
        }

        /// <summary>
        /// Passing a null control is silently ignored. WPF runs OnUniqueNameChanged only when the
        /// new value differs from the current one, so setting the same name twice triggers it once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetUniqueName(ComboDateRangeExtendedControl obj, string value)
        {
            obj?.SetValue(UniqueNameProperty, value);
        }

        /// <summary>
        /// Takes object rather than DependencyObject. An argument that is not a DependencyObject
        /// yields null through the as-cast instead of an InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DateRangeSettingsSaver GetDateRangeSettingsSaver(object obj)
        {
            return (obj as DependencyObject)?.GetValue(DateRangeSettingsSaverProperty) as DateRangeSettingsSaver;
        }

        /// <summary>
        /// The value is typed object, but WPF's SetValue checks it against the registered property
        /// type, so anything other than null or a DateRangeSettingsSaver raises an
        /// ArgumentException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetDateRangeSettingsSaver(object obj, object value)
        {
            (obj as DependencyObject)?.SetValue(DateRangeSettingsSaverProperty, value);
        }
        #endregion

        #region Instance
        private readonly ComboDateRangeExtendedControl _comboDateRangeExtendedControl;
        private readonly IClientContext _clientContext;
        private readonly Guid _userId;

        /// <summary>
        /// Stores the control it is created for; that readonly reference cannot be replaced
        /// afterwards.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DateRangeSettingsSaver(ComboDateRangeExtendedControl comboDateRangeExtendedControl)
        {
            _comboDateRangeExtendedControl = comboDateRangeExtendedControl;
        }
        #endregion

        #region Handlers
        private UIPageContent _uiPageContent;
        private bool _isSaveParameterValuesOnParameterPanels;
        private bool _isLoad;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Attach()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Detach()
        {
        }

        /// <summary>
        /// Declared with an object parameter, yet it can serve as a PropertyChangedCallback, whose
        /// parameter is DependencyObject, because delegate parameter contravariance allows a wider
        /// reference type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnUniqueNameChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The EventArgs parameter lets this method bind to handler delegates whose argument type
        /// derives from EventArgs, such as RoutedEventHandler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _comboDateRangeExtendedControl_Loaded(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _comboDateRangeExtendedControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void _uiPageContent_PageContentUnloading(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Load()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Unload()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveSetting(string subSystem, string typeName, string newSettings)
        {
        }

        #region Static
        /// <summary>
        /// Returns null for every input, so callers get no instance from it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DateRangeSettingsSaver SetBehavior(object d, DependencyPropertyChangedEventArgs e)
        {
            return null;
        }
        #endregion
        #endregion
    }
}
