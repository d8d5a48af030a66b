/*
 * Encodes GPS track points and their events into small binary packets, and decodes one packet back
 * into points and events. Each packet starts with a 20-byte header built by Header from an
 * absolute point: sign flags, day, month, year, time of day in two-second units and six coordinate
 * bytes. After the header comes one record per point, holding an event count, a time shift in
 * tenths of a second from the previous point, the bytes from VIPPackager.GetBytePoint and the
 * encoded events. The public PackTrack and PackArea filter events and hand off to the
 * four-argument PackTrack, which opens a new packet with a fresh header whenever the next record
 * would push the packet past the byte limit. DecodeNaviPacket reads this layout starting at
 * HeadByte and rebuilds timestamps by adding up the shifts.
 */
using System;
using System.Collections.Generic;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.BaseObject;
using System.Collections;
using System.Linq;

namespace Data.Gis.Services.Packager
{
    /// <summary>
    /// Новый упаковщик. Работает с маленькими пакетами
    /// В первом пакете должно быть несколько начальных точек трека для вычисления 
    /// точности метод PackTrack содержит весь алгоритм для упаковки
    /// </summary>
    public class NewPackager
    {

        #region Packages
        /// <summary>
        /// Упаковщик трека для маленьких пакетов
        /// </summary>
        /// <param name="Points">коллекция треков</param>
        /// <param name="Events">Коллекция ивентов</param>
        /// <param name="BlockLenghtInBytes">длинна пакетов</param>
        /// <returns></returns>
        public static List<byte[]> PackTrack(IDictionary<DateTime, GPSPoint> Points, IEnumerable<GPSEventBase> Events, Int32 BlockLenghtInBytes)
        {
            //Из Events убираем события начала и конца области. Все события упорядочены по дате
            var findegEvents = Events.Where(E => (!(E is GPSLogicalEvent) || ((((GPSLogicalEvent)E).LogicalEventType != "AreaStart") && ((GPSLogicalEvent)E).LogicalEventType != "AreaStop"))).OrderBy(E => E.Date);
            // Only logical events of type AreaStart or AreaStop are dropped; every other event
            // passes, and the points are packed as the primary set with the caller's block size.
            return PackTrack(Points, BlockLenghtInBytes, findegEvents, true);
        
        }
        /// <summary>
        /// Упаковщик областей для маленько пакета
        /// </summary>
        /// <param name="Points"></param>
        /// <param name="Events"></param>
        /// <returns></returns>
        public static List<byte[]> PackArea(IDictionary<DateTime, GPSPoint> Points, IEnumerable<GPSEventBase> Events)
        {
            // Each event is checked against every point key, and only events whose location
            // timestamp equals a key are kept, so WritePoint can match each of them to a point
            // record.
            var findegEvents = Events.Where(x => Points.Any(y => y.Key == x.GPSLocation.DateTime));
            // Areas use a fixed 8000-byte block and PointsAreMain false, so only points between
            // the first and last kept event are packed.
            return PackTrack(Points, 8000, findegEvents, false);
        }
        
        /// <summary>
        /// Упаковщик треков (областей) для маленьких пакетов
        /// Все начально-конечные события и начальные точки не должны попадать в разные пакеты
        /// По этому Каждый пакет начальтся с начальной точки и ивента
        /// </summary>
        /// <param name="Points">Массив точек</param>
        /// <param name="BlockLenghtInBytes">Длинна пакта</param>
        /// <param name="Events">Ивенты</param>
        /// <param name="PointsAreMain">Точки первичны. Events могут отсутствовать</param>
        /// <returns></returns>

