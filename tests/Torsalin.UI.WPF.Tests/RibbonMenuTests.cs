using System.Collections.Generic;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Builders;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.Arrangement;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.UI.StartClient;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Torsalin.UI.WPF.Tests
{
    public class RibbonMenuTests
    {
        public class FireList { }

        private class PageManager : IUIPageManager
        {
            public readonly List<PageInfo> Opened = new List<PageInfo>();
            public void Open(PageInfo pageInfo, bool nextToActive = false) { this.Opened.Add(pageInfo); }
            public void Open(PageInfo pageInfo, object data, bool nextToActive = false) { }
            public void Open(IUIPageContent pageContent, bool nextToActive = false) { }
            public IUIPage Find(PageInfo pageInfo) { return null; }
            public IUIPage Find(IUIPageContent pageContent) { return null; }
            public IUIPage Find(string key, object data) { return null; }
            public IEnumerable<IUIPage> Find(string key) { return null; }
            public void Close(PageInfo pageInfo, bool force = false) { }
            public void Close(IUIPageContent pageContent, bool force = false) { }
            public void Close(string key, object data, bool force = false) { }
            public void SetCaption(string caption, string key, object data) { }
            public IEnumerable<IUIPage> GetDirtyPages() { return null; }
            public IEnumerable<IUIPage> GetAllPages() { return null; }
        }

        // The server's menu layout: a ribbon whose application menu links a menu of two entries.
        private static ArrangementItem Layout()
        {
            var menu = new ArrangementItem { Id = "main", Caption = "Главное" };
            menu.Items.Add(new ArrangementItem { Id = "fires", Caption = "Пожары", Action = typeof(FireList).AssemblyQualifiedName });
            menu.Items.Add(new ArrangementItem { Id = "about", Caption = "О программе" });
            var ribbon = new ArrangementItem { Id = "ribbon", Menu = menu };
            ribbon.Items.Add(new ArrangementItem { Id = "tab", Type = "RibbonTab", Caption = "Данные" });
            return ribbon;
        }

        // The server's configuration manager, holding one menu layout under its name.
        private class Configuration : IGenUIConfigurationManager
        {
            public readonly Dictionary<string, ArrangementItem> Arrangements = new Dictionary<string, ArrangementItem>();
            public ObjectDefinition GetDOD(string name) { return null; }
            public ViewDefinition GetDODView(string name) { return null; }
            public List<string> GetDODs() { return null; }
            public IConfiguration GetConfiguration(ConfigurationConsumerType consumer, string dodName, string configurationName)
            {
                ArrangementItem item;
                return consumer == ConfigurationConsumerType.Arrangement && this.Arrangements.TryGetValue(configurationName, out item) ? item : null;
            }
        }

        [Fact]
        public void MenuEntryOfTheServerLayoutOpensItsPageAsATabUnderItsId()
        {
            var pages = new PageManager();
            RC.Register<IUIPageManager>(pages);
            var root = new ArrangementItem { Id = "root" };
            root.Items.Add(Layout());
            var configuration = new Configuration();
            configuration.Arrangements["default"] = root;

            // The main window's ribbon is the first item of the layout its ArrangementName names.
            var ribbon = ApplicationState.GetRibbonDefinition(configuration, "default");
            Assert.Equal("ribbon", ribbon.Id);
            Assert.Null(ApplicationState.GetRibbonDefinition(configuration, "missing"));
            MenuController.AddMenu(ribbon.Menu);

            Assert.True(MenuController.Execute("fires"));
            var page = Assert.Single(pages.Opened);
            Assert.Equal("fires", page.Key);
            Assert.Equal("Пожары", page.Caption);
            Assert.Equal(typeof(FireList), page.PageType);

            // An entry naming no page type and an unknown id open nothing.
            Assert.False(MenuController.Execute("about"));
            Assert.False(MenuController.Execute("nowhere"));
            Assert.Single(pages.Opened);
        }

        [Fact]
        public void RegisteredHandlerRunsInsteadOfOpeningThePage()
        {
            var pages = new PageManager();
            RC.Register<IUIPageManager>(pages);
            var journal = new ArrangementItem { Id = "journal", Action = typeof(FireList).AssemblyQualifiedName };
            MenuController.AddMenu(journal);
            int runs = 0;
            MenuController.RegisterHandler("journal", () => runs++);

            Assert.True(MenuController.Execute("journal"));
            Assert.Equal(1, runs);
            Assert.Empty(pages.Opened);
        }

        [Fact]
        public void ButtonGroupArgumentNamesTheSingleTypeOfItsItems()
        {
            var group = new ArrangementItem();
            group.Items.Add(new ArrangementItem { Type = "RibbonButton" });
            group.Items.Add(new ArrangementItem { Type = "RibbonButton" });
            Assert.Equal(new[] { "RibbonButton" }, Factory.GetInstance().GetItemTypeNames(group));
        }

        [Fact]
        public void EditorOpensItsPageWithTheDataEditModeAndArguments()
        {
            var pages = new PageManager();
            RC.Register<IUIPageManager>(pages);
            var editors = new Torsalin.GenUI.Services.EditorManager();
            editors.Register("fireCard", typeof(FireList).AssemblyQualifiedName);
            var fire = new object();
            var args = new Dictionary<string, object> { { "readOnly", true } };

            editors.OpenEditor("fireCard", fire, Torsalin.GenUI.Enums.CardEditMode.Update, args);
            var page = Assert.Single(pages.Opened);
            Assert.Equal("fireCard", page.Key);
            Assert.Equal(typeof(FireList), page.PageType);
            var data = (System.Collections.ArrayList)page.Data;
            Assert.Same(fire, data[0]);
            Assert.Equal(Torsalin.GenUI.Enums.CardEditMode.Update, data[1]);
            Assert.Same(args, data[2]);

            // Without a configuration manager an unregistered editor opens nothing.
            RC.Unregister<IGenUIConfigurationManager>();
            editors.OpenEditor("unknown", fire);
            Assert.Single(pages.Opened);
            Assert.False(editors.Exists("unknown"));
        }
    }
}
