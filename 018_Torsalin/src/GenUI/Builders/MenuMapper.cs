using System.Collections.ObjectModel;

namespace Torsalin.GenUI.Builders
{
    /// <summary>
    /// Описание пункта меню, зарегистрированного приложением: по нему RibbonBuilder строит кнопку
    /// меню приложения или переносит в меню вкладку с тем же именем.
    /// </summary>
    public class MenuMetadata
    {
        /// <summary>
        /// Ключ регистрации: Id пункта (системное меню) или Id меню + "_menu" (меню сущности).
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Имя вкладки ленты (системное меню) или её заголовок (меню сущности).
        /// </summary>
        public string Name { get; set; }

        public string Caption { get; set; }

        public string NormalImageUri { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Ключ обработчика MenuController, который выполняет пункт.
        /// </summary>
        public string Type { get; set; }
    }

    /// <summary>
    /// Пункты меню по ключу их регистрации.
    /// </summary>
    public class MenuMetadataCollection : KeyedCollection<string, MenuMetadata>
    {
        protected override string GetKeyForItem(MenuMetadata item)
        {
            return item.Id;
        }
    }

    /// <summary>
    /// Зарегистрированные приложением системные меню и меню сущностей.
    /// </summary>
    public static class MenuMapper
    {
        private static readonly MenuMetadataCollection registeredSystemMenus = new MenuMetadataCollection();
        private static readonly MenuMetadataCollection registeredEntityMenus = new MenuMetadataCollection();

        public static MenuMetadataCollection RegisteredSystemMenus
        {
            get { return registeredSystemMenus; }
        }

        public static MenuMetadataCollection RegisteredEntityMenus
        {
            get { return registeredEntityMenus; }
        }
    }
}