        public static List<byte[]> PackTrack(IDictionary<DateTime, GPSPoint> Points, Int32 BlockLenghtInBytes, IEnumerable<GPSEventBase> Events, bool PointsAreMain)
        {
           // An empty point set yields an empty list with no header; a non-empty set produces at
           // least one packet.
           List<byte[]> Ret = new List<byte[]>();
            if (Points.Count == 0) return Ret;
            ArrayList WorkingArray = new ArrayList();

            DateTime T1 = DateTime.MinValue;
            GPSPoint PreviousPoint = null;

            List<byte> PointsBytes = new List<byte>();

            // Events are sorted by date so First and Last below give the time range; WritePoint
            // receives this list and picks events per point by exact timestamp.
            List<GPSEventBase> FilteredEvents = Events.OrderBy(ev => ev.Date).ToList();

            // With PointsAreMain false and at least one event, points outside the first-to-last
            // event dates are dropped; if none remain, resPoints.First() below throws
            // InvalidOperationException.
            List<KeyValuePair<DateTime, GPSPoint>> resPoints = null;
            //если значения точек первично,а события для точек - упакуем все точки
            if (PointsAreMain) resPoints = Points.ToList();
            else
                //если есть события - упакует точки, которые входят в диапазон FilteredEvents
                if (FilteredEvents.Count > 0) resPoints = Points.Where(FP => (FP.Value.DateTime >= FilteredEvents.First().Date && FP.Value.DateTime <= FilteredEvents.Last().Date)).ToList();
                else resPoints = Points.ToList();

            // The first packet header carries the first point as an absolute position and time;
            // later records are relative to it.
            WorkingArray.AddRange(Header(resPoints.First().Value));

            PreviousPoint = resPoints.First().Value;

            byte D1 = (byte)WorkingArray[8];
            byte D2 = (byte)WorkingArray[9];

            DateTime T2 = CalcDate(D1, D2, PreviousPoint.DateTime.Year);
            T2.Add(CalcTime((byte)WorkingArray[10], (byte)WorkingArray[11]));


            foreach (var Item in resPoints)
            {

                T2 = Item.Value.DateTime;
                // The shift is in tenths of a second: the millisecond difference is rounded to an
                // int and then integer-divided by 100, e.g. 2549.6 ms rounds to 2550 and gives 25.
                // The first point is measured against itself, so its shift is 0. Points are taken
                // in the dictionary's enumeration order, and a negative shift would make
                // Convert.ToByte in WritePoint throw.
                int TD1 = System.Convert.ToInt32(T2.Subtract(PreviousPoint.DateTime).TotalMilliseconds) / 100;

                // The record is built in a scratch list first, so its size can be checked before
                // it is committed to the packet.
                WritePoint(PointsBytes, Item.Value, PreviousPoint, TD1, FilteredEvents);

                // The packet plus this record is compared against the limit, so a packet is closed
                // before it would exceed BlockLenghtInBytes.
                if (WorkingArray.Count + PointsBytes.Count > BlockLenghtInBytes)
                {
                    // The current packet is emitted without this point's record; the record is
                    // discarded and rebuilt below against the new header.
                    Ret.Add((byte[])WorkingArray.ToArray(typeof(byte)));
                    WorkingArray.Clear();
                    PointsBytes.Clear();

                    // The new header takes this point as its absolute base, and setting
                    // PreviousPoint to the same point gives the re-encoded record a zero time
                    // shift relative to the header.
                    WorkingArray.AddRange(Header(Item.Value));
                    PreviousPoint = Item.Value;

                    byte dB1 = (byte)WorkingArray[8];
                    byte dB2 = (byte)WorkingArray[9];

                    T2 = PreviousPoint.DateTime;
                    T2 = CalcDate(dB1, dB2, T2.Year);
                    T2.Add(CalcTime((byte)WorkingArray[10], (byte)WorkingArray[11]));

                    T2 = Item.Value.DateTime;

                    TD1 = System.Convert.ToInt32(T2.Subtract(PreviousPoint.DateTime).TotalMilliseconds) / 100;

                    // Re-encoding also re-attaches this point's events, so events stay in the same
                    // packet as their point.
                    WritePoint(PointsBytes, Item.Value, PreviousPoint, TD1, FilteredEvents);
                    WorkingArray.AddRange(PointsBytes);
                }
                else
                {
                    WorkingArray.AddRange(PointsBytes);
                }

                PointsBytes.Clear();
                // Advancing PreviousPoint keeps each shift relative to the point just written,
                // which matches the decoder adding shifts one after another.
                PreviousPoint = Item.Value;
                T1 = PreviousPoint.DateTime;
            }
            // Flushes the last, partly filled packet, which holds at least its header here.
            if (WorkingArray.Count > 0) Ret.Add((byte[])WorkingArray.ToArray(typeof(byte)));

            return Ret;
        }
        #endregion

