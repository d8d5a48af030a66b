using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Controls
{
    /// <summary>
    /// Tab with a close button on its header and a menu to close it, all tabs, or all tabs but it.
    /// Derived tabs decide what closing means and whether it is allowed.
    /// </summary>
    public abstract class CloseableTabItem : TabItem
    {
        protected CloseableTabItem()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var text = new FrameworkElementFactory(typeof(ContentPresenter));
            text.SetValue(ContentPresenter.ContentProperty, new System.Windows.Data.Binding());
            panel.AppendChild(text);
            var close = new FrameworkElementFactory(typeof(Button));
            close.SetValue(ContentControl.ContentProperty, "×");
            close.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 0, 0, 0));
            close.AddHandler(Button.ClickEvent, new RoutedEventHandler((s, e) => { if (this.IsCloseable(this)) this.OnCloseClick(this); }));
            panel.AppendChild(close);
            this.HeaderTemplate = new DataTemplate { VisualTree = panel };

            this.ContextMenu = new ContextMenu();
            this.AddMenuItem("Закрыть", () => { if (this.IsCloseable(this)) this.OnCloseClick(this); });
            this.AddMenuItem("Закрыть все", () => this.OnCloseAllClick(this));
            this.AddMenuItem("Закрыть все, кроме этой", () => this.OnCloseAllButThisClick(this));
        }

        /// <summary>
        /// The page holds changes that are not saved yet.
        /// </summary>
        public virtual bool IsDirty => false;

        protected abstract void OnCloseClick(object sender);

        protected abstract void OnCloseAllClick(object sender);

        protected abstract void OnCloseAllButThisClick(object sender);

        protected virtual bool IsCloseable(object sender) => true;

        private void AddMenuItem(string header, System.Action action)
        {
            var item = new MenuItem { Header = header };
            item.Click += (s, e) => action();
            this.ContextMenu.Items.Add(item);
        }
    }
}
