/*
 * Fills a DropDownButton's menu from an attached collection of items. Each item becomes a
 * MenuItem, and clicking it raises a bubbling ItemActivate routed event that carries the item.
 * Changing ItemsSource or DisplayMember rebuilds the whole menu. Assigning a collection also
 * subscribes to its change notifications, so the menu is rebuilt after every change. A static
 * field remembers the first button that received an ItemsSource, and val_CollectionChanged
 * rebuilds only that button.
 */
using Torsalin.Common.Collections;
using Torsalin.UI.WPF.Grid;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Behaviors
{
    public class DropDownButtonFromDBBehavior
    {
        /// <summary>
        /// Static, so it is shared by all buttons. It is set once, by the first ItemsSource change,
        /// and is never replaced.
        /// </summary>
        private static DropDownButton _attachedButton;

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.RegisterAttached(
        "ItemsSource",
        typeof(NotifyPropertyChangedObservableCollection<object>),
        typeof(DropDownButtonFromDBBehavior),
        new UIPropertyMetadata(ItemsSourceChanged));

        public static readonly DependencyProperty DisplayMemberProperty = DependencyProperty.RegisterAttached(
        "DisplayMember", typeof(string), typeof(DropDownButtonFromDBBehavior), new UIPropertyMetadata("", DisplayMemberChanged));

        /// <summary>
        /// Bubbling lets an ancestor element listen for clicks through AddItemActivateHandler
        /// instead of handling each button.
        /// </summary>
        public static readonly RoutedEvent ItemActivateEvent = EventManager.RegisterRoutedEvent(
        "ItemActivate", RoutingStrategy.Bubble, typeof(DropDownItemClickedHandler),
            typeof(DropDownButtonFromDBBehavior));

        public static NotifyPropertyChangedObservableCollection<object> GetItemsSource(DropDownButton obj)
        {
            return (NotifyPropertyChangedObservableCollection<object>)obj.GetValue(ItemsSourceProperty);
        }

        public static void SetItemsSource(DropDownButton obj, NotifyPropertyChangedObservableCollection<object> val)
        {
            obj.SetValue(ItemsSourceProperty, val);
        }

        public static string GetDisplayMember(DropDownButton obj)
        {
            return (string)obj.GetValue(DisplayMemberProperty);
        }

        public static void SetDisplayMember(DropDownButton obj, string value)
        {
            obj.SetValue(DisplayMemberProperty, value);
        }

        public static void AddItemActivateHandler(DependencyObject o, DropDownItemClickedHandler handler)
        {
            if (o is FrameworkElement element)
            {
                element.AddHandler(ItemActivateEvent, handler);
            }
        }

        public static void RemoveItemActivateHandler(DependencyObject o, DropDownItemClickedHandler handler)
        {
            if (o is FrameworkElement element)
            {
                element.RemoveHandler(ItemActivateEvent, handler);
            }
        }

        private static void ItemsSourceChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DropDownButton)
            {
                if (_attachedButton == null)
                {
                    _attachedButton = (DropDownButton)d;
                }

            // The handler captures the button whose property changed, so changes in its
            // collection rebuild that button.
            var elem = (DropDownButton)d;
            if (e.NewValue is NotifyPropertyChangedObservableCollection<object> val)
            {
                // Reacts to any kind of collection change with a full rebuild of the menu.
                val.CollectionChanged += (s, args) =>
                                               {
                                                   rebuildButton(elem);
                                               };
            }

                // Rebuilds the button whose property changed.
                rebuildButton(d);
            }
        }

        /// <summary>
        /// Rebuilds the remembered first button only when the first removed item is a tuple whose
        /// action is Remove.
        /// </summary>
        private static void val_CollectionChanged(object sender, object e)
        {
            if (e is NotifyCollectionChangedEventArgs eventargs
                && eventargs.OldItems?.Count > 0
                && eventargs.OldItems[0] is Tuple<EntityActionType, object> pair
                && pair.Item1 == EntityActionType.Remove)
            {
                rebuildButton(_attachedButton);
            }
        }

        private static void DisplayMemberChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            rebuildButton(d);
        }

        private static void rebuildButton(object but)
        {
            var but1 = but as DropDownButton;
            ItemCollection items = but1.Items;
            // Clears the menu first, so the old MenuItems and their click handlers are dropped
            // before new ones are made.
            items.Clear();
            var values = ((DropDownButton)but).GetValue(ItemsSourceProperty);
            // A null ItemsSource leaves the menu empty.
            if (values == null)
            {
                return;
            }

            foreach (var elem1 in (System.Collections.IEnumerable)values)
            {
                if (elem1 is Tuple<Torsalin.Model.Enum.EntityActionType, object> elem)
                {
                    var actionType = elem.Item1;
                    // A Clear marker drops everything added so far and is not shown itself. For
                    // example, the items A, Clear, B leave only B in the menu.
                    if (actionType == Torsalin.Model.Enum.EntityActionType.Clear)
                    {
                        items.Clear();
                        continue;
                    }
                }

                // The same wrapper serves as the header and the data context. Tag keeps the raw
                // item, which the click handler passes on.
                var trimItem = new TrimAdjustmentRepository.TrimItem(GetDisplayMember(but1), elem1);
                but1.Items.Add(new MenuItem
                {
                    Header = trimItem,
                    DataContext = trimItem,
                    Tag = elem1,
                });
            }

            // A local function that captures but1, so the event is raised on the button that was
            // rebuilt.
            void OnMenuItemClick(object s, RoutedEventArgs e)
            {
                var handle = ItemActivateEvent;
                if (handle == null)
                {
                    return;
                }

                // OriginalSource is the clicked MenuItem, and its Tag holds the raw collection
                // item.
                var eventHandler = new DropDownItemClickedEventArgs(((MenuItem)e.OriginalSource).Tag);
                eventHandler.RoutedEvent = handle;
                but1.RaiseEvent(eventHandler);
            }

            // Handlers are hooked in a second pass, after all items are in place. Each rebuild
            // creates new MenuItems, so no item ever receives the handler twice.
            foreach (var elem in items)
            {
                if (elem is MenuItem item)
                {
                    item.Click += OnMenuItemClick;
                }
            }
        }
    }
}