        #region Points
        /// <summary>
        /// Рубновидность GPSCollector.PackTrack
        /// </summary>
        /// <param name="Bytes">куда записать</param>
        /// <param name="Point">Точка</param>
        /// <param name="PrevPoint">Точка - относительно которой записать текущюю точку</param>
        /// <param name="TimeShift">Сдвиг относительно переданного в этом пакете времени (Данное передается в заголовке пакета)</param>
        /// <param name="FilteredEvents">Ивенты</param>
        private static void WritePoint(List<byte> Bytes, GPSPoint Point, GPSPoint PrevPoint, int TimeShift, List<GPSEventBase> FilteredEvents)
        {
            #region Логика ивента
            // Events are matched to this point by exact equality of the event location timestamp
            // and the point time; an event with no equal point time is never written.
            var res = FilteredEvents.Where(Ev => Ev.GPSLocation.DateTime == Point.DateTime);
            List<GPSEventBase> events = null;
            // The query is materialized while holding a lock on the shared event list.
            lock (FilteredEvents) events = res.ToList();
            #endregion
            // The count field is six bits wide, so counts above 63 are written as 63; the record's
            // first byte is 0xC0 ORed with it, e.g. 2 events give 0xC2.
            byte ByteEv = (events.Count > 0x3F) ? (byte)0x3F : Convert.ToByte(events.Count);


            //Смещение и кол-во событийов bit7 и bit6 == 1
            Bytes.Add(Convert.ToByte(0xC0 | ByteEv));
            // A width code byte (0, 1 or 2) comes before the shift, which follows in 1, 2 or 3
            // little-endian bytes; e.g. a shift of 300 is written as 0x01, 0x2C, 0x01, and
            // DecodeNaviPacket reads the low two bits of the code byte.
            if (TimeShift <= 255)
            {
                Bytes.Add(0x00);
                Bytes.Add(Convert.ToByte(TimeShift % 256));
            }
            else
                if ((TimeShift > 255) && (TimeShift <= 65535))
                {
                    Bytes.Add(0x01);
                    Bytes.Add(Convert.ToByte(TimeShift % 256));
                    Bytes.Add(Convert.ToByte((TimeShift >> 8) % 256));
                }
                else if (TimeShift > 65535)
                {
                    Bytes.Add(0x02);
                    Bytes.Add(Convert.ToByte(TimeShift % 256));
                    Bytes.Add(Convert.ToByte((TimeShift >> 8) % 256));
                    Bytes.Add(Convert.ToByte((TimeShift >> 16) % 256));
                }
            //Пишем данные
            Bytes.AddRange(VIPPackager.GetBytePoint(PrevPoint, Point));

            //Добавили события

            foreach (GPSEventBase Ev in events) Bytes.AddRange(EventToByte(Ev));
        }

