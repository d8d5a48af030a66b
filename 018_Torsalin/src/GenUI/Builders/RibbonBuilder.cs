/*
 * Turns arrangement configuration into a WPF ribbon. Build walks the tab items, AddTab inserts
 * each tab with its groups, and AddGroup fills each group with buttons from CreateButton. When the
 * configuration links a menu, AddRibbonMenu then fills the application menu from registered system
 * and entity menu metadata, moving the content of a matching, already-built tab into it. Each
 * button carries its ArrangementItem in Tag, and item_Click reads it back to decide whether
 * MenuController should open the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Windows.Controls.Ribbon;
using System.Windows;
using Torsalin.MetaData.Configuration.Arrangement;
using Torsalin.MetaData.Interfaces;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Torsalin.GenUI.Builders
{
    /// <summary>
    /// Build is virtual, so a subclass can override it. The helpers are static and act only on the
    /// Ribbon or tab passed to them, plus the static MenuMapper and MenuController state.
    /// </summary>
    public class RibbonBuilder : Interfaces.IRibbonBuilder
    {
        /// <summary>
        /// Builds the ribbon of a menu layout: its RibbonTab children become tabs in their order,
        /// and an item that links a menu also gets the application menu (built after the tabs,
        /// since system menus take their entries from a tab).
        /// </summary>
        public virtual object Build(IConfiguration ribbonDefinition)
        {
            // Any configuration that is not an ArrangementItem, including null, yields null rather
            // than an empty ribbon.
            ArrangementItem confRibbon = ribbonDefinition as ArrangementItem;
            if (confRibbon == null)
                return null;

            Ribbon ribbon = new Ribbon();

            // Only children whose Type string equals "RibbonTab" become tabs; other children are
            // ignored here.
            foreach (ArrangementItem confTab in confRibbon.Items.Where(it => it.Type == typeof(RibbonTab).Name))
            {
                AddTab(ribbon, confTab);
            }

            if (confRibbon.Menu != null)
                AddRibbonMenu(ribbon, confRibbon);

            return ribbon;
        }

        public static void AddRibbonMenu(Ribbon ribbon, ArrangementItem confRibbonMenu)
        {
            // The linked menu is handed to MenuController first, before any application menu
            // entries are built.
            MenuController.AddMenu(confRibbonMenu.Menu);


            RibbonApplicationMenu menu = new RibbonApplicationMenu();


            // The Uri constructor rejects a null string, so a linked menu needs an Icon.
            menu.SmallImageSource = new BitmapImage(new Uri(confRibbonMenu.Icon, UriKind.Relative));

            menu.KeyTip = "F";

            ribbon.ApplicationMenu = menu;

            // Only items typed "RibbonApplicationMenu" become menu entries, and they keep their
            // configured order.
            var appMenus = confRibbonMenu.Items.
                            Where(it => it.Type == typeof(RibbonApplicationMenu).Name);

            foreach (ArrangementItem m in appMenus)
            {
                // There are three cases: a system menu registered under the item's Id, an entity
                // menu registered under its menu Id plus "_menu", or neither. A caption or icon
                // set on the item overrides the registered value.
                if (MenuMapper.RegisteredSystemMenus.Contains(m.Id))
                {
                    var metadata = MenuMapper.RegisteredSystemMenus[m.Id];

                    string name = metadata.Name;
                    string caption = metadata.Caption;
                    string icon = metadata.NormalImageUri;
                    string description = metadata.Description;


                    if (!string.IsNullOrEmpty(m.Caption))
                    {
                        caption = m.Caption;
                    }
                    if (!string.IsNullOrEmpty(m.NormalIcon))
                    {
                        icon = m.NormalIcon;
                    }

                    // System menus match an existing tab by its Name, which AddTab set from the
                    // tab configuration's Id.
                    var firstRibbonTab = ribbon.Tabs.Cast<RibbonTab>().FirstOrDefault(rt => rt != null && rt.Name == name);
                    if (firstRibbonTab != null)
                    {
                        // ToList takes a snapshot of the tab's items before they are added to the
                        // menu.
                        foreach (var item in firstRibbonTab.Items.Cast<object>().ToList())
                        {
                            menu.Items.Add(item);
                        }
                        // The selection is cleared before removal so the ribbon is not left
                        // pointing at a removed tab.
                        if (firstRibbonTab.IsSelected)
                            ribbon.SelectedTab = null;

                        ribbon.Tabs.Remove(firstRibbonTab);
                    }
                    else
                    {
                        // With no matching tab, the entry becomes a single button wired to the
                        // registered menu type. It is sized 70×70 only when an icon exists.
                        RibbonButton button = new RibbonButton();

                        button.Header = caption;

                        if (icon != null)
                        {
                            button.SmallImageSource = new BitmapImage(new Uri(icon, UriKind.Relative));
                            button.LargeImageSource = new BitmapImage(new Uri(icon, UriKind.Relative));
                            button.Width = 70;
                            button.Height = 70;
                        }


                        button.Label = caption;
                        button.ToolTipTitle = caption;
                        button.ToolTipDescription = description;

                        MenuController.RegisterEventHandler(button, metadata.Type);

                        menu.Items.Add(button);
                    }
                }
                else if (MenuMapper.RegisteredEntityMenus.Contains(m.Menu.Id + "_menu"))
                {
                    var metadata = MenuMapper.RegisteredEntityMenus[m.Menu.Id + "_menu"];

                    string name = metadata.Name;
                    string caption = metadata.Caption;
                    string icon = metadata.NormalImageUri;
                    string description = metadata.Description;


                    if (!string.IsNullOrEmpty(m.Caption))
                    {
                        caption = m.Caption;
                    }
                    if (!string.IsNullOrEmpty(m.NormalIcon))
                    {
                        icon = m.NormalIcon;
                    }
                    // Entity menus match a tab by its Header text, which AddTab set from the tab's
                    // Caption, rather than by Name.
                    var firstRibbonTab = ribbon.Tabs.ToList().FirstOrDefault(rt => rt != null && ((RibbonTab)rt).Header != null && ((RibbonTab)rt).Header.ToString() == name);
                    if (firstRibbonTab != null)
                    {
                        // Each item is taken out of the tab before being added to the menu, so it
                        // never sits in both collections.
                        foreach (object item in ((RibbonTab)firstRibbonTab).Items.OfType<object>().ToList())
                        {
                            ((RibbonTab)firstRibbonTab).Items.Remove(item);
                            menu.Items.Add(item);
                        }
                        if (((RibbonTab)firstRibbonTab).IsSelected)
                            ribbon.SelectedTab = null;

                        ribbon.Tabs.Remove(firstRibbonTab);
                    }
                    else
                    {
                        RibbonButton button = new RibbonButton();

                        button.Header = caption;

                        if (icon != null)
                        {
                            button.SmallImageSource = new BitmapImage(new Uri(icon, UriKind.Relative));
                            button.LargeImageSource = new BitmapImage(new Uri(icon, UriKind.Relative));
                            button.Width = 70;
                            button.Height = 70;
                        }


                        button.Label = caption;
                        button.ToolTipTitle = caption;
                        button.ToolTipDescription = description;

                        MenuController.RegisterEventHandler(button, metadata.Type);

                        menu.Items.Add(button);
                    }
                }
                else
                {
                    // A fallback button is built from the item itself. An empty caption or icon on
                    // the item falls back to the linked menu's values, and the handler is keyed by
                    // the menu's Id.
                    RibbonButton button = new RibbonButton();
                    string caption = m.Caption;
                    if (string.IsNullOrEmpty(caption)) caption = m.Menu.Caption;

                    button.Header = caption;
                    string icon = m.NormalIcon;
                    if (string.IsNullOrEmpty(icon)) icon = m.Menu.Icon;



                    if (icon != null)
                    {
                        button.SmallImageSource = new BitmapImage(new Uri(icon, UriKind.Relative));
                        button.LargeImageSource = new BitmapImage(new Uri(icon, UriKind.Relative));
                        button.Width = 70;
                        button.Height = 70;
                    }



                    button.Label = caption;
                    button.ToolTipTitle = caption;
                    button.ToolTipDescription = m.Menu.Description;

                    MenuController.RegisterEventHandler(button, m.Menu.Id);

                    menu.Items.Add(button);
                }
            }
        }

        /// <summary>
        /// The tab's Name comes from the configuration Id, which AddRibbonMenu later uses to find
        /// system-menu tabs.
        /// </summary>
        public static void AddTab(Ribbon rib, ArrangementItem confTab)
        {
            RibbonTab tab = new RibbonTab();

            tab.Name = confTab.Id;
            tab.Header = confTab.Caption;
            var groupsDefinition = confTab.Items.Where(it => it.Type == typeof(RibbonGroup).Name);

            foreach (ArrangementItem confGroup in groupsDefinition)
            {
                AddGroup(tab, confGroup);
            }

            // Insert index as last item if we could not determine the correct position
            int contextTabPos = rib.Tabs.Cast<RibbonTab>().Any(t => t.Tag != null && t.Tag.ToString() == "ContextualTab")
                                    ? rib.Tabs.IndexOf(rib.Tabs.Cast<RibbonTab>().FirstOrDefault(t => t.Tag != null && t.Tag.ToString() == "ContextualTab"))
                                    : rib.Tabs.Count;
            // With tabs [A, B tagged "ContextualTab", C], the new tab goes in at index 1, giving
            // [A, new, B, C]. With no contextual tab, it is appended at Count.
            rib.Tabs.Insert(contextTabPos, tab);
            // After every insertion, the first visible tab becomes selected, so the finished
            // ribbon starts on its first visible tab.
            if (rib.Tabs.Cast<RibbonTab>().Any(t => t.Visibility == Visibility.Visible)) rib.SelectedTab = rib.Tabs.Cast<RibbonTab>().FirstOrDefault(t => t.Visibility == Visibility.Visible);
        }

        public static void AddGroup(RibbonTab tab, ArrangementItem confGroup)
        {
            RibbonGroup group = new RibbonGroup();

            group.KeyTip = confGroup.KeyTip;
            group.Header = confGroup.Caption;

            // Every child whose Type is none of these four names goes through AddButton. Button
            // groups are handled in a second pass, after those items.
            var items = confGroup.Items.Where(it => it.Type != typeof(RibbonButton).Name
                && it.Type != typeof(RibbonButtonGroup).Name
                && it.Type != typeof(RibbonRadioButton).Name
                && it.Type != typeof(RibbonSplitButton).Name);

            foreach (ArrangementItem item in items)
            {
                AddButton(group, item);
            }


            var groups = confGroup.Items.Where(it => it.Type == typeof(RibbonButtonGroup).Name);

            foreach (ArrangementItem item in groups)
            {
                AddButtonGroup(group, item);
            }

            tab.Groups.Add(group);
            
            
        }

        /// <summary>
        /// AddButtonGroup builds an ArgumentController and adds the catalog class for the group's
        /// item type. That only happens when Factory reports exactly one type name; with zero or
        /// several names, nothing is added.
        /// </summary>
        private static void AddButtonGroup(object group, object buttonGroupConfiguration)
        {
            ArrangementItem arr = buttonGroupConfiguration as ArrangementItem;

            var argument = new ArgumentController(ushort.MaxValue);
            var dbEntityType = Factory.GetInstance().GetItemTypeNames(arr);

            if (dbEntityType.Count() == 1)
            {

                argument.Add(Context.Environment.Catalog.GetClassByType(dbEntityType.First()));
            }
        }



        public static void AddButton(RibbonGroup group, ArrangementItem confButton)
        {
            RibbonButton obj = CreateButton(confButton);
            group.Items.Add(obj);
        }

        /// <summary>
        /// CreateButton builds a RibbonButton from the configuration, with a rich tooltip, optional
        /// images, and a click handler.
        /// </summary>
        private static RibbonButton CreateButton(object buttonConfiguration)
        {
            var arr = (ArrangementItem)buttonConfiguration;
            var keyTip = arr.KeyTip;
            var description = arr.Description;
            var dataContext = arr.DataContext;
            string caption = (string)arr.Caption;
            var title = caption;
            TextWrapping textWrapping = TextWrapping.NoWrap;



            ToolTip toolTip = new ToolTip();

            TextBlock text = new TextBlock();

            // The tooltip text is bold caption, a line break, the description, another line break,
            // then the data context in italics when one is set. For example, caption "Save" with
            // description "Store changes" reads "Save", "Store changes", with nothing after.
            text.Inlines.Add(new Bold(new Run(caption)));

            text.Inlines.Add("\n" + description + "\n");
            if (arr.DataContext != null)
                text.Inlines.Add(new Italic(new Run(dataContext)));

            text.TextWrapping = textWrapping;
            text.MinWidth = 0;
            text.Padding = new Thickness(2, 1, 2, 1);
            // The TextBlock becomes the tooltip content only when the description or data context
            // has visible text. Otherwise the button gets an empty ToolTip.
            if (!string.IsNullOrWhiteSpace(description) || !string.IsNullOrWhiteSpace(dataContext))
                toolTip.Content = text;

            string imageUri = arr.NormalIcon == null ? "" : arr.NormalIcon;

            ImageSource glyph = null;
            ImageSource largeGlyph = null;
            // A failed image load is swallowed and leaves that image null, so a bad icon path
            // gives an imageless button instead of an exception. The small and large images are
            // separate BitmapImage instances from the same URI.
            if (!string.IsNullOrEmpty(imageUri))
            {
                try
                {
                    glyph = new BitmapImage(new Uri(imageUri, UriKind.RelativeOrAbsolute));
                }
                catch
                {
                }
                try
                {
                    largeGlyph = new BitmapImage(new Uri(imageUri, UriKind.RelativeOrAbsolute));
                }
                catch
                {
                }
            }

            RibbonButton obj = new RibbonButton();

            obj.KeyTip = keyTip;
            obj.ToolTip = toolTip;
            obj.Label = title;
            obj.Content = caption;
            obj.Background = Brushes.Transparent;
            obj.BorderBrush = Brushes.Transparent;
            obj.SmallImageSource = glyph;
            obj.LargeImageSource = largeGlyph;
            
            // Tag keeps the configuration item so item_Click can recover it from the sender.
            obj.Tag = arr;
            
            obj.Name = arr.Id;
            obj.Command = arr.Command;
            string open = string.Format("{0}{1}", arr.Command, "Active");
            // When Factory resolves this type name, every button creation assigns a fresh
            // controller instance to the configuration item, replacing any earlier one.
            Type t = Factory.GetInstance().GetType("Controls.MenuItemController");

            if (t != null)
            {
                IActionController aController = (IActionController)Activator.CreateInstance(t);
                arr.ActController = aController;
            }

            
            if (open != null)
                obj.Click +=item_Click;

            return obj;
        }

        private static void item_Click(object sender, object e)
        {

            RibbonButton obj = sender as RibbonButton;
            var arr = obj == null ? null : obj.Tag as ArrangementItem;
            if (arr == null) return;
            // A null Command formats as empty, so d becomes "Active". A Command of "Print" gives
            // "PrintActive". The item counts as open only if the scope window holds a resource or
            // element by that name that is the boolean true.
            string d = string.Format("{0}{1}", arr.Command, "Active");
            Window window = Context.Instance.ScopeObject as Window;
            bool isOpen = window != null && (window.FindName(d) as bool? ?? false);
            // A button with its own command runs that command; the others open the item's page.
            if (!isOpen && arr.Command == null)
                MenuController.Open(arr);
        }





    }
}
