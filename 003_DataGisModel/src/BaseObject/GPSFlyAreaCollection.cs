using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Data.Gis.Model.BaseObject
{
    /// <summary>
    /// Коллекция полётов
    /// </summary>
    [Serializable()]
    public class GPSFlyAreaCollection : Collection<GPSFlyArea>
    {
    }
}