        /// <summary>
        /// Разродовка ивента в последовательность байт для записи в пакет
        /// </summary>
        /// <param name="ev"></param>
        /// <returns></returns>
        private static byte[] EventToByte(GPSEventBase ev)
        {
            // The event type is looked up by the trimmed SensorGraphID in
            // GPSLogicalEventTypeEnum.EnumTypes and encoded as the code at the same index in
            // EnumTypeCodes; an ID not in the list gives index -1, and the array access throws.
            int TypeIndex = System.Array.IndexOf(GPSLogicalEventTypeEnum.EnumTypes, ev.SensorGraphID.Trim());
            // Mark events also carry their text: a four-byte length of TextValue from BitConverter
            // in machine byte order, followed by the text in Encoding.Default. All other events
            // are a single code byte.
            if (ev.SensorGraphID.Trim() == "Mark")
            {
                List<byte> Tmp = new List<byte>() { GPSLogicalEventTypeEnum.EnumTypeCodes[TypeIndex] };
                Tmp.AddRange(BitConverter.GetBytes(ev.TextValue.Length));
                Tmp.AddRange(System.Text.Encoding.Default.GetBytes(ev.TextValue));
                return Tmp.ToArray();
            }
            else
                return new byte[] { GPSLogicalEventTypeEnum.EnumTypeCodes[TypeIndex] };
        }

        #endregion

        #region Common

        /// <summary>
        /// Заголовок пакета
        /// </summary>
        private static byte HeadByte = 0x70;

        /// <summary>
        /// Сборка заголовка
        /// </summary>
        /// <param name="Point"></param>
        /// <returns></returns>
        private static byte[] Header(GPSPoint Point)
        {
            byte B1 = 0;
            byte B2 = 0;
            byte T = 0;

            // The first seven bytes are a fixed prefix with HeadByte at offset 4; DecodeNaviPacket
            // expects data starting at that byte and skips the two zero bytes after it.
            ArrayList WorkingArray = new ArrayList
            {
                ((byte)(0)/*56bit*/),
                ((byte)(0)/*48bit*/),
                ((byte)0x22/*40bit*/),//признак номер сообщения
                ((byte)0xE9 /*32bit*/),
                (HeadByte/*24bit*/),
                ((byte)0x00 /*16bit*/),
                ((byte)0x00 /*8bit*/)
            };
            //8bit
            WorkingArray.Add(SS(null, Point));
            //--
            //16 bit
            T = System.Convert.ToByte(Point.DateTime.Day / 10);
            // Day is stored as BCD: day 25 gives tens 2 and units 5, so 0x25, and CalcDate
            // reverses it.
            B1 = (byte)((T << 4) + ((byte)Point.DateTime.Day - (T * 10)));
            WorkingArray.Add(B1);
            //24 bit
            T = System.Convert.ToByte(Point.DateTime.Month / 10);
            B1 = (byte)((T << 4) + ((byte)Point.DateTime.Month - (T * 10)));
            // Month is stored as its plain value; because it is below 16 the high nibble is 0, so
            // CalcDate's BCD decoding returns the same month, e.g. 11 is 0x0B, read as 0*10+11.
            WorkingArray.Add((byte)Point.DateTime.Month);
            // Year follows as two bytes, low byte first.
            B1 = (byte)(Point.DateTime.Year >> 8);
            B2 = (byte)(Point.DateTime.Year - (B1 << 8));
            WorkingArray.Add(B2);
            WorkingArray.Add(B1);

            // Time of day is counted in two-second units and stored low byte first; 13:45:37 gives
            // 13*1800 + 45*30 + 18 = 24768, which CalcTime turns back into 13:45:36, so odd
            // seconds are lost.
            int p1 = Point.DateTime.Hour * 30 * 60 + Point.DateTime.Minute * 30 + Point.DateTime.Second / 2;
            B1 = (byte)(p1 >> 8);
            B2 = (byte)(p1 - (B1 << 8));
            WorkingArray.Add(B2);
            WorkingArray.Add(B1);

            //--
            WorkingArray.Add((byte)Point.GradusY);
            // The Y coordinate is written as a GradusY byte and a two-byte MinuteY, low byte
            // first; X follows in the same form, bringing the header to 20 bytes.
            B1 = (byte)(Point.MinuteY >> 8);
            B2 = (byte)(Point.MinuteY - (B1 << 8));
            WorkingArray.Add(B2);
            WorkingArray.Add(B1);

            WorkingArray.Add((byte)Point.GradusX);
            B1 = (byte)(Point.MinuteX >> 8);
            B2 = (byte)(Point.MinuteX - (B1 << 8));
            WorkingArray.Add(B2);
            WorkingArray.Add(B1);

            return (byte[])WorkingArray.ToArray(typeof(byte));
        }

