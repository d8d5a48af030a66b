using System;
using System.Collections;

namespace Data.Gis.Model.Style
{
    /// <summary>
    /// Менеджер стилей объектов карты: стиль по имени, объекту и виду карты.
    /// </summary>
    public interface IGisStyleManager
    {
        object GetStyle(Type t, string id = null, params object[] extParams);

        void LoadStyles();

        void SaveStyles();

        void AddStyle(string styleName, string objId, Type mapControllerType, object style);

        object GetStyle(string styleName, string objId, Type mapControllerType, Hashtable addParams = null);
    }
}
