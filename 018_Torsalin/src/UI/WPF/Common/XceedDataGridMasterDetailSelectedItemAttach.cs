using System;
using System.Windows;
using Xceed.Wpf.DataGrid;
using System.Collections.Generic;
using System.Collections;

namespace Torsalin.UI.WPF.Common
{
    /// <summary>
    /// Реализация proxy-объекта для привязки к свойству SelectedItem 
    /// объекта LinkedGridView
    /// </summary>
    public class XceedDataGridMasterDetailSelectedItemAttach
    {
        #region DependencyProperties
        /// <summary>
        /// Свойство для привязки выбранного значения DataGrididControl
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.RegisterAttached("SelectedItem", typeof(object), typeof(XceedDataGridMasterDetailSelectedItemAttach),
                new PropertyMetadata(null, SelectedItemChanged));


        /// <summary>
        ///  Свойство для передачи типа объекта источника
        /// </summary>
        public static readonly DependencyProperty ItemTypeProperty =
            DependencyProperty.RegisterAttached("ItemType", typeof(Type), typeof(XceedDataGridMasterDetailSelectedItemAttach),
                new PropertyMetadata(null, ItemTypeChanged));


        /// <summary>
        /// Свойство для хранения proxy-объекта источника
        /// </summary>
        private static readonly DependencyProperty XceedDataGridMasterDetailSelectedItemAttachProperty =
            DependencyProperty.RegisterAttached("LinkedGridViewSelectedItemAttach", typeof(XceedDataGridMasterDetailSelectedItemAttach), typeof(XceedDataGridMasterDetailSelectedItemAttach),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Свойство определяет тип объекта вышестоящего контекста (Master)
        /// </summary>
        public static readonly DependencyProperty ParentItemTypeProperty =
            DependencyProperty.RegisterAttached("ParentItemType", typeof(Type), typeof(XceedDataGridMasterDetailSelectedItemAttach),
                new PropertyMetadata(null, ParentItemTypeChanged));

        /// <summary>
        /// Свойство определяет объект вышестоящего объекта (Master)
        /// </summary>
        public static readonly DependencyProperty ParentSelectedItemProperty =
            DependencyProperty.RegisterAttached("ParentSelectedItem", typeof(object), typeof(XceedDataGridMasterDetailSelectedItemAttach),
                new PropertyMetadata(null));


        #endregion

        #region SelectedItem Property
        /// <summary>
        /// Метод получения выбранного элемента из объекта
        /// </summary>
        /// <param name="obj">Объект из которого получаем выбранный элемент</param>
        /// <returns>Выбранный элемент</returns>
        public static object GetSelectedItem(DataGridControl obj)
        {
            return obj.GetValue(SelectedItemProperty);
        }

        /// <summary>
        /// Метод установки выбранного элемента объекта
        /// </summary>
        /// <param name="obj">Объект в котором устанавливаем выбранный элемент</param>
        /// <param name="value">Значение выбранного элемента</param>
        public static void SetSelectedItem(DataGridControl obj, object value)
        {
            obj.SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Обработчик события изменения выбранного элемента
        /// </summary>
        /// <param name="sender">Объект у которого изменилось свойство</param>
        /// <param name="e">Параметры события</param>
        private static void SelectedItemChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The proxy is created on first use, so the attached properties can be set in any
            // order in XAML.
            XceedDataGridMasterDetailSelectedItemAttach proxy = GetXceedDataGridMasterDetailSelectedItemAttach((DataGridControl)sender);

            proxy.SetSelectedItemIn(e.NewValue);
        }
        #endregion

        #region ItemType Property
        /// <summary>
        /// Метод получения типа обрабатываемых объектов
        /// </summary>
        /// <param name="obj">Объект владелец свойства</param>
        /// <returns>Тип объетов обрабатываемых свойством</returns>
        public static Type GetItemType(DataGridControl obj)
        {
            return (Type)obj.GetValue(ItemTypeProperty);
        }

        /// <summary>
        /// Метод установки типа обрабатываемых объектов
        /// </summary>
        /// <param name="obj">Объект владелец свойства</param>
        /// <param name="value">Тип объетов обрабатываемых свойством</param>
        public static void SetItemType(DataGridControl obj, Type value)
        {
            obj.SetValue(ItemTypeProperty, value);
        }

        /// <summary>
        /// Обработчик события при изменении свойства ItemType
        /// </summary>
        /// <param name="sender">Объект у которого изменилось свойство</param>
        /// <param name="e">Параметры события</param>
        private static void ItemTypeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Setting ItemType is what subscribes to CurrentChanged; until it is set, the grid
            // selection is never pushed to the bound SelectedItem.
            XceedDataGridMasterDetailSelectedItemAttach proxy = GetXceedDataGridMasterDetailSelectedItemAttach((DataGridControl)sender);

            // An old value being present means a previous type was applied, so the earlier
            // CurrentChanged subscription is removed before resubscribing, which keeps one handler
            // per grid.
            if (e.OldValue != null && sender != e.OldValue)
                proxy.Detach();

            if (e.NewValue != null && sender != e.NewValue)
                proxy.Attach((DataGridControl)sender, (System.Type)e.NewValue);
        }
        #endregion