        /// <summary>
        /// Знак широты долготы
        /// </summary>
        /// <param name="Previous"></param>
        /// <param name="Current"></param>
        /// <returns></returns>
        private static byte SS(GPSPoint Previous, GPSPoint Current)
        {
            // Header passes a null Previous, which gives a byte with bit 7 set, plus 0x20 when NS
            // is 'S' and 0x10 when WE is 'W', e.g. S and W give 0xB0. A non-null Previous yields
            // 0.
            if (Previous == null)
            {
                byte Ret0 = 0;
                if (Current == null) return 0;
                Ret0 = 0x80;
                if (Current.NS == 'S') Ret0 = (byte)(Ret0 + 0x20);
                if (Current.WE == 'W') Ret0 = (byte)(Ret0 + 0x10);
                return Ret0;
            }
            return 0;
        }

        #endregion

        #region Unpacking
        /// <summary>
        /// Декодирование пакета
        /// </summary>
        /// <param name="Data">пакет</param>
        /// <param name="Points">список точек в пакете</param>
        /// <param name="Events">события </param>
        /// <returns></returns>
        public static bool DecodeNaviPacket(byte[] Data, out SortedDictionary<DateTime, GPSPoint> Points, out GPSEventCollection Events)
        {
            // Both outputs are created before parsing, so after a caught failure the caller gets
            // whatever was decoded up to the error.
            Points = new SortedDictionary<DateTime, GPSPoint>();
            Events = new GPSEventCollection();
            int i = 0;
            int Y1 = 0, X1 = 0;
            
            try
            {
                // Data that does not start with HeadByte is not parsed, and the method still
                // returns true with empty collections.
                if (Data[i++] == HeadByte)
                {
                    i += 2; //Не самое приятное зрелище, но нет возможности сделать по-другому, ибо никто не поддержал пакет нормально.
                    byte SS = Data[i++];
                    // The year sits after day and month, so it is read ahead for CalcDate; i then
                    // moves past day, month and year.
                    int Temp = i + 2;
                    int tyear = (Data[Temp + 1] << 8) + Data[Temp];
                    DateTime Res = CalcDate(Data[i], Data[i + 1], tyear); i += 4;
                    Res = Res.Add(CalcTime(Data[i], Data[i + 1])); i += 2;
                    // The six coordinate bytes written by Header build the base point. It is not
                    // added to Points itself; only the records below are.
                    GPSPoint P = new GPSPoint(Data[i], Data[i + 1],
                                              Data[i + 2],
                                              Data[i + 3],
                                              Data[i + 4],
                                              Data[i + 5]);

                    if ((SS & 0x20) == 0) P.NS = 'N'; else P.NS = 'S';                         //Условия перенесены из скобок ибо сокращают негодные пробежки по циклу !
                    if ((SS & 0x10) == 0) P.WE = 'E'; else P.WE = 'W';
                    i += 6;

                    // Each pass reads one point record as written by WritePoint; reading past the
                    // end of Data throws and is caught below.
                    while (i < Data.Length)
                    {
                        // The event count is taken from the low five bits of the record's first
                        // byte.
                        byte EvCount = (byte)(Data[i] & 0x1F);
                        bool Evs = false;
                        if ((Data[i] & 0x20) == 1) Evs = true;
                        i++;
                        int YY1 = 0;
                        // The low two bits give the shift width: 0 for one byte, 1 for two, 2 for
                        // three, little-endian; any other value reads no shift bytes.
                        byte TimeZone = (byte)(Data[i] & 0x3);
                        i++;
                        if (TimeZone == 0)
                        {
                            YY1 = Data[i];
                            i++;
                        }
                        else if (TimeZone == 1)
                        {
                            YY1 = Data[i] + (256 * Data[i + 1]);
                            i += 2;
                        }
                        else if (TimeZone == 2)
                        {
                            YY1 = Data[i] + (Data[i + 1] << 8) + (Data[i + 2] << 16);
                            i += 3;
                        }
                        // Shifts are tenths of a second and build up on Res, so each timestamp is
                        // the header time plus all shifts so far; e.g. 25 adds 2.5 s.
                        Res = Res.AddSeconds(((double)(YY1)) / 10.0);//Перевели в секунды
                        SS = Data[i++];
                        // In the flag byte, bit 7 marks a position, bit 6 selects two-byte offsets
                        // instead of one-byte ones, bits 3 and 2 negate the Y and X offsets, and
                        // bits 5 and 4 give S and W.
                        if ((SS & 0x80) != 0)
                        {
                            if ((SS & 0x40) != 0)
                            {
                                Y1 = Data[i++];
                                Y1 += Data[i++] * 256;
                                X1 = Data[i++];
                                X1 += Data[i++] * 256;
                            }
                            else
                            {
                                Y1 = Data[i++];
                                X1 = Data[i++];
                            }
                            if ((SS & 0x08) != 0) Y1 *= -1;
                            if ((SS & 0x04) != 0) X1 *= -1;
                            // The new point is built from the previous point P and the signed
                            // offsets, so positions chain from the header point.
                            P = new GPSPoint(P, X1, Y1);
                            P.DateTime = Res;
                            if ((SS & 0x20) == 0) P.NS = 'N'; else P.NS = 'S';   //Условия перенесены из скобок ибо сокращают негодные пробежки по циклу !
                            if ((SS & 0x10) == 0) P.WE = 'E'; else P.WE = 'W';
                            // A repeated timestamp makes Add throw, which ends decoding with
                            // false.
                            Points.Add(Res, P);
                        }
                        //Теперь события
                        for (int j = 0; j < EvCount; j++)
                        {
                            // FromBytes advances i past each event, and null results are skipped;
                            // events of a record without the position flag attach to the last
                            // decoded point.
                            GPSEventBase EV = GPSEventBase.FromBytes(P, Data, ref i);
                            if (EV != null)
                            {
                                EV.GPSLocation = P;
                                Events.Add(EV);
                            }
                        }
                    }
                }
                return true;
            }
            catch
            {
                // Any exception, such as reading past the end of Data, becomes false.
                return false;
            }
        }
        /// <summary>
        /// Вычисление смещения во времени относительно отсчета
        /// </summary>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <returns></returns>
        private static TimeSpan CalcTime(byte b1, byte b2)
        {
            //Кол-во двухсекундных интервалов от начала дня
            int TempS = b2 << 8 | b1; int H = TempS / 1800; int T2 = (TempS - (H * 1800)); int MM = T2 / 30; int S = (T2 - (MM * 30)) * 2;
            // The two bytes form a little-endian count of two-second units, split into hours of
            // 1800 units and minutes of 30 units, with the remainder doubled into seconds.
            return new TimeSpan(H, MM, S);
        }
        /// <summary>
        /// Вычисление даты
        /// </summary>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        private static DateTime CalcDate(byte b1, byte b2, int year)
        {
            // Both bytes are read as BCD, tens in the high nibble and units in the low one; an
            // impossible day or month makes the DateTime constructor throw.
            int Day = ((b1 >> 4) * 10) + (b1 & 0xF);
            int Month = ((b2 >> 4) * 10) + (b2 & 0xF);
            return new DateTime(year, Month, Day);
        }
        #endregion
    }
}
