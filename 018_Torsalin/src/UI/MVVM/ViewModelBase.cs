using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Torsalin.UI.MVVM
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the bindings of its view.
    /// </summary>
    public abstract class ViewModelBase : IViewModelBase
    {
        private string caption;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True while the view model is made by a designer rather than by the running program.
        /// </summary>
        public bool IsInDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());

        public string Caption
        {
            get => this.caption;
            set => this.SetPropertyValue(nameof(this.Caption), this.caption, value, v => this.caption = v);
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

        protected void NotifyPropertyChanged(string propertyName) => this.RaisePropertyChanged(propertyName);

        /// <summary>
        /// Stores a new value through the setter and raises PropertyChanged, only when the value changed.
        /// </summary>
        protected bool SetPropertyValue<T>(string propertyName, T oldValue, T newValue, Action<T> setter)
        {
            if (EqualityComparer<T>.Default.Equals(oldValue, newValue))
                return false;
            setter(newValue);
            this.RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Marks the card dirty (changeIsDirty(true)) on each property change of the edited entity;
        /// a null entity or callback signs nothing.
        /// </summary>
        protected void SignObservableChangeIsDirty(object entity, Action<bool> changeIsDirty)
        {
            var observable = entity as INotifyPropertyChanged;
            if (observable == null || changeIsDirty == null)
                return;
            observable.PropertyChanged += (s, e) => changeIsDirty(true);
        }
    }
}
