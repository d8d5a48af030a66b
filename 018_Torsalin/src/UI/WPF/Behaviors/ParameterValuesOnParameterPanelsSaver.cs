/*
 * Attached behavior that stores per-user layout settings for the toolbars of a ToolBarTray.
 * Setting UniqueName on a tray creates one saver for it, keeps it in a private attached property
 * and subscribes it to the tray's Loaded and Unloaded events. On Unloaded the saver writes a
 * serialized position record for each toolbar into the user settings store. On Loaded it reads
 * those records back and reinserts items at the stored index. Every record is keyed by user id,
 * current subsystem name, this class name and the string UniqueName_Band_BandIndex.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Controls;
using System.Collections.Generic;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Сохраняет значения параметров на панеле параметров
    /// </summary>
    public sealed class ParameterValuesOnParameterPanelsSaver
    {
        /// <summary>
        /// Position record serialized into the user settings; Unload fills only IndexOfElement, so
        /// Band and BandIndex keep their default zero.
        /// </summary>
        [DataContract]
        private class PositionElevents
        {
            [DataMember]
            public int IndexOfElement { get; set; }
            [DataMember]
            public int Band { get; set; }
            [DataMember]
            public int BandIndex { get; set; }
        }

        /// <summary>
        /// Панель параметров
        /// </summary>
        private ToolBarTray _toolBarTray;
        /// <summary>
        /// Контекст клиента
        /// </summary>
        private readonly IClientContext _clientContext;
        /// <summary>
        /// Id пользователя
        /// </summary>
        private readonly Guid _userId;
        /// <summary>
        /// Страница координатора
        /// </summary>
        private UIPageContent _uiPageContent;
        /// <summary>
        /// Is save parameter values on parameter panels
        /// </summary>
        private bool _isSaveParameterValuesOnParameterPanels;

        /// <summary>
        /// <para>Уникальное имя панели параметров</para>
        /// <para>По нему будет доступ к сохранению положения элементов</para>
        /// </summary>
        public static readonly DependencyProperty UniqueNameProperty = DependencyProperty.RegisterAttached(
            "UniqueName", typeof(string), typeof(ParameterValuesOnParameterPanelsSaver), new PropertyMetadata(string.Empty, OnUniqueNameChanged));

        /// <summary>
        /// Holds the single saver instance per tray, so repeated UniqueName changes reuse it
        /// instead of subscribing again.
        /// </summary>
        private static readonly DependencyProperty ParameterValuesOnParameterPanelsSaverProperty =
            DependencyProperty.RegisterAttached(
                "ParameterValuesOnParameterPanelsSaver",
                typeof(ParameterValuesOnParameterPanelsSaver),
                typeof(ParameterValuesOnParameterPanelsSaver),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Класс для работы с сохранением значений на панеле
        /// </summary>
        private ParameterValuesOnParameterPanelsSaver(ToolBarTray toolBarTray)
        {
            // The tray must already be able to resolve its client context here, because the user
            // id is fetched once in the constructor and reused for every later read and write.
            _toolBarTray = toolBarTray;
            _clientContext = toolBarTray.GetClientContext();
            _userId = _clientContext.UserPart().CurrentUserId();
        }

        /// <summary>
        /// Получить уникальное имя панели параметров
        /// </summary>
        /// <param name="obj">Панель параметров</param>
        public static string GetUniqueName(ToolBarTray obj)
        {
            return (string)obj.GetValue(UniqueNameProperty);
        }

        /// <summary>
        /// Установить уникальное имя панели параметров
        /// </summary>
        public static void SetUniqueName(ToolBarTray obj, string value)
        {
            obj.SetValue(UniqueNameProperty, value);
        }

        private static ParameterValuesOnParameterPanelsSaver
            GetParameterValuesOnParameterPanelsSaver(object obj)
        {
            // Casts the argument to DependencyObject, so callers must pass a dependency object.
            return (ParameterValuesOnParameterPanelsSaver)
                ((DependencyObject)obj).GetValue(ParameterValuesOnParameterPanelsSaverProperty);
        }

        private static void SetParameterValuesOnParameterPanelsSaver(object obj, object value)
        {
            ((DependencyObject)obj).SetValue(ParameterValuesOnParameterPanelsSaverProperty, value);
        }

        /// <summary>
        /// Called once per saver from SetBehavior; Detach removes the same two handlers.
        /// </summary>
        private void Attach()
        {
            _toolBarTray.Loaded += _toolBarTray_Loaded;
            _toolBarTray.Unloaded += _toolBarTray_Unloaded;
        }

        private void Detach()
        {
            _toolBarTray.Loaded -= _toolBarTray_Loaded;
            _toolBarTray.Unloaded -= _toolBarTray_Unloaded;
        }

        /// <summary>
        /// Any change of UniqueName, including the first assignment, goes through SetBehavior.
        /// </summary>
        private static void OnUniqueNameChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            SetBehavior(d, e);
        }

        private void _toolBarTray_Loaded(object sender, EventArgs e)
        {
            // The parent page is looked up on each load, since the tray may be placed under a
            // different page between loads.
            _uiPageContent = _toolBarTray.TryFindParentElement<UIPageContent>();
            Load();
        }

        private void _toolBarTray_Unloaded(object sender, RoutedEventArgs e)
        {
            Unload();
        }

        private void _uiPageContent_PageContentUnloading(object sender, EventArgs e)
        {
            if (_isSaveParameterValuesOnParameterPanels)
            {
                Unload();
            }
        }

        private void Load()
        {
            var subSystem = _clientContext.GetSubSystemCurrent().SubsystemSName;
            var toolBars = _toolBarTray.ToolBars;
            // Iterates over a copy because the loop body can remove a toolbar from ToolBars and
            // add it back.
            foreach (var s in new List<ToolBar>(toolBars))
            {
                var cls = GetType().Name;
                // Example: UniqueName "Filters" on a toolbar with Band 0 and BandIndex 1 gives the
                // key "Filters_0_1". UniqueName is read at this moment, so a renamed tray uses its
                // new name.
                var uniqueName = GetUniqueName(_toolBarTray) + "_" + s.Band + "_" + s.BandIndex;
                var settings = _clientContext.UserSettingsPart()
                    .GetForUser(_userId, subSystem, cls, uniqueName);
                // Toolbars with no stored record are left unchanged.
                if(string.IsNullOrEmpty(settings))
                    continue;
                var m = settings.Deserialize<PositionElevents>();
                var index = m.IndexOfElement;
                // The stored index has to be valid for the toolbar's current Items.
                var element = s.Items[index];
                s.Items.RemoveAt(index);
                // If removing the item left the toolbar empty, the toolbar is moved to the end of
                // the tray before the item is put back at the same index.
                if (s.Items.Count == 0)
                {
                    _toolBarTray.ToolBars.Remove(s);
                    _toolBarTray.ToolBars.Add(s);
                }
                s.Items.Insert(index, element);
            }
        }

        private void Unload()
        {
            var subSystem = _clientContext.GetSubSystemCurrent().SubsystemSName;
             var cls = GetType().Name;
            var toolBars = _toolBarTray.ToolBars;
            foreach (var s in toolBars)
            {
                var uniqueName = GetUniqueName(_toolBarTray) + "_" + s.Band + "_" + s.BandIndex;
                // Every item index is written under the same key, so after the loop the record
                // holds the last index, e.g. 2 for a toolbar with three items.
                for (var i = 0; i <= s.Items.Count-1; i++)
                {
                    var position = new PositionElevents
                    {
                        IndexOfElement = i,
                    };
                    string text = position.Serialize();
                    SaveSetting(subSystem,cls,uniqueName,text);
                }                
            }
        }
        /// <summary>
        /// A null result from the store means no record exists yet, so the value is inserted. An
        /// existing record is overwritten only when its text differs, which avoids needless
        /// updates.
        /// </summary>
        private void SaveSetting(string subSystem, string typeName, string uniqueName, string newSettings)
        {
            var settings = _clientContext.UserSettingsPart()
                .GetForUser(_userId, subSystem, typeName, uniqueName);
            if (settings == null)
            {
                _clientContext.UserSettingsPart()
                              .SaveForUser(_userId, subSystem, typeName, uniqueName, newSettings);
            }
            else if (settings != newSettings)
            {
                _clientContext.UserSettingsPart()
                              .UpdateForUser(_userId, subSystem, typeName, uniqueName, newSettings);
            }
        }

        private static ParameterValuesOnParameterPanelsSaver
            SetBehavior(
                object d,
                DependencyPropertyChangedEventArgs e)
        {
            // The behavior is meant for a ToolBarTray. For any other object, toolBarTray is null,
            // and the following attached-property lookup is made on null.
            ToolBarTray toolBarTray = d as ToolBarTray;
            ParameterValuesOnParameterPanelsSaver behavior =
                GetParameterValuesOnParameterPanelsSaver(toolBarTray);
            // The saver is created and attached only on the first change. Later changes return the
            // existing instance without subscribing again.
            if (behavior == null)
            {
                behavior = new ParameterValuesOnParameterPanelsSaver(toolBarTray);
                SetParameterValuesOnParameterPanelsSaver(toolBarTray, behavior);
                behavior.Attach();
            }
            return behavior;
        }

        private PositionElevents CreatePosition(ToolBar s)
        {

            return new PositionElevents();
        }
    }
}
