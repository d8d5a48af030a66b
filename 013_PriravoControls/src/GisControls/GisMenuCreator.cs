/*
 * Builds and maintains "show on map" menus that list the open GIS map pages, for grid buttons and
 * context menus. Each registered container pairs a drop-down button or a menu item with an
 * optional grid context menu and a callback that receives the chosen map controller. Registering
 * fills the container's menu at once, and UpdateAllGisMenu rebuilds every menu after map pages
 * change. Clicks go either to GisDropDownBtnClicked, which creates a new web map, or to BtnClick,
 * which activates an existing page by title; both then find the container and invoke its callback.
 * CreateGisMenu is a separate command-based path, where clicked items run the Command of their
 * parent menu item with the controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.Grid;
using Data.Gis.Model.MapController;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.MVVM;
using System.Windows.Input;
using Priravo.Controls.GisControls.Tile;
using Torsalin.GisLogic;
using Torsalin.UI.WPF.Helpers;
using System.Windows;

namespace Priravo.Controls.GisControls
{
    /// <summary>
    /// Контейнер кнопки выбора карты
    /// </summary>
    public class GisMenuContainer
    {
        /// <summary>
        /// Menu item whose sub-items receive the map entries; it is set only by the Register
        /// overload that takes a MenuItem.
        /// </summary>
        public MenuItem GisMenuItem { get; set; }

        /// <summary>
        /// Кнопка выбора карты
        /// </summary>
        public DropDownButton GisDropDownBtn { get; set; }

        /// <summary>
        /// Меню на карте
        /// </summary>
        public ContextMenu GridContextMenu { get; set; }

        /// <summary>
        /// Функция для отображения объекта на карте(выбранной)
        /// первый параметр - контроллер карты, второй интерфейс объекта
        /// Интерфейс пробрасывать в любом случае, независимо от реализации
        /// Контроллер, всегда отдает интерфейс, а дальше ваша реализация
        /// </summary>
        public Action<IMapController> ShowOnMapMethod { get; set; }

        /// <summary>
        /// Флаг отображения WebГИС. Если false - то при отсутсвии открытой ГИС кнопка не отображаеться
        /// </summary>
        public bool ShowWebGis { get; set; }
    }

    /// <summary>
    /// Класс для создания и управления кнопкой выбора карт,
    /// </summary>
    public class GisMenuCreator
    {
        /// <summary>
        /// Event name raised by UpdateAllGisMenuWithCommands so that listeners elsewhere can
        /// request a menu rebuild.
        /// </summary>
        public const string NeedGisMenuUpdate = "NeedGisMenuUpdate";
        /// <summary>
        /// True while CreateWebMap runs. Any UpdateGisMenu call made during map creation returns at
        /// once, and the click handler rebuilds all menus once the map exists.
        /// </summary>
        bool gisNowLoading;
        public GisMenuCreator()
        {
            // List of registered containers, filled by Register and emptied by Unregister.
            GisMenu = new List<GisMenuContainer>();
        }

        /// <summary>
        /// Регистрация кнопки для отображения меню, в нее же записываться меню
        /// </summary>
        /// <param name="gisMenuItem"> Контекстное меню элемента</param>
        /// <param name="gridContextMenu"> Контекстное меню грида с которого осуществляется просмотр на ГИС</param>
        /// <param name="showWebGis"> Флаг отображения кнопки при отстутсвии ГИСС WMS </param>
        /// <param name="showMethod"> Метод отображения объекта на ГИС: первый параметр - ГИС,второй - интерфейс показываемого объекта</param>
        public void Register(MenuItem gisMenuItem, ContextMenu gridContextMenu, Action<IMapController> showMethod, bool showWebGis = true)
        {
            // Only the menu item is required; the grid context menu and the callback may be null
            // here.
            if (gisMenuItem == null)
                throw new ArgumentNullException("gisMenuItem");
            var gisMn = new GisMenuContainer { GisMenuItem = gisMenuItem, GridContextMenu = gridContextMenu, ShowOnMapMethod = showMethod, ShowWebGis = showWebGis };
            GisMenu.Add(gisMn);

            // The new container's menu is built right away from the map pages open now.
            UpdateGisMenu(gisMn);
        }

        /// <summary>
        /// Регистрация кнопки для отображения меню, в нее же записываться меню
        /// </summary>
        /// <param name="gisDropDownBtn"> Кнопка выбора карты </param>
        /// <param name="gridContextMenu"> Контекстное меню грида с которого осуществляется просмотр на ГИС</param>
        /// <param name="showMethod">Метод отображения объекта на ГИС: первый параметр - ГИС,второй - интерфейс показываемого объекта</param>
        /// <param name="showWebGis"> Флаг отображения кнопки при отстутсвии ГИСС WMS </param>
        public void Register(DropDownButton gisDropDownBtn, ContextMenu gridContextMenu, Action<IMapController> showMethod, bool showWebGis = true)
        {
            // Only the button is required; the grid context menu and the callback may be null
            // here.
            if (gisDropDownBtn == null)
                throw new ArgumentNullException("gisDropDownBtn");
            var gisMn = new GisMenuContainer { GisDropDownBtn = gisDropDownBtn, GridContextMenu = gridContextMenu, ShowOnMapMethod = showMethod, ShowWebGis = showWebGis };
            GisMenu.Add(gisMn);

            // The new container's menu is built right away from the map pages open now.
            UpdateGisMenu(gisMn);
        }

        /// <summary>
        /// Удаление обработки событий из кнопки, Очистка полей, удаление меню.
        /// </summary>
        /// <param name="gisDropDownBtn"> Кнопка выбора карты </param>
        /// <param name="gisMenuItem"> Контекстное меню элемента </param>
        /// <param name="gridContextMenu"> Контекстное меню грида с которого осуществляется просмотр на ГИС</param>
        public void Unregister(DropDownButton gisDropDownBtn, ContextMenu gridContextMenu, MenuItem gisMenuItem = null)
        {
            // One key is chosen in priority order: button, then menu item, then grid context menu.
            // Every container matching that key is removed, and if all three are null nothing
            // happens.
            IEnumerable<GisMenuContainer> allNeedGis = null;
            if (gisDropDownBtn != null)
                allNeedGis =
                GisMenu.Where(x => Equals(x.GisDropDownBtn, gisDropDownBtn)).ToList();
            else if (gisMenuItem != null)
                allNeedGis =
                GisMenu.Where(x => Equals(x.GisMenuItem, gisMenuItem)).ToList();
            else if (gridContextMenu != null)
                allNeedGis =
                GisMenu.Where(x => Equals(x.GridContextMenu, gridContextMenu)).ToList();

            if (allNeedGis != null)
                foreach (var neededGis in allNeedGis)
                {
                    if (neededGis != null)
                    {
                        // Handlers are detached while the container still holds its controls,
                        // because ClearMenu needs them to find the entries.
                        ClearMenu(neededGis);
                        GisMenu.Remove(neededGis);
                        // The references are cleared so that a container still held elsewhere no
                        // longer keeps the controls or the callback alive.
                        neededGis.GisDropDownBtn = null;
                        neededGis.GridContextMenu = null;
                        neededGis.GisMenuItem = null;
                        neededGis.ShowOnMapMethod = null;
                    }
                }
        }

        /// <summary>
        /// Обновление содержимого названия карт в списке меню
        /// </summary>
        /// <param name="gisMn">Контейнер для работы с картой</param>
        private void UpdateGisMenu(GisMenuContainer gisMn)
        {
            if (gisNowLoading)
                return;

            // The old entries and handlers are removed first, so that a rebuild does not duplicate
            // items or attach a handler twice.
            ClearMenu(gisMn);


            var pageManager = RC.Get<IUIPageManager>();
            // A NotImplementedException thrown while the menu is being built is swallowed, which
            // leaves whatever entries were already added.
            try
            {
                var pages = pageManager.Find(typeof(GisMapXControl).FullName);
                var pagesTile = pageManager.Find(typeof(GisTileMap).FullName);


                // The target submenu is the container's own menu item if it has one. Otherwise it
                // is the item in the grid context menu whose TextBlock header text equals the
                // drop-down button's text.
                MenuItem mnItem = null;
                if (gisMn.GisMenuItem != null)
                    mnItem = gisMn.GisMenuItem;
                else if (gisMn.GridContextMenu != null)
                    mnItem = (from x in gisMn.GridContextMenu.Items.OfType<MenuItem>()
                              where x.Header is TextBlock && (x.Header as TextBlock).Text == gisMn.GisDropDownBtn.Text
                              select x).FirstOrDefault();

                // When at least one GisMapXControl page is open, the menu gets a "new map" entry
                // followed by one entry per page, titled by that page; BtnClick later matches
                // against those titles.
                if (pages != null && pages.Any())
                {
                    if (gisMn.GisDropDownBtn != null)
                        gisMn.GisDropDownBtn.AddItem("На новой карте").Click += GisDropDownBtnClicked;
                    if (mnItem != null)
                    {
                        MenuItem mn = new MenuItem();
                        mn.Header = new TextBlock() { Text = "На новой карте" };
                        mn.Icon = new System.Windows.Controls.Image() { Source = RC.Get<IUIImageResolver>().Resolve("earth_location.ico", 16) };
                        mn.Click += GisDropDownBtnClicked;
                        mnItem.Items.Add(mn);
                    }
                    foreach (var page in pages)
                    {
                        var control = page.PageContent as GisMapXControl;

                        if (gisMn.GisDropDownBtn != null)
                            gisMn.GisDropDownBtn.AddItem(control.GetPageTitle()).Click += BtnClick;
                        // A button-only container still gets its button entries; this skips only
                        // the submenu work.
                        if (mnItem == null) continue;
                        MenuItem mn = new MenuItem();
                        mn.Header = new TextBlock() { Text = control.GetPageTitle(), HorizontalAlignment = System.Windows.HorizontalAlignment.Left };
                        mn.Icon = new System.Windows.Controls.Image() { Source = RC.Get<IUIImageResolver>().Resolve("earth_location.ico", 16) };
                        mn.Click += BtnClick;
                        mnItem.Items.Add(mn);
                    }
                }
                else if (pagesTile == null || !pagesTile.Any())
                {
                    // When no map page of either kind is open, no entries are added, and clicking
                    // the button or menu item itself creates a new web map.
                    if (gisMn.GisDropDownBtn != null)
                        gisMn.GisDropDownBtn.Clicked += GisDropDownBtnClicked;
                    if (mnItem != null)
                        mnItem.Click += GisDropDownBtnClicked;
                }
                // The tile map entry is added whichever branch ran above, but only for the first
                // tile page and only if web GIS is wanted. With only one tile page open and no
                // GisMapXControl pages, the menu holds just that tile entry and has no "new map"
                // entry.
                if (pagesTile != null && pagesTile.Any() && gisMn.ShowWebGis)
                {
                    var control = pagesTile.First().PageContent as GisTileMap;
                    if (gisMn.GisDropDownBtn != null)
                        gisMn.GisDropDownBtn.AddItem(control.GetPageTitle()).Click += BtnClick;
                    if (mnItem != null)
                    {
                        MenuItem mn = new MenuItem();
                        mn.Header = new TextBlock()
                        {
                            Text = control.GetPageTitle(),
                            HorizontalAlignment = HorizontalAlignment.Left
                        };
                        mn.Icon = new System.Windows.Controls.Image() { Source = RC.Get<IUIImageResolver>().Resolve("earth_location.ico", 16) };
                        mn.Click += BtnClick;
                        mnItem.Items.Add(mn);
                    }
                }
            }
            catch (NotImplementedException)
            {
            }
        }

        /// <summary>
        /// Обновление всех кнопок выбора карт
        /// </summary>
        public void UpdateAllGisMenu()
        {
            // UpdateGisMenu does not change GisMenu, so iterating the live list here is fine.
            foreach (var gisMn in GisMenu)
            {
                UpdateGisMenu(gisMn);
            }
        }

        /// <summary>
        /// Очистка обработчика событий и контекстного меню кнопки переключения карт
        /// </summary>
        /// <param name="gisMenu">Контейнер для работы с картой</param>
        private void ClearMenu(GisMenuContainer gisMenu)
        {
            if (gisMenu == null) return;
            if (gisMenu.GisDropDownBtn != null)
            {
                // Every child is cast to DropDownButton. Each handler is chosen by whether the
                // text contains "новой", the word used in the "new map" entry, and removing a
                // handler that was not attached does nothing.
                foreach (System.Windows.Controls.Button item in gisMenu.GisDropDownBtn.GetAllButtons())
                {
                    DropDownButton mn = (DropDownButton)item;
                    if (mn.Text.Contains("новой"))
                    {
                        mn.Click -= GisDropDownBtnClicked;
                    }
                    else
                    {
                        mn.Click -= BtnClick;
                    }
                }
                gisMenu.GisDropDownBtn.Clear();
                // This detaches the handler that the no-map branch of UpdateGisMenu may have put
                // on the button itself.
                gisMenu.GisDropDownBtn.Clicked -= GisDropDownBtnClicked;
            }
            if (gisMenu.GisMenuItem != null)
            {
                foreach (MenuItem item in gisMenu.GisMenuItem.Items)
                {
                    if (item.Header.ToString().Contains("новой"))
                    {
                        item.Click -= GisDropDownBtnClicked;
                    }
                    else
                    {
                        item.Click -= BtnClick;
                    }
                }
                // After the sub-items are cleared, the menu item's own click handler from the
                // no-map branch is removed too.
                gisMenu.GisMenuItem.Items.Clear();
                gisMenu.GisMenuItem.Click -= GisDropDownBtnClicked;
            }
            if (gisMenu.GridContextMenu != null)
            {
                // The submenu item is found by the same header-text match that UpdateGisMenu uses,
                // so it is found only for containers that have a drop-down button.
                var itemGis = gisMenu.GridContextMenu.Items.OfType<MenuItem>().FirstOrDefault(x => gisMenu.GisDropDownBtn != null && x.Header is TextBlock && (x.Header as TextBlock).Text == gisMenu.GisDropDownBtn.Text);
                if (itemGis != null)
                {
                    foreach (MenuItem item in itemGis.Items)
                    {
                        // The cast expects TextBlock headers, which are what UpdateGisMenu
                        // creates.
                        if ((item.Header as TextBlock).Text.Contains("новой"))
                        {
                            item.Click -= GisDropDownBtnClicked;
                        }
                        else
                        {
                            item.Click -= BtnClick;
                        }
                    }
                    itemGis.Items.Clear();
                    itemGis.Click -= GisDropDownBtnClicked;
                }
            }
        }

        /// <summary>
        /// Очистка всех кнопок: удаление обработчиков событий и очистка контекстного меню
        /// </summary>
        public void ClearAllMenu()
        {
            // The containers stay registered; only their entries and handlers are removed, until
            // the next update.
            foreach (var gisMenu in GisMenu)
            {
                ClearMenu(gisMenu);
            }
        }

        /// <summary>
        /// Реакция на нажатие "На новой карте", открывается новая карта
        /// </summary>
        /// <param name="sender">Вызывающий все элемент</param>
        /// <param name="e"></param>
        private void GisDropDownBtnClicked(object sender, RoutedEventArgs e)
        {
            // The flag suppresses menu rebuilds that are triggered while the web map is being
            // created.
            gisNowLoading = true;
            RC.Get<IMapResolver>().CreateWebMap();
            gisNowLoading = false;

            // The new map's controller is resolved by the name "CurrentWebMap" after creation.
            IMapController controller = RC.Get<IMapController>("CurrentWebMap");
            DropDownButton drBtn = sender as DropDownButton;
            GisMenuContainer gisMenu;
            if (drBtn != null)
            {
                // The sender is either an entry inside a registered button, which is found through
                // ParentDropDownButton, or the registered button itself when it had no entries and
                // carried the Clicked handler.
                gisMenu = GisMenu.FirstOrDefault(x => x.GisDropDownBtn != null && x.GisDropDownBtn.Equals(drBtn.ParentDropDownButton)) ??
                          GisMenu.FirstOrDefault(x => x.GisDropDownBtn != null && x.GisDropDownBtn.Equals(drBtn));
            }
            else
            {
                var mn = sender as MenuItem;
                if (mn != null)
                {
                    // For a menu item sender, the object above mn.Parent (as returned by
                    // GetParentObject) is tried first, then mn.Parent itself. A container that has
                    // no grid context menu is not found this way.
                    gisMenu = GisMenu.FirstOrDefault(x => x.GridContextMenu != null && x.GridContextMenu.Equals(mn.Parent.GetParentObject())) ??
                        GisMenu.FirstOrDefault(x => x.GridContextMenu != null && x.GridContextMenu.Equals(mn.Parent));
                }
                else return;
            }
            // Menus are rebuilt now so that they list the newly created map, because the updates
            // during creation were skipped.
            UpdateAllGisMenu();
            if (gisMenu != null) gisMenu.ShowOnMapMethod.Invoke(controller);
        }

        /// <summary>
        /// Переключение выбранной карты
        /// </summary>
        /// <param name="sender">Вызывающий элемент</param>
        /// <param name="e"></param>
        private void BtnClick(object sender, RoutedEventArgs e)
        {
            string name;
            GisMenuContainer gisMenu;
            DropDownButton drBtn = sender as DropDownButton;
            if (drBtn != null)
            {
                name = drBtn.Text;
                // Unlike GisDropDownBtnClicked, the container is looked up only through the parent
                // button, with no fallback to the sender itself.
                gisMenu = GisMenu.FirstOrDefault(x => x.GisDropDownBtn != null && x.GisDropDownBtn.Equals(drBtn.ParentDropDownButton));
            }
            else
            {
                var mn = sender as MenuItem;
                if (mn != null)
                {
                    name = (mn.Header as TextBlock).Text;
                    gisMenu = GisMenu.FirstOrDefault(x => x.GridContextMenu != null && x.GridContextMenu.Equals(mn.Parent.GetParentObject()));
                }
                else
                {
                    return;
                }
            }
            try
            {
                var pages = RC.Get<IUIPageManager>().Find(typeof(GisMapXControl).FullName);
                var pagesTile = RC.Get<IUIPageManager>().Find(typeof(GisTileMap).FullName);
                foreach (var page in pages)
                {
                    var control = page.PageContent as GisMapXControl;
                    // The first GisMapXControl page whose title equals the clicked text is
                    // activated and passed to the callback; nothing happens when no container was
                    // found.
                    if (control.GetPageTitle() == name && gisMenu != null)
                    {
                        page.Activate();
                        gisMenu.ShowOnMapMethod.Invoke(control.MapController);
                        break;
                    }
                }
                if (pagesTile != null && pagesTile.Any())
                {
                    // Only the first tile page is checked, matching UpdateGisMenu, which lists
                    // only that one. If it shares a title with a GisMapXControl page, the callback
                    // runs a second time.
                    var control = pagesTile.First().PageContent as GisTileMap;
                    if (control.GetPageTitle() == name && gisMenu != null)
                    {
                        var page = pagesTile.First();
                        page.Activate();
                        gisMenu.ShowOnMapMethod.Invoke(control.MapController);
                    }
                }
            }
            catch (NotImplementedException)
            {

            }
        }

        /// <summary>
        /// Обновление всего меню по командной системе
        /// </summary>
        public void UpdateAllGisMenuWithCommands()
        {
            // Nothing is rebuilt here; the method only raises the NeedGisMenuUpdate event with an
            // empty payload.
            var dispatch = RC.Get<IEventDispatcher>();
            if (dispatch != null)
                dispatch.DispatchEvent(NeedGisMenuUpdate, "");
        }

        /// <summary>
        /// Returns new items instead of filling a registered control, and returns null when no page
        /// manager is resolved. Unlike UpdateGisMenu, it lists every tile page. All items share one
        /// RelayCommand that passes the clicked item to MenuClick.
        /// </summary>
        public ObservableCollection<MenuItem> CreateGisMenu(bool needWebGis = true)
        {
            ObservableCollection<MenuItem> items = new ObservableCollection<MenuItem>();

            var pageManager = RC.Get<IUIPageManager>();

            if (pageManager == null)
            {
                return null;
            }

            var pages = pageManager.Find(typeof(GisMapXControl).FullName);
            var pagesTile = pageManager.Find(typeof(GisTileMap).FullName);
            var relayCommand = new RelayCommand<MenuItem>((x) => MenuClick(x));

            // For example, with one GisMapXControl page "A", one tile page "W" and needWebGis
            // false, the items are "На новой карте" and "A".
            if (pages.Any() || (pagesTile.Any() && needWebGis))
            {
                MenuItem mn = CreateNewMenuItem("На новой карте", relayCommand);
                items.Add(mn);
            }

            if (pages.Any())
            {
                foreach (var page in pages)
                {
                    items.Add(CreateNewMenuItem(page.PageContent.GetPageTitle(), relayCommand));
                }
            }

            if (pagesTile.Any() && needWebGis)
            {
                foreach (var page in pagesTile)
                {
                    items.Add(CreateNewMenuItem(page.PageContent.GetPageTitle(), relayCommand));
                }
            }

            return items;
        }

        private void MenuClick(MenuItem item)
        {
            if (item == null)
                return;

            ICommand command;
            // The command that receives the map controller belongs to the nearest MenuItem
            // ancestor, set by the consumer; the clicked item's own Command only leads here.
            var parentMenu = item.TryFindParent<MenuItem>();
            if (parentMenu != null)
                command = parentMenu.Command;
            else return;

            if (command == null)
                return;
            if (!command.CanExecute(true))
                return;
            var title = GetMenuItemText(item);
            IMapController controller = null;
            // The "new map" entry creates a web map and takes its controller; the title loops
            // below are still run for it.
            if (title.Contains("новой"))
            {
                gisNowLoading = true;
                RC.Get<IMapResolver>().CreateWebMap();
                gisNowLoading = false;

                controller = RC.Get<IMapController>("CurrentWebMap");
            }

            var pages = RC.Get<IUIPageManager>().Find(typeof(GisMapXControl).FullName);
            var pagesTile = RC.Get<IUIPageManager>().Find(typeof(GisTileMap).FullName);
            // The first GisMapXControl page with a matching title is activated and its controller
            // replaces any value set above.
            foreach (var page in pages)
            {
                var control = page.PageContent as GisMapXControl;
                if ((control != null) && (control.GetPageTitle() == title))
                {
                    page.Activate();
                    controller = control.MapController;
                    break;
                }
            }

            // The parent command runs at most once for a new map or a GisMapXControl page.
            if (controller != null)
                command.Execute(controller);

            if (pagesTile != null && pagesTile.Any())
            {
                // Every tile page with a matching title is activated and passed to the command
                // separately, so a title shared with a GisMapXControl page runs the command again.
                foreach (var page in pagesTile)
                {
                    var control = page.PageContent as GisTileMap;
                    if ((control != null) && (control.GetPageTitle() == title))
                    {
                        page.Activate();
                        command.Execute(control.MapController);
                    }
                }
            }
        }

        private MenuItem CreateNewMenuItem(string title, ICommand command)
        {
            var mn = new MenuItem
            {
                Header = new TextBlock() { Text = title, HorizontalAlignment = HorizontalAlignment.Left },
                Icon = new System.Windows.Controls.Image() { Source = RC.Get<IUIImageResolver>().Resolve("earth_location.ico", 16) },
                Command = command
            };
            // The item passes itself as the command parameter, which is how MenuClick learns which
            // entry was clicked; an object initializer cannot refer to the object it is creating.
            mn.CommandParameter = mn;

            return mn;
        }

        private string GetMenuItemText(MenuItem item)
        {
            // This works only for items whose Header is a TextBlock; any other header makes the
            // cast null and reading Text throws.
            return (item.Header as TextBlock).Text;
        }

        #region Proeprties

        /// <summary>
        /// The list is the live one, so callers see each registration and removal as it happens.
        /// </summary>
        public List<GisMenuContainer> GisMenu { get; private set; }

        #endregion Proeprties
    }
}
