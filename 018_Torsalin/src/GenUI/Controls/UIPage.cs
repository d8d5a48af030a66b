using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Interfaces;

namespace Torsalin.GenUI.Controls
{
    /// <summary>
    /// Открытая страница: её описание (PageInfo), содержимое и элемент; действия со страницей
    /// выполняет вкладка, которая её показывает.
    /// </summary>
    public class UIPage : IUIPage
    {
        public UIPage(PageInfo pageInfo)
        {
            this.PageInfo = pageInfo;
        }

        public UIPage(PageInfo pageInfo, object data)
            : this(pageInfo)
        {
            pageInfo.Data = data;
        }

        public UIPage(PageInfo pageInfo, IUIPageContent pageContent)
            : this(pageInfo)
        {
            this.PageContent = pageContent;
        }

        public PageInfo PageInfo { get; private set; }

        public IUIPageContent PageContent { get; set; }

        /// <summary>
        /// Элемент, созданный по типу страницы (null, если тип не элемент).
        /// </summary>
        public object Content { get; set; }

        /// <summary>
        /// Элемент страницы: созданный по типу или элемент её содержимого.
        /// </summary>
        public object Control
        {
            get { return this.Content ?? (this.PageContent == null ? null : (object)this.PageContent.GetUIControl() ?? this.PageContent); }
        }

        /// <summary>
        /// Вкладка, которая показывает страницу.
        /// </summary>
        internal IUIPage Host { get; set; }

        /// <summary>
        /// Содержимое решает само; страница без содержимого показывает те же данные при том же ключе.
        /// </summary>
        public bool IsSameData(string key, object data)
        {
            if (this.PageContent != null)
                return this.PageContent.IsSameData(key, data);
            return this.PageInfo.Key == key && Equals(this.PageInfo.Data, data);
        }

        public void Activate()
        {
            this.Host?.Activate();
        }

        public bool Close(bool force = false)
        {
            return this.Host == null || this.Host.Close(force);
        }

        public TabItem SelectedTab
        {
            get { return this.Host?.SelectedTab; }
            set { if (this.Host != null) this.Host.SelectedTab = value; }
        }

        public TabItem GetTabOfUIElement(UIElement element)
        {
            return this.Host?.GetTabOfUIElement(element);
        }
    }

    public static class UIPageDataExtensions
    {
        /// <summary>
        /// Элементы списка данных страницы.
        /// </summary>
        public static object[] ToObjectArray(this ArrayList list)
        {
            return list.ToArray();
        }
    }
}
