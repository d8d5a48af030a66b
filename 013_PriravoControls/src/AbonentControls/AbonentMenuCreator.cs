/*
 * Builds WPF menu entries for the recipient abonents of a data type and sends data when one is
 * clicked. Each Create method fetches recipients through AbonentHelper, stores them in a shared
 * field and lays them out with optional submenus, separators and a send-to-all entry. Every entry
 * of a menu shares one RelayCommand bound to MenuClick. MenuClick takes what to send from the
 * topmost MenuItem, then either runs that item's command or queues and sends through DefaultSend.
 * A menu must be built before its clicks are handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Priravo.Client.Helpers;
using Data.Linking.Model.Old;
using Data.Galretia.Model.Old;
using Torsalin.Common.Extensions;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;

using Priravo.Client.Linking;
using System.Windows;
using Torsalin.Common.Querying;
using System.Linq.Expressions;
using Torsalin.UI.WPF.Helpers;


namespace Priravo.Controls.AbonentControls
{
    public class AbonentMenuCreator
    {
        /// <summary>
        /// Recipients of the most recently built menu. MenuClick reads it for every send-to-all
        /// click, so each Create call replaces the list used by all menus this instance has
        /// produced.
        /// </summary>
        private IList<C_Abonent> absInSameRegion;
        /// <summary>
        /// Clicks are told apart by header text. Any item whose text equals this value is handled
        /// as send to all, not as a send to its Tag.
        /// </summary>
        private const string SendAll = "Всем";
        /// <summary>
        /// MenuClick also compares this by text. A send-to-all item whose parent has this header
        /// sends only to moving abonents.
        /// </summary>
        private const string MobileHeader = "Подвижные объекты";
        private const string AoHeader = "Авиаотделения";
        private const string LesnHeader = "Лесничества";

        /// <summary>
        /// Moving abonents go into a submenu when GroupMobileAbonents is on. All others become
        /// top-level items in the order AbonentHelper returns them. With no abonents the result is
        /// an empty collection.
        /// </summary>
        public ObservableCollection<Control> CreateAbonentMenu(Type sendDataType)
        {
            ObservableCollection<Control> menus = new ObservableCollection<Control>();

            absInSameRegion = AbonentHelper.GetAbonents(sendDataType);
            if (absInSameRegion.Any())
            {
                RelayCommand<MenuItem> command = new RelayCommand<MenuItem>(MenuClick);
                LinkAdjustmentModel binding = new LinkAdjustmentModel();
                // The settings are refilled on every call, so changed grouping switches apply to
                // the next menu built.
                RC.Get<IAdjustmentSaver>().Fill(binding, null);

                MenuItem menuMobile = CreateNewMenuItem(MobileHeader, command);

                foreach (C_Abonent abon in absInSameRegion)
                {
                    if (abon.C_AbonentGroup != null)
                    {
                        // bMoving is nullable, and null counts as not moving. With grouping off,
                        // moving abonents are listed like any other.
                        if (abon.C_AbonentGroup.bMoving.GetValueOrDefault() && binding.GroupMobileAbonents)
                        {
                            menuMobile.Items.Add(CreateNewMenuItem(abon, command));
                            continue;
                        }
                    }

                    // The fallback name is written back onto the abonent object. It is only filled
                    // for abonents outside the mobile submenu and stays null when the vip is
                    // unknown.
                    if (string.IsNullOrEmpty(abon.cName))
                    {
                        abon.cName = GetAbonentNameByVip(abon.cVip);
                    }
                    menus.Add(CreateNewMenuItem(abon, command));
                }

                if (menuMobile.Items.Count > 0)
                {
                    // With a single moving abonent the submenu gets no send-to-all entry.
                    if (menuMobile.Items.Count > 1)
                    {
                        menuMobile.Items.Insert(0, new Separator());
                        menuMobile.Items.Insert(0, CreateNewMenuItem(SendAll, command));
                    }
                    menus.Insert(0, menuMobile);
                }

                // The mobile submenu counts as one entry. Example: one moving and one other
                // abonent give [Mobile, other], which becomes [Всем, separator, Mobile, other].
                if (menus.Count > 1)
                {
                    menus.Insert(0, new Separator());
                    menus.Insert(0, CreateNewMenuItem(SendAll, command));
                }
            }
            return menus;
        }

        /// <summary>
        /// Like CreateAbonentMenu, but the remaining abonents are split by group name into
        /// aviation, forestry, 'УЛХ' and rest buckets. GroupAoAbonents and GroupLesnAbonents decide
        /// whether the first two are folded into submenus.
        /// </summary>
        public ObservableCollection<Control> CreateAbonentMenuOrderedByGroups(Type sendDataType)
        {
            ObservableCollection<Control> menus = new ObservableCollection<Control>();

            absInSameRegion = (
                from a in AbonentHelper.GetAbonents(sendDataType)
                orderby Nullify.Get(a.C_AbonentGroup, p => p.cName), a.cName
                select a
                ).ToList();

            if (absInSameRegion.Any())
            {
                RelayCommand<MenuItem> command = new RelayCommand<MenuItem>(MenuClick);
                LinkAdjustmentModel binding = new LinkAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(binding, null);

                MenuItem menuMobile = CreateNewMenuItem(MobileHeader, command);
                List<MenuItem> aoMenuItems = new List<MenuItem>();
                List<MenuItem> lesnMenuItems = new List<MenuItem>();
                List<MenuItem> ulhMenuItems = new List<MenuItem>();
                List<MenuItem> restMenuItems = new List<MenuItem>();

                foreach (C_Abonent abon in absInSameRegion)
                {
                    if (abon.C_AbonentGroup != null)
                    {
                        if (abon.C_AbonentGroup.bMoving.GetValueOrDefault() && binding.GroupMobileAbonents)
                        {
                            menuMobile.Items.Add(CreateNewMenuItem(abon, command));
                            continue;
                        }
                    }

                    if (string.IsNullOrEmpty(abon.cName))
                    {
                        abon.cName = GetAbonentNameByVip(abon.cVip);
                    }

                    string groupName = abon.C_AbonentGroup == null ? "" : abon.C_AbonentGroup.cName;
                    if (!string.IsNullOrEmpty(groupName))
                    {
                        // The tests run in this order, so a group name that matches several lands
                        // in the first bucket. 'Авиа' is matched case-sensitively, while the
                        // exclusion checks a lowercased copy.
                        if (groupName.Contains("Авиа") && !groupName.ToLower().Contains("авиабаза"))
                        {
                            aoMenuItems.Add(CreateNewMenuItem(abon, command));
                        }
                        else if (groupName.Contains("Лесничество"))
                        {
                            lesnMenuItems.Add(CreateNewMenuItem(abon, command));
                        }
                        else if (groupName.Contains("УЛХ"))
                        {
                            ulhMenuItems.Add(CreateNewMenuItem(abon, command));
                        }
                        else
                        {
                            restMenuItems.Add(CreateNewMenuItem(abon, command));
                        }
                    }
                    else
                    {
                        restMenuItems.Add(CreateNewMenuItem(abon, command));
                    }
                }

                foreach (var rest in restMenuItems)
                {
                    menus.Add(rest);
                }

                // A single УЛХ item follows the rest directly. Two or more get a separator in
                // front of them.
                if (ulhMenuItems.Count > 1)
                {
                    menus.Add(new Separator());
                }
                foreach (var ulh in ulhMenuItems)
                {
                    menus.Add(ulh);
                }

                bool separatorNeeded = false;
                // && binds tighter than ||. The separator placed at index 0 here stays below every
                // block that is later inserted above it, so it divides the submenus from the flat
                // items.
                if (binding.GroupAoAbonents && aoMenuItems.Count > 0 || binding.GroupLesnAbonents && lesnMenuItems.Count > 0)
                {
                    menus.Insert(0, new Separator());
                    separatorNeeded = true;
                }

                if (menuMobile.Items.Count > 0)
                {
                    if (!separatorNeeded)
                    {
                        menus.Insert(0, new Separator());
                    }
                    if (menuMobile.Items.Count > 1)
                    {
                        menuMobile.Items.Insert(0, new Separator());
                    }
                    // Unlike CreateAbonentMenu, this submenu always gets its own send-to-all
                    // entry. A separator under it appears only with two or more moving abonents.
                    menuMobile.Items.Insert(0, CreateNewMenuItem(SendAll, command));
                    menus.Insert(0, menuMobile);
                }

                // Each submenu is inserted at index 0, so the top-down order ends up forestries,
                // aviation, mobile, separator, flat items. Example: two aviation, one forestry and
                // three rest abonents, both grouped, give [Лесничества, Авиаотделения, separator,
                // r1, r2, r3].
                if (aoMenuItems.Count > 0)
                {
                    if (binding.GroupAoAbonents)
                    {
                        MenuItem aviaAbonMenu = CreateNewMenuItem(AoHeader, command);
                        aoMenuItems.ForEach(o => aviaAbonMenu.Items.Add(o));
                        menus.Insert(0, aviaAbonMenu);
                    }
                    else
                    {
                        // Ungrouped aviation or forestry items are appended after the УЛХ block,
                        // each run preceded by a separator.
                        menus.Add(new Separator());
                        foreach (var a in aoMenuItems)
                        {
                            menus.Add(a);
                        }
                    }
                }

                if (lesnMenuItems.Count > 0)
                {
                    if (binding.GroupLesnAbonents)
                    {
                        MenuItem lesnMenu = CreateNewMenuItem(LesnHeader, command);
                        lesnMenuItems.ForEach(o => lesnMenu.Items.Add(o));
                        menus.Insert(0, lesnMenu);
                    }
                    else
                    {
                        menus.Add(new Separator());
                        foreach (var lesn in lesnMenuItems)
                        {
                            menus.Add(lesn);
                        }
                    }
                }

                var assoc = RC.Get<IPriravoAssociation>();
                // The top send-to-all entry here requires IsCenter. The other two Create methods
                // add it without this check.
                if (menus.Count > 1 && assoc.IsCenter)
                {
                    if (!(menus[0] is Separator))
                    {
                        menus.Insert(0, new Separator());
                    }
                    menus.Insert(0, CreateNewMenuItem(SendAll, command));
                }

                // Drops a leading separator that nothing ended up above. Example: no rest items,
                // two УЛХ items, nothing grouped, not a center: [separator, u1, u2] becomes [u1,
                // u2]. For a center, the branch above reuses that separator and gives [Всем,
                // separator, u1, u2].
                if (menus.Count > 1 && (menus[0] as Separator) != null)
                {
                    menus.RemoveAt(0);
                }
            }
            return menus;
        }

        /// <summary>
        /// Keeps only abonents whose name contains one of the listed substrings (case-sensitive)
        /// and splits them into УЛХ-group items and the rest. No mobile submenu is built here.
        /// absInSameRegion becomes this filtered list, so it is the set that send-to-all targets.
        /// </summary>
        public ObservableCollection<Control> CreateAbonentMenuAviabaseDepartament(Type sendDataType)
        {
            ObservableCollection<Control> menus = new ObservableCollection<Control>();

            absInSameRegion = (
                from g in AbonentHelper.GetAbonents(sendDataType)
                where g.cName != null && (g.cName.Contains("Авиабаза") || g.cName.Contains("а\\б") || g.cName.Contains("РПДУ") || 
                g.cName.Contains("УЛХ") || g.cName.Contains("Департамент") || g.cName.Contains("Управление"))
                orderby Nullify.Get(g.C_AbonentGroup, p => p.cName), // сортировка по группам абонентов
                g.cName // сортировка по алфавиту
                select g
                ).ToList();

            if (absInSameRegion.Any())
            {
                RelayCommand<MenuItem> command = new RelayCommand<MenuItem>(MenuClick);
                LinkAdjustmentModel binding = new LinkAdjustmentModel();
                RC.Get<IAdjustmentSaver>().Fill(binding, null);

                List<MenuItem> ulhMenuItems = new List<MenuItem>();
                List<MenuItem> restMenuItems = new List<MenuItem>();
           
                foreach (C_Abonent abon in absInSameRegion)
                {
                    if (string.IsNullOrEmpty(abon.cName))
                    {
                        abon.cName = GetAbonentNameByVip(abon.cVip);
                    }

                    string groupName = abon.C_AbonentGroup == null ? "" : abon.C_AbonentGroup.cName;
                    if (!string.IsNullOrEmpty(groupName))
                    {
                        if (groupName.Contains("УЛХ"))
                        {
                            ulhMenuItems.Add(CreateNewMenuItem(abon, command));
                        }
                        else
                        {
                            restMenuItems.Add(CreateNewMenuItem(abon, command));
                        }
                    }
                    else
                    {
                        restMenuItems.Add(CreateNewMenuItem(abon, command));
                    }
                }

                foreach (var rest in restMenuItems)
                {
                    menus.Add(rest);
                }

                if (ulhMenuItems.Count > 1)
                {
                    menus.Add(new Separator());
                }
                foreach (var ulh in ulhMenuItems)
                {
                    menus.Add(ulh);
                }

                // Send-to-all is added whenever more than one entry results.
                if (menus.Count > 1)
                {
                    menus.Insert(0, new Separator());
                    menus.Insert(0, CreateNewMenuItem(SendAll, command));
                }
            }
            return menus;
        }

        /// <summary>
        /// Two fixed vips, matched case-insensitively, map to generic names. Any other vip is
        /// looked up with its original casing, and the result is the Abonent's cNick, or its cName
        /// when cNick is empty. Returns null for an empty vip or when no Abonent matches.
        /// </summary>
        public static string GetAbonentNameByVip(string vip)
        {
            if (!string.IsNullOrEmpty(vip))
            {
                switch (vip.ToLower())
                {
                    case "fire.lvo": return "Лесничество";
                    case "fire.alo": return "Авиаотделение";
                }

                IClientContext cont = RC.GetContext<LinkingEntities>();
                Abonent ab = cont.GetList<Abonent>().Where(w => w.cVip == vip).FirstOrDefault();
                if (ab != null)
                {
                    return string.IsNullOrEmpty(ab.cNick) ? ab.cName : ab.cNick;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Queues every object for every recipient and sends all resulting queue ids in one
        /// SendByQueueId call. objectsToSend must not be null. recipientAbonents is cast, so it
        /// must really be an IList&lt;C_Abonent&gt;.
        /// </summary>
        public void DefaultSend(System.Collections.IList objectsToSend, System.Collections.IList recipientAbonents)
        {
            ILinkingClient client = RC.GetUnsafe<ILinkingClient>();

            IList<C_Abonent> recipients = (IList<C_Abonent>)recipientAbonents;

            IQueueMaker maker = RC.GetUnsafe<IQueueMaker>();

            // Union drops duplicate ids within and across calls and stays deferred until ToArray.
            // Example: 2 objects and 3 recipients make 6 MakeQueueRecords calls, merged into one
            // array.
            var queueIds = new List<string>() as IEnumerable<string>;
            foreach (var obj in objectsToSend)
            {
                foreach (C_Abonent recipient in recipients)
                {
                    // Wrapped objects are queued as the object GetRealObject returns.
                    var wrapped = obj as IWrappedObject;
                    if (wrapped == null)
                    {
                        queueIds = queueIds.Union(maker.MakeQueueRecords(obj, recipient.cVip));
                    }
                    else
                    {
                        queueIds = queueIds.Union(maker.MakeQueueRecords(wrapped.GetRealObject(), recipient.cVip));
                    }
                }
            }

            client.SendByQueueId(queueIds.ToArray());
        }

        /// <summary>
        /// The objects and command come from the topmost MenuItem ancestor. The recipients come
        /// from the clicked item's Tag, or from the whole list for send-to-all. Exceptions are
        /// shown through ExceptionHelper rather than propagated.
        /// </summary>
        private void MenuClick(MenuItem item)
        {
            try
            {
                if (item == null) { return; }

                ICommand command;

                IList objectsToSend = null;

                MenuItem rootItem = FindTopMenuItem(item);

                MenuItem parent = TreeHelper.TryFindParent<MenuItem>(item);

                if (rootItem != null)
                {
                    command = rootItem.Command;
                    // A non-list CommandParameter is wrapped in a one-element array, so a single
                    // object is sent like a batch.
                    if (rootItem.CommandParameter != null)
                    {
                        objectsToSend = rootItem.CommandParameter as IList;
                        if (objectsToSend == null)
                        {
                            objectsToSend = new object[] { rootItem.CommandParameter };
                        }
                    }
                }
                else { return; }

                if (command == null && objectsToSend == null) { return; }

                // абоненты
                IList abonents;
                if (GetMenuItemText(item) == SendAll)
                {
                    if (GetMenuItemText(parent) == MobileHeader)
                    {
                        // Filters by bMoving alone, whatever GroupMobileAbonents says.
                        abonents = (from x in absInSameRegion
                                            where x.C_AbonentGroup != null && x.C_AbonentGroup.bMoving == true
                                            select x).ToList();
                    }
                    else
                    {
                        abonents = absInSameRegion as IList;
                    }
                }
                else
                {
                    abonents = new List<C_Abonent>() { item.Tag as C_Abonent };
                }

                // The objects inside the Tuple may be null here if the root had no
                // CommandParameter.
                if (command != null) // Команда не нуль - получим объекты в виде Tuple - пакет объектов и список адресатов
                {
                    command.Execute(new Tuple<IList, IList>(objectsToSend, abonents)); // выполняем команду со списком объектов и списком адресатов
                }
                else // выполняем действие по умолчанию
                {
                    // This path is reached only with a null command, so the check above guarantees
                    // objectsToSend is set.
                    DefaultSend(objectsToSend, abonents as IList);
                }
            }
            catch (Exception exp)
            {
                ExceptionHelper.HandleDefaultUI(exp, "передача данных");
            }

        }

        /// <summary>
        /// Recurses up through parent MenuItems and returns the item itself when it has none.
        /// </summary>
        private MenuItem FindTopMenuItem(MenuItem item)
        {
            MenuItem parent = TreeHelper.TryFindParent<MenuItem>(item);
            if (parent != null)
            {
                return FindTopMenuItem(parent);
            }
            return item;
        }

        /// <summary>
        /// Shows cNick unless it is blank, else cName. Tag keeps the abonent for MenuClick.
        /// </summary>
        private MenuItem CreateNewMenuItem(C_Abonent abonent, ICommand command)
        {
            MenuItem item = new MenuItem()
            {
                Header = new TextBlock() { Text = string.IsNullOrWhiteSpace(abonent.cNick) ? abonent.cName : abonent.cNick, HorizontalAlignment = System.Windows.HorizontalAlignment.Left },
                Command = command,
                Tag = abonent
            };
            // Set after construction because the initializer cannot refer to the item.
            // RelayCommand<MenuItem> then passes the clicked item to MenuClick.
            item.CommandParameter = item;
            return item;
        }

        private MenuItem CreateNewMenuItem(string title, ICommand command)
        {
            var item = new MenuItem()
            {
                Header = new TextBlock() { Text = title, HorizontalAlignment = System.Windows.HorizontalAlignment.Left },
                Command = command,
            };
            item.CommandParameter = item;
            return item;
        }

        /// <summary>
        /// The send-to-all and mobile checks rely on headers being TextBlocks. Any other header
        /// yields null.
        /// </summary>
        private string GetMenuItemText(MenuItem item)
        {
            TextBlock tb = item.Header as TextBlock;
            if (tb == null)
            {
                return null;
            }
            return tb.Text;
        }
    }
}
