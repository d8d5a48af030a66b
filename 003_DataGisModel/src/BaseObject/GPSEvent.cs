using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace Data.Gis.Model.BaseObject
{

    /// <summary>
    /// Абстрактный класс события, обнаруженного системой
    /// </summary>
    [XmlInclude(typeof(GPSLogicalEvent))]
    public abstract class GPSEventBase : IDrawBitmap, IDraw, IStyle
    {
        public abstract GPSEventTypeEnum EventType { get; }
        /// <summary>
        /// Уникальный ID события
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Объект(кэлс), на котром зарегистрировано событие
        /// </summary>
        public GPSPoint GPSLocation { get; set; }
        /// <summary>
        /// Значение события
        /// </summary>
        public object Value { get; set; }
        /// <summary>
        /// Текстовое значение события (необходимо для перевода кодов значений в текст)
        /// </summary>
        public string TextValue { get; set; }
        /// <summary>
        /// Дата, на которую принадлежит событие
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// Ид графика датчика
        /// </summary>
        public abstract string SensorGraphID { get; set; }
        /// <summary>
        /// Стиль датчика
        /// </summary>
        [XmlIgnore]
        public object Style { get; set; }
        /// <summary>
        /// Конвертация события в массив байт
        /// </summary>
        public abstract byte[] ToBytes();
        /// <summary>
        /// Конвертация массива байт в объект типа GPSEventBase
        /// </summary>
        public static GPSEventBase FromBytes(GPSPoint Position, byte[] Data, ref int iOffset)
        {
            // Reads one type byte and advances the shared offset; the caller continues reading
            // from the updated offset.
            byte TypeID = Data[iOffset++];
            int i = Array.IndexOf<byte>(GPSLogicalEventTypeEnum.EnumTypeCodes, TypeID);

            if (i >= 0)
            {

                // The type at index 16 carries a 4-byte length and that many text bytes in the
                // system default encoding.
                if (i == 16)
                {
                    GPSLogicalEvent ev2 = new GPSLogicalEvent(null, Position, GPSLogicalEventTypeEnum.EnumTypes[i]);
                    Int32 br_len = BitConverter.ToInt32(Data, iOffset); iOffset += 4;
                    ev2.TextValue = System.Text.Encoding.Default.GetString(Data, iOffset, br_len);
                    iOffset += br_len;
                    return ev2;
                }

                return new GPSLogicalEvent(null, Position, GPSLogicalEventTypeEnum.EnumTypes[i]);
            }
            // Unknown type code: returns null after consuming only the type byte.
            return null;

        }

        #region IDrawBitmap Members

        public System.Drawing.Bitmap Bitmap { get; set; }

        public string BitmapName { get; set; }

        public Size BitmapSize { get; set; }

        #endregion

        #region IDraw Members

        public object ID2 { get; set; }

        public string Name { get; set; }

        public List<KeyValuePair<string, object>> NamedProperties { get { return _namedProperties; } set { _namedProperties = value; } }

        public bool Visible { get; set; }

        public int DrawPriority { get; set; }

        #region IDraw Members


        public string Hint { get; set; }

        public string Label { get; set; }

        #endregion

        #endregion
        #region Private members
        private List<KeyValuePair<string, object>> _namedProperties = new List<KeyValuePair<string, object>>();
        #endregion
    }

    public class GPSEventCollectionArgument: EventArgs
    {
        /// <summary>
        /// Событие добавляемое в коллекцию
        /// </summary>
        public GPSEventBase Event { get; set; }
        /// <summary>
        /// Конструктор
        /// </summary>
        public GPSEventCollectionArgument(GPSEventBase Event)
        {
            this.Event = Event;
        }
    }

    /// <summary>
    /// Коллекция событий. Наследуется от стандартной коллекции, возбуждает события изменения коллекции.
    /// </summary>
    public class GPSEventCollection: System.Collections.ObjectModel.Collection<GPSEventBase>
    {
        /// <summary>
        /// Shared static instance; not initialised here.
        /// </summary>
        public static GPSEventCollection AllEvents;

        /// <summary>
        /// Добавление объекта в коллекцию
        /// </summary>
        public event System.EventHandler<GPSEventCollectionArgument> ElementAdded;

        /// <summary>
        /// Удаление объекта в коллекцию
        /// </summary>
        public event System.EventHandler<GPSEventCollectionArgument> ElementDeleted;

        /// <summary>
        /// Синхронизация для потокобезопасного добавления
        /// </summary>
        private object syncRoot = new object();

        /// <summary>
        /// Only the list change is locked; handlers run outside the lock so they can touch the
        /// collection without deadlock.
        /// </summary>
        protected override void InsertItem(int index, GPSEventBase item)
        {
            lock (syncRoot)
            {
                base.InsertItem(index, item); 
            }

            if (ElementAdded != null)
            {
                ElementAdded(this, new GPSEventCollectionArgument(item));
            }
        }

        protected override void RemoveItem(int index)
        {
            GPSEventBase item = null;
            lock (syncRoot)
            {
                // The item is captured before removal so handlers receive it.
                item = this[index];
                base.RemoveItem(index);
            }

            if (ElementDeleted != null)
            {
                ElementDeleted(this, new GPSEventCollectionArgument(item));
            }
        }

        /// <summary>
        /// Only logical events are searched; ID is compared to each event's LogicalEventType, other
        /// types always give false.
        /// </summary>
        public bool Contains(GPSEventTypeEnum EvType, object ID)
        {
            if (EvType == GPSEventTypeEnum.Logical)
            {
                lock (syncRoot)
                {
                    if ((from Event in this where Event is GPSLogicalEvent && Object.Equals((Event as GPSLogicalEvent).LogicalEventType, ID) select Event).Count() > 0)
                        return true;
                }
            }
            else
                return false;
            return false;
        }
    }

    public class GPSEventSet
    {
        #region Properties
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; set; }
        #endregion
    }

    public class GPSEventType
    {
    }
}
