using System;
using System.Collections.Generic;
using Torsalin.GenUI.Interfaces;

namespace Torsalin.GenUI.Data
{
    /// <summary>
    /// Единица выполняемых действия.
    /// Действия исполняются методами работы с UI обьектами
    /// </summary>
    public class ActionUnit : IActionUnit, ICloneable
    {
        /// <summary>
        /// Name can be set only through the constructors, and ExtraData is assigned only there as
        /// well.
        /// </summary>
        private string _name;
        private string _friendlyName;
        private string _data;
        private string _uiDescrit;
        private Dictionary<string, object> _extraData;
        private string _source;

        public String Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        public String FriendlyName
        {
            get { return _friendlyName; }
            set { _friendlyName = value; }
        }

        public String Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public Dictionary<String, object> ExtraData
        {
            get { return _extraData; }
            private set { _extraData = value; }
        }

        public String Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string UIDescrition
        {
            get { return _uiDescrit; }
            set { _uiDescrit = value; }
        }


        /// <summary>
        /// Инициализируем простой пользовательский элемент действия        
        /// </summary>     
        /// <param name="name">Название функции, которая будет находить элемент и производить с ним действия</param>
        /// <param name="data">данные, которые происходят действия</param>
        /// <param name="extraData">набор данных для дополнительного параметра действия</param>
        public ActionUnit(String name, String data = null, Dictionary<string, object> extraData = null)
        {
            // ExtraData is stored by reference and may be null.
            Name = name;
            Data = data;
            ExtraData = extraData;
        }


        /// <summary>
        /// Инициализируем простой пользовательский элемент действия        
        /// </summary>     
        /// <param name="name">Дружественное имя, пишется в зеленом окне ActionPad</param>
        /// <param name="data">данные, которые происходят действия</param>
        public ActionUnit(String name, String data = null)
            : this(name.Replace(" ", "").Replace(",", "").Replace(".", "").Replace(":", "").Replace("(", "").Replace(")", ""), data, new Dictionary<string, object>())
        {
            // The callers add their extra data to it, so it starts empty.
        }

        /// <summary>
        /// Для вывода имени
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.FriendlyName))
                return !string.IsNullOrEmpty(Name) ? Name : base.ToString();
            else
                return this.FriendlyName;
        }

        /// <summary>
        /// Клонируем обьект
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The clone shares the same ExtraData dictionary. FriendlyName, Source and
            // UIDescrition are not copied.
            return new ActionUnit(Name, Data, ExtraData);
        }
    }
}
