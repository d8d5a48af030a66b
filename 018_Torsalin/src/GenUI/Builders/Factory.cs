using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.MetaData.Configuration.Arrangement;

namespace Torsalin.GenUI.Builders
{
    /// <summary>
    /// Находит типы по имени среди загруженных сборок для построителя ленты.
    /// </summary>
    public class Factory
    {
        private static readonly Factory instance = new Factory();

        public static Factory GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Имена типов, которые называют дочерние пункты (без повторов и пустых).
        /// </summary>
        public IEnumerable<string> GetItemTypeNames(ArrangementItem item)
        {
            return item.Items.Select(it => it.Type).Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList();
        }

        /// <summary>
        /// Тип по полному имени или по окончанию полного имени (например "Controls.MenuItemController");
        /// null, если такого типа нет.
        /// </summary>
        public Type GetType(string name)
        {
            var type = Type.GetType(name, false);
            if (type != null)
                return type;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                type = types.FirstOrDefault(t => t.FullName == name || (t.FullName != null && t.FullName.EndsWith("." + name)));
                if (type != null)
                    return type;
            }
            return null;
        }
    }

    /// <summary>
    /// Аргументы действия группы кнопок, не больше заданного числа.
    /// </summary>
    public class ArgumentController
    {
        private readonly ushort capacity;
        private readonly List<object> arguments = new List<object>();

        public ArgumentController(ushort capacity)
        {
            this.capacity = capacity;
        }

        public IList<object> Arguments
        {
            get { return this.arguments; }
        }

        public void Add(object argument)
        {
            if (this.arguments.Count < this.capacity)
                this.arguments.Add(argument);
        }
    }

    /// <summary>
    /// Окружение построителя ленты: каталог типов и окно, в котором строится лента.
    /// </summary>
    public class Context
    {
        private static readonly Context instance = new Context();
        private static readonly Context environment = instance;
        private object scopeObject;

        public static Context Instance
        {
            get { return instance; }
        }

        public static Context Environment
        {
            get { return environment; }
        }

        public Context Catalog
        {
            get { return this; }
        }

        /// <summary>
        /// Окно, в котором строится лента; по умолчанию главное окно приложения.
        /// </summary>
        public object ScopeObject
        {
            get { return this.scopeObject ?? System.Windows.Application.Current?.MainWindow; }
            set { this.scopeObject = value; }
        }

        /// <summary>
        /// Класс (тип) по его имени.
        /// </summary>
        public Type GetClassByType(string typeName)
        {
            return Factory.GetInstance().GetType(typeName);
        }
    }
}
