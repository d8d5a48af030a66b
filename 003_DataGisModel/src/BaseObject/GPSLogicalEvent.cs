/*
 * Models a route event whose kind is one of a fixed set of string keys, and maps that key to a
 * one-byte code for serialisation and to a display caption. GPSLogicalEventTypeEnum holds the
 * keys, three arrays kept in parallel by index, and a dictionary. GPSLogicalEvent stores its key
 * in LogicalEventType and exposes it through SensorGraphID. It finds the key's position in
 * EnumTypes and uses that index to choose the code in ByteID and ToBytes and the caption in
 * ToString. The constructor turns unknown keys into Mark, and two events are equal when they share
 * a key and the same location ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Data.Gis.Model.BaseObject
{
    /// <summary>
    /// The string constants are the keys used as LogicalEventType values. The class is only a
    /// holder for them and their lookup tables, so it needs no instances.
    /// </summary>
    public class GPSLogicalEventTypeEnum
    {
        public const string RouteStart = "RouteStart";
        public const string RouteStop = "RouteStop";
        public const string RouteAutoStart = "AutoStart";
        public const string AreaStart = "AreaStart";
        public const string AreaStop = "AreaStop";
        public const string GPSLost = "GPSLost";
        public const string GPSGot = "GPSGot";
        public const string Battery20 = "Battery20";
        public const string Battery10 = "Battery10";
        public const string Battery5 = "Battery5";
        public const string UnExpDown = "UnExpDown";
        public const string FireFix = "FireFix";
        public const string SpecPoint1 = "SpecPoint1";
        public const string SpecPoint2 = "SpecPoint2";
        public const string SpecPoint3 = "SpecPoint3";
        public const string SpecPoint4 = "SpecPoint4";
        public const string Mark = "Mark";

        /// <summary>
        /// EnumTypes is the index source for both lookup arrays below. EnumTypes, EnumTypeCodes and
        /// EnumStrings each have 17 entries in the same order, so adding or reordering a key means
        /// changing all three at the same position.
        /// </summary>
        public static readonly string[] EnumTypes = {
                                                       RouteStart,
                                                       RouteStop,
                                                       RouteAutoStart,
                                                       AreaStart,
                                                       AreaStop,
                                                       GPSLost,
                                                       GPSGot,
                                                       Battery20,
                                                       Battery10,
                                                       Battery5,
                                                       UnExpDown,
                                                       FireFix,
                                                       SpecPoint1,
                                                       SpecPoint2,
                                                       SpecPoint3,
                                                       SpecPoint4,
                                                       Mark
                                                   };

        /// <summary>
        /// Codes are looked up by the key's index in EnumTypes, not by value. For example,
        /// AreaStart is at index 3, so its code is the fourth entry here. No entry is zero, so the
        /// 0 that ByteID returns for an unknown key cannot be mistaken for a real code.
        /// </summary>
        public static readonly byte[] EnumTypeCodes = {
                                                          0x01,
                                                          0x02,
                                                          0x03,
                                                          0x81,
                                                          0x82,                                                         
                                                          0x06,
                                                          0x07,
                                                          0x08, 
                                                          0x09, 
                                                          0x0A, 
                                                          0x0B,
                                                          0x83,
                                                          0x0C,                                                         
                                                          0x0D,
                                                          0x0E,
                                                          0x0F,
                                                          0x10
                                                      };

        /// <summary>
        /// Captions line up by index with EnumTypes and repeat the dictionary's values, so both
        /// must be edited together for a caption to read the same everywhere.
        /// </summary>
        public static readonly string[] EnumStrings = {
                                                          "Начало трека",
                                                          "Окончание трека",
                                                          "Автоматический старт трека",
                                                          "Начало запиcи контура",
                                                          "Окончание записи контура",                                                         
                                                          "Сигнал нав. пр. потерян",
                                                          "Сигнал нав. пр. восстановлен",
                                                          "Заряд батареи 20 %", 
                                                          "Заряд батареи 10 %", 
                                                          "Заряд батареи 5 %", 
                                                          "Непредвиденное завершение работы",
                                                          "Точка фиксации пожара",
                                                          "Специализированная точка 1",                                                         
                                                          "Специализированная точка 2",
                                                          "Специализированная точка 3",
                                                          "Специализированная точка 4",
                                                          "Метка"
                                                      };

        /// <summary>
        /// Словарь типов событий 
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, string>
            GPSLogicalEventTypeDict =
                new System.Collections.Generic.Dictionary<string, string>()
                    {
                        { RouteStart, "Начало трека" },
                        { RouteStop, "Окончание трека" },
                        { RouteAutoStart, "Автоматический старт трека" },
                        { AreaStart, "Начало запиcи контура"},
                        { AreaStop, "Окончание записи контура"},
                        { GPSLost, "Сигнал нав. пр. потерян" },
                        { GPSGot, "Сигнал нав. пр. восстановлен" },
                        { Battery20, "Заряд батареи 20 %" },
                        { Battery10, "Заряд батареи 10 %" },
                        { Battery5, "Заряд батареи 5 %" },
                        { UnExpDown, "Непредвиденное завершение работы" },
                        { FireFix, "Точка фиксации пожара" },
                        { SpecPoint1, "Специализированная точка 1" },
                        { SpecPoint2, "Специализированная точка 2" },
                        { SpecPoint3, "Специализированная точка 3" },
                        { SpecPoint4, "Специализированная точка 4" },
                        {Mark, "Метка"}
                    };

    }


    /// <summary>
    ///Событие на маршруте
    /// </summary>
    public class GPSLogicalEvent : GPSEventBase
    {
        protected byte _ByteID;
        public override GPSEventTypeEnum EventType
        {
            get
            {
                return GPSEventTypeEnum.Logical;
            }
        }

        /// <summary>
        /// SensorGraphID is an alias for LogicalEventType. Unlike the constructor, the setter does
        /// no validation, so an unknown key can be stored here and later gives ByteID 0 and a
        /// raw-string ToString.
        /// </summary>
        public override string SensorGraphID
        {
            get
            {
                return LogicalEventType;
            }
            set
            {
                LogicalEventType = value;
            }
        }

        public virtual byte ByteID
        {
            get
            {
                // In this class EventType is always Logical, so the else branch returns 0 only
                // when a subclass overrides EventType. Otherwise a linear search of EnumTypes
                // supplies the index into EnumTypeCodes, and a key that is not found yields 0.
                if (EventType == GPSEventTypeEnum.Logical)
                {
                    int ind =
                        Array.IndexOf<string>(GPSLogicalEventTypeEnum.EnumTypes,
                                              LogicalEventType);
                    if (ind >= 0)
                        return GPSLogicalEventTypeEnum.EnumTypeCodes[
                            ind];
                    else
                        return 0;
                }
                else
                {
                    return 0;
                }

            }
        }
        /// <summary>
        /// The default matches no EnumTypes entry, so an event built with the parameterless
        /// constructor reports ByteID 0 until a key is assigned.
        /// </summary>
        public string LogicalEventType = string.Empty;

        public GPSLogicalEvent()
        { }

        public GPSLogicalEvent(string ID, GPSPoint Point, string typeID)
        {
            this.ID = ID;
            this.GPSLocation = Point;
            // Date is copied from the point only when one is supplied; a null point leaves Date
            // unchanged.
            if (Point != null) this.Date = Point.DateTime;
            // typeID must not be null because it is trimmed. The trimmed value is kept if it is a
            // known key, and anything else, such as a misspelled key, is stored as Mark, so events
            // built here always carry a valid key.
            if (Array.IndexOf(GPSLogicalEventTypeEnum.EnumTypes,
                              typeID.Trim()) >= 0)
                this.LogicalEventType = typeID.Trim();
            else
                this.LogicalEventType = GPSLogicalEventTypeEnum.Mark;
        }

        /// <summary>
        /// Uses the same index lookup as ByteID, but falls back to the stored key itself rather
        /// than a default caption when the key is unknown.
        /// </summary>
        public override string ToString()
        {
            int ind = Array.IndexOf<string>(GPSLogicalEventTypeEnum.EnumTypes, LogicalEventType);
            if (ind < 0)
                return LogicalEventType;
            return GPSLogicalEventTypeEnum.EnumStrings[ind];
        }

        /// <summary>
        /// The serialised form is exactly one byte: the code from ByteID, which is 0 for unknown
        /// keys.
        /// </summary>
        public override byte[] ToBytes()
        {
            return new byte[] { ByteID };
        }

        public override bool Equals(object obj)
        {
            // Equality ignores Date and ID: events match when their key and their GPSLocation.ID
            // are equal. Objects of any other type fall back to base.Equals.
            if (obj is GPSLogicalEvent)
            {
                GPSLogicalEvent evt = (GPSLogicalEvent)obj;
                if (this.LogicalEventType == evt.LogicalEventType &&
                    this.GPSLocation.ID == evt.GPSLocation.ID)
                    return true;

                return false;
            }
            else
                return base.Equals(obj);
        }
        /// <summary>
        /// XORs the hashes of the same two fields Equals compares, so equal events hash alike. If
        /// either field is null, it falls back to the base hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.LogicalEventType != null && this.GPSLocation.ID != null)
                return this.LogicalEventType.GetHashCode() ^ this.GPSLocation.ID.GetHashCode();
            else
                return base.GetHashCode();
        }

    }
}