        #region ParentItemType Property
        /// <summary>
        /// Метод получения типа обрабатываемых объектов
        /// </summary>
        /// <param name="obj">Объект владелец свойства</param>
        /// <returns>Вышестоящий тип объетов обрабатываемых свойством</returns>
        public static Type GetParentItemType(DataGridControl obj)
        {
            return (Type)obj.GetValue(ParentItemTypeProperty);
        }

        /// <summary>
        /// Метод установки типа обрабатываемых объектов
        /// </summary>
        /// <param name="obj">Объект владелец свойства</param>
        /// <param name="value">Вышестоящий тип объетов обрабатываемых свойством</param>
        public static void SetParentItemType(DataGridControl obj, object value)
        {
            obj.SetValue(ParentItemTypeProperty, value);
        }

        /// <summary>
        /// Метод получения типа обрабатываемых объектов
        /// </summary>
        /// <param name="obj">Объект владелец свойства</param>
        /// <returns>Вышестоящий объет обрабатываемый свойством</returns>
        public static object GetParentSelectedItem(DataGridControl obj)
        {
            return obj.GetValue(ParentSelectedItemProperty);
        }

        /// <summary>
        /// Метод установки объекта верхнего уровня обрабатываемых объектов
        /// </summary>
        /// <param name="obj">Объект владелец свойства</param>
        /// <param name="value">Вышестоящий объет обрабатываемый свойством</param>
        public static void SetParentSelectedItem(DataGridControl obj, object value)
        {
            obj.SetValue(ParentSelectedItemProperty, value);
        }

        /// <summary>
        /// Обработчик события при изменении свойства ParentItemType
        /// </summary>
        /// <param name="sender">Объект у которого изменилось свойство</param>
        /// <param name="e">Параметры события</param>
        private static void ParentItemTypeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            XceedDataGridMasterDetailSelectedItemAttach proxy = GetXceedDataGridMasterDetailSelectedItemAttach((DataGridControl)sender);

            // A changed parent type also drops the CurrentChanged subscription, and only ItemType
            // subscribes again, so ItemType has to be reapplied after this for syncing to
            // continue.
            if (e.OldValue != null && sender != e.OldValue)
                proxy.Detach();

            if (e.NewValue != null && sender != e.NewValue)
                proxy.SetParentType((System.Type)e.NewValue);
        }
        #endregion

        #region XceedDataGridMasterDetailSelectedItemAttach Property
        /// <summary>
        /// Метод получения proxy-объекта из объекта источника
        /// </summary>
        /// <param name="obj">Объект у которого необходимо получить свойство</param>
        /// <returns>Полученный proxy-объект</returns>
        private static XceedDataGridMasterDetailSelectedItemAttach GetXceedDataGridMasterDetailSelectedItemAttach(object obj)
        {
            // Each DataGridControl holds its own proxy in a private attached property, so state
            // such as the current item and the ignore flag is kept per grid.
            var objTyped = (DataGridControl)obj;
            XceedDataGridMasterDetailSelectedItemAttach proxy = (XceedDataGridMasterDetailSelectedItemAttach)objTyped.GetValue(XceedDataGridMasterDetailSelectedItemAttachProperty);
            if (proxy == null)
            {
                proxy = new XceedDataGridMasterDetailSelectedItemAttach();
                SetXceedDataGridMasterDetailSelectedItemAttach(obj, proxy);
            }

            return proxy;
        }

