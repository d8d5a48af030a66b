namespace Torsalin.GenUI.Controls
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Data;

    /// <summary>
    /// Состояние записи модели: новая ли она и помечена ли на удаление
    /// </summary>
    public interface IMvvmModelBase : INotifyPropertyChanged
    {
        bool IsNew { get; }

        bool IsDeleted { get; }
    }

    /// <summary>
    /// Базовая модель записи, сообщающая об изменении свойств
    /// </summary>
    public abstract class MvvmModelBase : IMvvmModelBase
    {
        public bool IsNew { get; set; }

        public bool IsDeleted { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Представление списка моделей поверх наблюдаемой коллекции
    /// </summary>
    public class ModelCollectionView : ListCollectionView
    {
        public ModelCollectionView(ObservableCollection<object> list) : base(list)
        {
            this.ObservableList = list;
        }

        public ObservableCollection<object> ObservableList { get; private set; }
    }

    /// <summary>
    /// Обёртка одной записи для привязки
    /// </summary>
    public class ModelItemViewWrapper
    {
        public ModelItemViewWrapper(object businessObject)
        {
            this.BusinessObject = businessObject;
        }

        public object BusinessObject { get; private set; }
    }

    /// <summary>
    /// Метка команды кнопки части (save, cancel, previous, next, printreport)
    /// </summary>
    public class CustomCommandTag
    {
        public string Name { get; set; }

        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// Сравнения для сортировки элементов списков части
    /// </summary>
    internal static class PartComparisonExtensions
    {
        /// <summary>
        /// Сравнивает значения, считая null меньше любого значения; строки - по comparison
        /// </summary>
        public static int CompareNullValueTolerant(this object a, object b, StringComparison comparison)
        {
            if (a == null || b == null)
                return a == null ? (b == null ? 0 : -1) : 1;
            if (a is string sa && b is string sb)
                return string.Compare(sa, sb, comparison);
            return a is IComparable ca ? ca.CompareTo(b) : string.Compare(a.ToString(), b.ToString(), comparison);
        }

        public static string GetStringValue(this System.Reflection.PropertyInfo property, object item)
        {
            return Convert.ToString(property.GetValue(item, null));
        }
    }
}

namespace Torsalin.GenUI.Behaviors
{
    using System.Windows;

    /// <summary>
    /// Присоединённая метка команды кнопки или части
    /// </summary>
    public static class CustomCommandBehavior
    {
        public static readonly DependencyProperty CommandTagProperty = DependencyProperty.RegisterAttached("CommandTag", typeof(Torsalin.GenUI.Controls.CustomCommandTag), typeof(CustomCommandBehavior));

        public static Torsalin.GenUI.Controls.CustomCommandTag GetCommandTag(DependencyObject d) => (Torsalin.GenUI.Controls.CustomCommandTag)d.GetValue(CommandTagProperty);

        public static void SetCommandTag(DependencyObject d, Torsalin.GenUI.Controls.CustomCommandTag value) => d.SetValue(CommandTagProperty, value);
    }
}
