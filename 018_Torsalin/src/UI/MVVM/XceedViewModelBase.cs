using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.MVVM
{
    /// <summary>
    /// View model that is also the detail description of an Xceed grid: by default the detail rows
    /// of a parent item are the value of its property named by RelationName.
    /// </summary>
    public abstract class XceedViewModelBase : DataGridDetailDescription, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsInDesignMode => DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject());

        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            if (parentItem == null || string.IsNullOrEmpty(this.RelationName))
                return null;
            return parentItem.GetType().GetProperty(this.RelationName)?.GetValue(parentItem, null) as IEnumerable;
        }

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged for the member the expression reads: RaisePropertyChanged(() => Name).
        /// </summary>
        protected void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property)
        {
            this.RaisePropertyChanged(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);
        }

        protected bool SetPropertyValue<T>(string propertyName, T oldValue, T newValue, Action<T> setter)
        {
            if (EqualityComparer<T>.Default.Equals(oldValue, newValue))
                return false;
            setter(newValue);
            this.RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
