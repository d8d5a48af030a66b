/*
 * Keeps UI pages as TabItemUIPage tabs inside a ScrollableTabControl, whose Items collection is
 * the only record of open pages. Open looks for a tab with the same page type, key and, when data
 * is given, the same first data element; a match is selected and focused with any new data stored,
 * otherwise a UIPage is built and added as a tab. Close finds the tab the same way, lets it refuse
 * through CloseRequested unless forced, then removes it. Lookups use SingleOrDefault, so two
 * matching tabs make them throw instead of choosing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.GenUI.Controls;
using System.Windows;
using System.Windows.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.Common.Notification;
using System.Collections;
using Torsalin.UI.WPF.Controls;

namespace Torsalin.GenUI.Services
{
    public class TabsUIPageManager : IUIPageManager
    {
        /// <summary>
        /// Lookups read tabs back from this control's Items, skipping any item that is not a
        /// TabItemUIPage.
        /// </summary>
        readonly ScrollableTabControl documentPane;

        public TabsUIPageManager(ScrollableTabControl documentPane)
        {
            this.documentPane = documentPane;
            // Each selection change, including those caused by Open and AddPage, refocuses the
            // newly selected tab.
            this.documentPane.SelectionChanged += (s, e) => this.documentPane_SelectionChanged(s, e);
        }

        public IEnumerable<IUIPage> GetDirtyPages()
        {
            return this.documentPane.Items.OfType<TabItemUIPage>().Where(x => x.IsDirtyChanged).Select(y => y.UIPage);
        }

        public IEnumerable<IUIPage> GetAllPages()
        {
            return this.documentPane.Items.OfType<TabItemUIPage>().Select(y => y.UIPage);
        }

        public virtual void Open(PageInfo pageInfo, bool nextToActive = false)
        {
            // A missing key is set on the caller's PageInfo before the lookup, so the caller's
            // object is changed in place.
            if (string.IsNullOrEmpty(pageInfo.Key))
                pageInfo.Key = PageInfoHelper.NewPageKey();

            IUIPage page = this.Find(pageInfo);
            if (page == null)
            {
                this.AddPage(new UIPage(pageInfo) { Content = this.CreateFrameworkElement(pageInfo) }, nextToActive);
                return;
            }

            // Find returns the tab item itself, so it can be set directly as the selected item.
            this.documentPane.SelectedItem = page;
            (page as TabItemUIPage).Focus(page.PageInfo);
        }

        public virtual void Open(PageInfo pageInfo, object data, bool nextToActive = false)
        {
            if (string.IsNullOrEmpty(pageInfo.Key))
                pageInfo.Key = PageInfoHelper.NewPageKey();

            IUIPage page = this.Find(pageInfo);
            if (page == null)
            {
                this.AddPage(new UIPage(pageInfo, data) { Content = this.CreateFrameworkElement(pageInfo) }, nextToActive);
                return;
            }

            this.documentPane.SelectedItem = page;
            // The existing page keeps its tab, but its data is replaced by the new data.
            page.PageInfo.Data = data;

            (page as TabItemUIPage).Focus(page.PageInfo);
        }

        public virtual void Open(IUIPageContent pageContent, bool nextToActive = false)
        {
            // Matching uses the content's type, key and data, as the PageInfo overloads do.
            IUIPage page = this.Find(pageContent);
            if (page == null)
            {
                // Two separate PageInfo objects are built from the same key, type and data: one
                // for the page, one for creating its content.
                // The content given is the page's element; a second one is made from its type only
                // when the content is no element.
                this.AddPage(new UIPage(PageInfoHelper.Create(pageContent.Key, pageContent.PageType, pageContent.Data), pageContent) { Content = pageContent as FrameworkElement ?? this.CreateFrameworkElement(PageInfoHelper.Create(pageContent.Key, pageContent.PageType, pageContent.Data)) }, nextToActive);
                return;
            }

            this.documentPane.SelectedItem = page;

            page.PageInfo.Data = pageContent.Data;

            (page as TabItemUIPage).Focus(page.PageInfo);
        }

        public IUIPage Find(PageInfo pageInfo)
        {
            // With data given, both PageInfo.Data values are cast to ArrayList and their first
            // elements compared with ==, which for objects is reference equality: two separately
            // boxed 5s do not match. A Data value that is not an ArrayList makes the cast throw.
            return this.documentPane.Items.OfType<TabItemUIPage>().SingleOrDefault(x =>
                  x.UIPage.PageInfo.PageType == pageInfo.PageType &&
                  x.UIPage.PageInfo.Key == pageInfo.Key &&
                  (pageInfo.Data == null || ((ArrayList)x.UIPage.PageInfo.Data).ToObjectArray()[0] == ((ArrayList)pageInfo.Data).ToObjectArray()[0]));
        }

        public IUIPage Find(IUIPageContent pageContent)
        {
            // Same matching rule as the PageInfo overload, taking type, key and data from the
            // content.
            return this.documentPane.Items.OfType<TabItemUIPage>().SingleOrDefault(x =>
                  x.UIPage.PageInfo.PageType == pageContent.PageType &&
                  x.UIPage.PageInfo.Key == pageContent.Key &&
                  (pageContent.Data == null || ((ArrayList)x.UIPage.PageInfo.Data).ToObjectArray()[0] == ((ArrayList)pageContent.Data).ToObjectArray()[0]));
        }

        /// <summary>
        /// Matches on key alone when data is null, so if several tabs share the key this throws
        /// instead of picking one; with data, the page decides whether it shows that data.
        /// </summary>
        public IUIPage Find(string key, object data)
        {
            return this.documentPane.Items.OfType<TabItemUIPage>().SingleOrDefault(x =>
                                 x.UIPage.PageInfo.Key == key &&
                                 (data == null || x.UIPage.IsSameData(key, data)));
        }

        public IEnumerable<IUIPage> Find(string key)
        {
            // Unlike the other Find overloads, this returns every tab with the key, evaluated
            // lazily on each enumeration.
            return this.documentPane.Items.OfType<TabItemUIPage>().Where(x =>
                                 x.UIPage.PageInfo.Key == key);
        }


        public void Close(PageInfo pageInfo, bool force = false)
        {
            TabItemUIPage tabItemUIPage = this.Find(pageInfo) as TabItemUIPage;
            if (tabItemUIPage == null)
                return;

            // Without force, the tab may refuse to close and is then left open.
            if (!force && !tabItemUIPage.CloseRequested())
                return;

            // Only the tab is removed; selecting another tab is left to the control.
            this.documentPane.Items.Remove(tabItemUIPage);
        }

        public void Close(IUIPageContent pageContent, bool force = false)
        {
            TabItemUIPage tabItemUIPage = this.Find(pageContent) as TabItemUIPage;
            if (tabItemUIPage == null)
                return;

            if (!force && !tabItemUIPage.CloseRequested())
                return;

            this.documentPane.Items.Remove(tabItemUIPage);
        }

        public void Close(string key, object data, bool force = false)
        {
            TabItemUIPage tabItemUIPage = this.Find(key, data) as TabItemUIPage;
            if (tabItemUIPage == null)
                return;

            if (!force && !tabItemUIPage.CloseRequested())
                return;

            this.documentPane.Items.Remove(tabItemUIPage);
        }


        public void SetCaption(string caption, string key, object data)
        {
            TabItemUIPage tabItemUIPage = this.Find(key, data) as TabItemUIPage;
            if (tabItemUIPage == null)
                return;

            // Tabs that are not found are skipped without error.
            tabItemUIPage.Caption = caption;
        }

        private FrameworkElement CreateFrameworkElement(PageInfo pageInfo)
        {
            // IsSubclassOf is false for FrameworkElement itself, so that exact type and any
            // non-element type give null content; Activator needs a public parameterless
            // constructor.
            if (pageInfo.PageType.IsSubclassOf(typeof(FrameworkElement)))
                return (FrameworkElement)Activator.CreateInstance(pageInfo.PageType);
            else
                return null;
        }

        private void AddPage(IUIPage page, bool nextToActive = false)
        {
            TabItemUIPage tabItem = new TabItemUIPage(page);
            // A hidden, empty pane is made visible when its first tab arrives.
            if ((this.documentPane.Items.Count == 0) && !this.documentPane.IsVisible)
                this.documentPane.Visibility = Visibility.Visible;

            tabItem.Focus(page.PageInfo);

            // Pages go right after the selected tab only when nextToActive is set, the pane
            // already has tabs, and the page is not a Radio-input page with a Control. With the
            // tab at index 2 selected, the new one goes to 3; with nothing selected IndexOf gives
            // -1, so it goes to 0.
            if ((page.PageInfo.Input != WindowControlTypes.Radio || page.Control == null) && nextToActive && this.documentPane.Items.Count > 0)
                this.documentPane.Items.Insert(Math.Max(0, this.documentPane.Items.IndexOf(this.documentPane.SelectedItem) + 1), tabItem);
            else
                this.documentPane.Items.Add(tabItem);

            // Selecting the new tab raises SelectionChanged, which focuses it again.
            this.documentPane.SelectedItem = tabItem;
            // The strip scrolls to its end even when the tab was inserted in the middle.
            this.documentPane.ScrollToEnd();
        }

        private void documentPane_SelectionChanged(object sender, SelectionChangedEventArgs e)
       {
            // SelectedItem is null after the last tab closes, and may be an item of another type.
            TabItemUIPage tItem = this.documentPane.SelectedItem as TabItemUIPage;
            if (tItem != null)
                tItem.Focus(tItem.UIPage.PageInfo);
        }
    }
}
