using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Arrangement;
using Torsalin.ReferenceCollector;

namespace Torsalin.GenUI.Builders
{
    /// <summary>
    /// Выполняет пункты меню ленты: по ключу пункта вызывает зарегистрированный обработчик или
    /// открывает страницу пункта в менеджере страниц (IUIPageManager).
    /// </summary>
    public static class MenuController
    {
        private static readonly Dictionary<string, ArrangementItem> menuItems = new Dictionary<string, ArrangementItem>();
        private static readonly Dictionary<string, Action> handlers = new Dictionary<string, Action>();

        /// <summary>
        /// Регистрирует меню: каждый его пункт (с Id) становится доступен по Id.
        /// </summary>
        public static void AddMenu(ArrangementItem menu)
        {
            if (menu == null)
                return;
            if (!string.IsNullOrEmpty(menu.Id))
                menuItems[menu.Id] = menu;
            foreach (ArrangementItem item in menu.Items)
                AddMenu(item);
        }

        /// <summary>
        /// Регистрирует обработчик пункта меню (по Id пункта или типу системного меню).
        /// </summary>
        public static void RegisterHandler(string type, Action handler)
        {
            handlers[type] = handler;
        }

        /// <summary>
        /// Нажатие кнопки выполняет пункт с этим ключом.
        /// </summary>
        public static void RegisterEventHandler(ButtonBase button, string type)
        {
            button.Click += (s, e) => Execute(type);
        }

        /// <summary>
        /// Выполняет пункт: сначала зарегистрированный обработчик, иначе открывает страницу
        /// пункта меню. Неизвестный ключ ничего не делает (false).
        /// </summary>
        public static bool Execute(string type)
        {
            if (type == null)
                return false;

            Action handler;
            if (handlers.TryGetValue(type, out handler))
            {
                handler();
                return true;
            }

            ArrangementItem item;
            if (!menuItems.TryGetValue(type, out item))
                return false;
            return Open(item);
        }

        /// <summary>
        /// Открывает страницу пункта меню; пункт без типа страницы (Action) ничего не открывает.
        /// </summary>
        public static bool Open(ArrangementItem item)
        {
            PageInfo pageInfo = GetPageInfo(item);
            if (pageInfo.PageType == null)
                return false;
            RC.Get<IUIPageManager>().Open(pageInfo);
            return true;
        }

        /// <summary>
        /// Описание страницы пункта меню: тип её элемента задаёт Action пункта, ключ вкладки — Id,
        /// так что повторное нажатие активирует уже открытую вкладку.
        /// </summary>
        public static PageInfo GetPageInfo(ArrangementItem item)
        {
            return new PageInfo
            {
                ID = item.Id,
                Key = item.Id,
                Caption = item.Caption,
                Type = item.Action,
                Service = item.Service,
                Method = item.Method,
                ExtraData = item.ExtraData
            };
        }
    }
}