        /// <summary>
        /// Метод установки proxy-объекта в proxy-объект источник
        /// </summary>
        /// <param name="obj">Объект в котором устанавливается свойство</param>
        /// <param name="value">Значение свойства</param>
        private static void SetXceedDataGridMasterDetailSelectedItemAttach(object obj, object value)
        {
            var objTyped = (DataGridControl)obj;
            objTyped.SetValue(XceedDataGridMasterDetailSelectedItemAttachProperty, value);
        }
        #endregion

        #region Private Fields
        private DataGridControl _gridControl;
        private object _selectedItem;
        private Type _itemType;
        private Type parentType;
        private bool _ignoreSelChange;
        #endregion

        #region Private Methods
        /// <summary> 
        /// Метод получения контекста View из объетка источника
        /// </summary>
        /// <param name="obj">Объект источник свойства</param>
        /// <param name="itemType">Тип объекта строки</param>
        private void Attach(DataGridControl obj, Type itemType)
        {
            _itemType = itemType;
            // With a non-null grid this condition always holds, so every call reassigns the grid
            // and adds another handler.
            if (obj != null || obj != _gridControl || itemType != null)
            {
                _gridControl = obj;
                _gridControl.CurrentChanged += _gridControl_CurrentChanged;
            }
        }

        private void SetParentType(Type parentTypeParam)
        {
            parentType = parentTypeParam;
        }

        private void _gridControl_CurrentChanged(object sender, DataGridCurrentChangedEventArgs e)
        {
            var linkedGridView = sender as DataGridControl;

            // Both CurrentItem and CurrentContext being null means the grid has no current row at
            // all; the bound value is cleared, but the last known item is kept in _selectedItem.
            if (linkedGridView.CurrentItem == null && linkedGridView.CurrentContext == null)
            {
                var item = _selectedItem;
                _selectedItem = null;
                // Writing into the dependency property raises SelectedItemChanged; with a null
                // value SetSelectedItemIn returns early, so the grid is not touched.
                linkedGridView.SetValue(SelectedItemProperty, _selectedItem);
                _selectedItem = item;
            }
            else if (linkedGridView.CurrentItem != null)
            {
                try
                {
                    // The flag is raised while writing, so SelectedItemChanged → SetSelectedItemIn
                    // does not set CurrentItem back and cause a loop. The previous value is
                    // restored rather than reset to false, so an outer call that has already
                    // raised the flag is not broken.
                    var temp = _ignoreSelChange;
                    _ignoreSelChange = true;
                    // Any exception from setting the value is swallowed, so the bound property may
                    // stay at its old value without any message.
                    _selectedItem = linkedGridView.CurrentItem;
                    linkedGridView.SetValue(SelectedItemProperty, _selectedItem);
                    _ignoreSelChange = temp;
                }
                catch { }
            }

        }

        private void Detach()
        {
            if (_gridControl != null)
            {
                _gridControl.CurrentChanged -= _gridControl_CurrentChanged;
            }
        }

        private void SetSelectedItemIn(object item)
        {
            // Null items are skipped, so clearing the bound value never clears the current row in
            // the grid.
            if (_gridControl == null || item == null || _ignoreSelChange)
                return;

            IEnumerable<DataGridContext> contexts = TryFindTypedContext();
            if (contexts == null)
                return;

            // An item that does not match ItemType is assigned to no context.
            if (!_itemType.IsInstanceOfType(item))
                return;

            // Detail contexts are searched after their master, so a detail row object is found too.
            var pending = new Queue<DataGridContext>(contexts);
            while (pending.Count > 0)
            {
                DataGridContext context = pending.Dequeue();
                foreach (DataGridContext child in context.GetChildContexts())
                    pending.Enqueue(child);

                // The item is assigned to the first context whose items contain it.
                if (!context.Items.Contains(item))
                    continue;

                // The flag blocks _gridControl_CurrentChanged from writing the item back while the
                // grid handles the assignment.
                _ignoreSelChange = true;
                context.CurrentItem = item;
                _ignoreSelChange = false;
                break;
            }
        }

        private IEnumerable<DataGridContext> TryFindTypedContext()
        {
            if (_gridControl == null)
                return null;

            // Throws if the proxy was used without ItemType, even though, with a grid already
            // present, ItemType was set at some point.
            if (_itemType == null)
                throw new InvalidOperationException("AttachedLinkedGridViewProxy.ItemType must be set.");

            return _gridControl.GetRootLevelContexts();
        }

        #endregion
    }
}
