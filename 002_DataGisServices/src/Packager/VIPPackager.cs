/*
 * Encodes time-ordered GPS points into the VIP binary blocks that ParsedGPSPackage decodes, and
 * converts single points to and from a text fire point form and a six-byte coordinate form.
 * PackTrack and PackFlyArea open a block with InitNewBlockPack, which writes the first point
 * absolutely. Both then append one record per time slot: a single zero byte for an empty slot, or
 * a GetBytePoint delta from the last written point. The static constructor fills the tables that
 * both packers check. SynchronizeGPSTime keeps the first time of the current block in an instance
 * field between points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Services.Packager
{
    public class VIPPackager
    {
        #region Конструкторы и статические поля классов


        /// <summary>
        /// HashFrequency maps an interval in seconds to its 4-bit code from 0 to 15. The decoder's
        /// arrF lists the same intervals by code.
        /// </summary>
        static VIPPackager()
        {
            HashFrequency = new Dictionary<int, byte>();
            HashFrequency.Add(1, 0);
            HashFrequency.Add(2, 1);
            HashFrequency.Add(4, 2);
            HashFrequency.Add(8, 3);
            HashFrequency.Add(10, 4);
            HashFrequency.Add(16, 5);
            HashFrequency.Add(20, 6);
            HashFrequency.Add(30, 7);
            HashFrequency.Add(60, 8);
            HashFrequency.Add(90, 9);
            HashFrequency.Add(120, 10);
            HashFrequency.Add(240, 11);
            HashFrequency.Add(480, 12);
            HashFrequency.Add(900, 13);
            HashFrequency.Add(1800, 14);
            HashFrequency.Add(3600, 15);
            // HashPacketLen keys are the block lengths in bytes that PackTrack accepts.
            HashPacketLen = new Dictionary<int, byte>();
            HashPacketLen.Add(32, 0);
            HashPacketLen.Add(64, 1);
            HashPacketLen.Add(128, 2);
            HashPacketLen.Add(256, 3);
            HashPacketLen.Add(384, 4);
            HashPacketLen.Add(512, 5);
            HashPacketLen.Add(786, 6);
            HashPacketLen.Add(1024, 7);
            // 20 ms is the largest millisecond offset that SynchronizeGPSTime corrects.
            TimeSynchronizeAccuracy = new TimeSpan(0, 0, 0, 0, 20);
        }


        #endregion Конструкторы и статические поля классов


        #region Методы упаковки

        /// <summary>
        /// Writes the 14 bytes that open a block, in this order: PID 104, a count placeholder, the
        /// frequency code, the start record byte, day, month, and the time of day in two bytes.
        /// Then come GradusY with a little-endian MinuteY word and GradusX with a little-endian
        /// MinuteX word. A FrequencyInSeconds missing from HashFrequency makes the lookup throw.
        /// </summary>
        private static List<byte> InitNewBlockPack(GPSPoint P, int FrequencyInSeconds)
        {           
            // Index 1 stays 0 here. The packers overwrite it with the running record count, which
            // lands at CurPack[5] or list[9] once their 4- or 8-byte prefixes are added.
            List<byte> Pack = new List<byte>() { 104, 0, HashFrequency[FrequencyInSeconds], CreateStartSS(P) };

            //Формируем ДД ММ ЧЧ
            byte bByte;
            // The day is written in BCD: day 25 gives tens 2 and byte (2 << 4) + 5 = 0x25, which
            // CalcDate reads back as 25.
            byte byte1 = (byte)(Convert.ToByte(P.DateTime.Day / 10));
            bByte = (byte)((byte1 << 4) + (P.DateTime.Day - (byte1 * 10)));
            Pack.Add(bByte);
            byte1 = (byte)(Convert.ToByte(P.DateTime.Month / 10));
            bByte = (byte)((byte1 << 4) + (P.DateTime.Month - (byte1 * 10)));
            Pack.Add((byte)P.DateTime.Month);

            #region ТЧЧ

            // Seconds are halved, so odd seconds are lost. For example, 12:34:56 gives 12*1800 +
            // 34*30 + 28 = 22648, written as low byte 120 then high byte 88.
            Int32 bInt = (Int32)P.DateTime.Hour * 1800 + P.DateTime.Minute * 30 + P.DateTime.Second / 2;
            bByte = (byte)(bInt >> 8);
            byte1 = (byte)(bInt - (bByte << 8));
            Pack.Add(byte1);
            Pack.Add(bByte);

            #endregion 
 
            // Degree bytes keep only the low 8 bits. Minute words go low byte first, the order
            // ParsedGPSPackage reads them in.
            Pack.Add((byte)P.GradusY);
            bByte = (byte)(P.MinuteY >> 8);
            byte1 = (byte)(P.MinuteY - (bByte << 8));
            Pack.Add(byte1);
            Pack.Add(bByte);

            Pack.Add((byte)P.GradusX);
            bByte = (byte)(P.MinuteX >> 8);
            byte1 = (byte)(P.MinuteX - (bByte << 8));
            Pack.Add(byte1);
            Pack.Add(bByte);
   
            return Pack;
        }

        /// <summary>
        /// Returns 3 or 5 bytes: a CreateSS record byte, then the absolute Y and X deltas. Each
        /// delta takes one byte when both fit in 255, otherwise two little-endian bytes. Deltas are
        /// current minus last, with a degree change counted as 60000 minute units.
        /// </summary>
        internal static List<byte> GetBytePoint(GPSPoint LastPoint, GPSPoint CurrentPoint)
        {
            List<byte> retLst = new List<byte>();
            int dX = 0;
            int dY = 0;
            Byte SS = 0;
            // Example: last point at 10 degrees 59990, current at 11 degrees 10. That gives bX =
            // -1 and bY = 59980 - 60000 = -20, so dX = 20.
            Int32 bX = LastPoint.GradusX - CurrentPoint.GradusX;
            Int32 bY = LastPoint.MinuteX - CurrentPoint.MinuteX;
            if (bX > 0) bY = bY + 60000;
            if (bX < 0) bY = bY - 60000;
            dX = -bY;

            Int32 bX1 = LastPoint.GradusY - CurrentPoint.GradusY;
            Int32 bY1 = LastPoint.MinuteY - CurrentPoint.MinuteY;
            if (bX1 > 0) bY1 = bY1 + 60000;
            if (bX1 < 0) bY1 = bY1 - 60000;
            dY = -bY1;

            // CreateSS gets the signed deltas so it can set the sign bits before Math.Abs drops
            // the signs.
            SS = CreateSS(CurrentPoint, dX, dY);
            dX = Math.Abs(dX);
            dY = Math.Abs(dY);
            if ((SS & 64) != 0)
            {
                retLst.Add(SS);
                // Example: dY = 300 gives high byte 1 and low byte 44, and the decoder rebuilds 44
                // + 1*256.
                Byte temp = (Byte)(dY >> 8);
                Byte FB = (Byte)((Byte)dY - (temp << 8));
                retLst.Add(FB);
                retLst.Add(temp);

                temp = (Byte)(dX >> 8);
                FB = (Byte)((Byte)dX - (temp << 8));
                retLst.Add(FB);
                retLst.Add(temp);
            }
            else
            { 
                retLst.Add(SS);
                retLst.Add((byte)dY);               
                retLst.Add((byte)dX);


            }
            return retLst;
        }

        /// <summary>
        /// Bit 128 marks a record that carries coordinates, bit 32 a southern point and bit 16 a
        /// western one; a null point yields 0.
        /// </summary>
        private static byte CreateStartSS(GPSPoint GP)
        {
            byte RetSS = 0;
            if ((GP as Geometry) == null) return 0;
            RetSS = 128;
            if (GP.NS == 83) RetSS = (byte)(RetSS + 32);
            if (GP.WE == 87) RetSS = (byte)(RetSS + 16);
            return RetSS;
        }

        /// <summary>
        /// Adds to the start bits: 64 when either delta exceeds 255, 8 for a negative Y delta and 4
        /// for a negative X delta. Example: dX = -300 and dY = 10 on a northern, eastern point give
        /// 128 + 64 + 4 = 196.
        /// </summary>
        private static byte CreateSS(GPSPoint GP, int dX, int dY)
        {
            byte RetSS = 0;
            if ((GP as Geometry) == null) return 0;
            RetSS = 128;
            if (Math.Abs(dX) > 255 || Math.Abs(dY) > 255) RetSS = (byte)(RetSS + 64);
            if (GP.NS == 83) RetSS = (byte)(RetSS + 32);
            if (GP.WE == 87) RetSS = (byte)(RetSS + 16);
            if (dY < 0) RetSS = (byte)(RetSS + 8);
            if (dX < 0) RetSS = (byte)(RetSS + 4);
            return RetSS;
        }

        /// <summary>
        /// Splits the points into track blocks no longer than BlockLenghtInBytes, each with at most
        /// 255 records. Each block starts with route, block, 34 and 233, followed by
        /// InitNewBlockPack. RouteNumber and BlockNumber give the first numbers and on return hold
        /// the numbers for the next block. An empty dictionary returns null, and an interval or
        /// length missing from the tables throws ArgumentException.
        /// </summary>
        public List<byte[]> PackTrack(SortedDictionary<DateTime, GPSPoint> Points, int FrequencyInSeconds, int BlockLenghtInBytes, ref int RouteNumber, ref int BlockNumber)
        {
            List<List<byte>> AllBlocks = new List<List<byte>>();
            bool NewBlockNeed = true;
            if (Points.Count == 0) return null;
            try
            {
                Byte b = HashFrequency[FrequencyInSeconds];
                b = HashPacketLen[BlockLenghtInBytes];
            }
            catch 
            { 
                throw new ArgumentException("Проверьте FrequencyInSeconds или BlockLeght!");
            }

            GPSPoint CurPoint = null;
            GPSPoint LastRoutePoint = null;           
            // Only the low byte of each passed number is used.
            Byte blRoute = (byte)RouteNumber;
            Byte blBlock = (byte)BlockNumber;
            Int32 PointCountInBlock = 1;
            // The record count is stored in one byte at index 5, so 255 is its limit.
            int MaxPointCount = 255;

            DateTime dtPointInterval = DateTime.MinValue;
            LastRoutePoint = Points.First().Value;
            List<byte> CurPack = null;
            foreach (KeyValuePair<DateTime,GPSPoint> kvp in Points)
            {
                // Milliseconds are aligned to the time recorded when the block opened, so that
                // points can equal a slot time exactly.
                SynchronizeGPSTime(kvp.Value, NewBlockNeed);
                if (NewBlockNeed)
                {
                    AllBlocks.Add(new List<byte>());
                    CurPack = AllBlocks[AllBlocks.Count - 1];
                    CurPack.Add(blRoute);
                    CurPack.Add(blBlock);
                    CurPack.Add(34);
                    CurPack.Add(233);
                    // The absolute start is LastRoutePoint: the first point for the first block,
                    // afterwards the point that ended the previous block.
                    CurPack.AddRange(InitNewBlockPack(LastRoutePoint, FrequencyInSeconds));
                    dtPointInterval = LastRoutePoint.DateTime.AddSeconds(FrequencyInSeconds);
                    // Block numbers run from 1 to 255. After 255 the byte wraps to 0, which
                    // becomes 1, and the route number moves on by one.
                    blBlock++;
                    PointCountInBlock = 1;
                    if (blBlock == 0)
                    {
                        blBlock = 1;
                        blRoute++;
                    }
                    NewBlockNeed = false;
                }

                // The first point only seeds CurPoint, since it is already written as the block
                // start.
                if (CurPoint == null)
                {
                    CurPoint = kvp.Value;
                }
                else if (CurPoint != null)
                {
                    List<byte> ret = null;
                    // Slots fall at the start time plus multiples of the frequency. A point before
                    // the next slot is dropped; a later one fills each passed slot with a zero
                    // byte until its own. Example at 10 s from 12:00:00: a point at 12:00:25
                    // writes zeros for :10 and :20 and is dropped, then a point at 12:00:30 is
                    // written as a delta from the start.
                    if (kvp.Value.DateTime >= dtPointInterval)
                    {
                        bool work = true;
                        while (work)
                        {
                            if (kvp.Value.DateTime < dtPointInterval)
                                work = false;
                            else
                            {
                                if (kvp.Value.DateTime == dtPointInterval)
                                {
                                    ret = VIPPackager.GetBytePoint(CurPoint, kvp.Value);
                                    work = false;
                                }
                                else
                                {
                                    ret = new List<byte>();
                                    ret.Add(0);
                                    work = true;
                                }
                                if (ret.Count == 1 || ret.Count == 3 || ret.Count == 5)
                                {
                                    // A record that would pass the length limit is not written;
                                    // the point becomes the start of a new block opened at the
                                    // next point.
                                    if (CurPack.Count + ret.Count <= BlockLenghtInBytes)
                                    {
                                        CurPack.AddRange(ret);
                                        //Если не время сохранить новую АС (SS = 0)
                                        if (ret.Count != 1) CurPoint = kvp.Value;
                                        // The count covers all records so far, empty slots
                                        // included, which is what the decoder reads as fFP.
                                        CurPack[5] = (byte)PointCountInBlock; //Изменяем количество значимых точек на текущую длину
                                        PointCountInBlock++;
                                        if (PointCountInBlock > MaxPointCount)
                                        {
                                            // After 255 records, the point just written also
                                            // becomes the absolute start of the next block.
                                            CurPoint = LastRoutePoint = kvp.Value;
                                            NewBlockNeed = true;
                                            work = false;
                                        }
                                    }
                                    else
                                    {
                                        CurPoint = LastRoutePoint = kvp.Value;
                                        NewBlockNeed = true;
                                    }
                                }
                                dtPointInterval = dtPointInterval.AddSeconds(FrequencyInSeconds);
                            }
                        }
                    }
                }
            }

            List<byte[]> allBytes = new List<byte[]>();
            foreach (List<byte> bts in AllBlocks)
            {
                allBytes.Add(bts.ToArray());
            }
            // The counters go back to the caller already advanced past the last block opened.
            RouteNumber = blRoute;
            BlockNumber = blBlock;
            return allBytes;
        }

        /// <summary>
        /// Builds one fly area block of at most 1024 bytes and 255 records, and replaces the passed
        /// FrequencyInSeconds. Intervals are tried in HashFrequency's enumeration order, skipping 1
        /// second. The first interval whose packing covers every point without reaching either
        /// limit is kept. If an attempt reaches a limit, a new list starts with the next interval;
        /// if 3600 still reaches one, that truncated attempt is returned. Fewer than 3 points give
        /// null.
        /// </summary>
        public List<byte> PackFlyArea(SortedDictionary<DateTime, GPSPoint> Points, int FrequencyInSeconds)
        {

            List<byte> list = null;
            bool stop = true;
            // stop is true while an interval still has to be tried. It is cleared when an attempt
            // starts and set again only when that attempt reaches a limit.
            foreach (KeyValuePair<int, byte> kvp in VIPPackager.HashFrequency)
            {
                if (!stop)
                {
                    break;
                }
                if (kvp.Key != 1)
                {
                    stop = false;
                    FrequencyInSeconds = kvp.Key;
                    
                    list = new List<byte>();
                    if (Points.Count < 3)
                    {
                        return null;
                    }
                    try
                    {
                        byte b = VIPPackager.HashFrequency[FrequencyInSeconds];
                    }
                    catch
                    {
                        throw new ArgumentException("Проверьте FrequencyInSeconds!");
                    }
                    int maxPackLength = 1024;
                    GPSPoint curPoint = null;
                    int pointCountInBlock = 1;
                    int maxPointCount = 255;
                    DateTime dtPointInterval = DateTime.MinValue;
                    // The block gets an eight-byte prefix: two zero bytes, 0x22 and 0xea (34 and
                    // 234), then four 0x30 bytes. This puts the PID at offset 8, where
                    // ParsedGPSPackage looks for type 234.
                    list.Add(0);
                    list.Add(0);
                    list.Add(0x22);
                    list.Add(0xea);
                    list.Add(0x30);
                    list.Add(0x30);
                    list.Add(0x30);
                    list.Add(0x30);
                    list.AddRange(VIPPackager.InitNewBlockPack(Points.First<KeyValuePair<DateTime, GPSPoint>>().Value, FrequencyInSeconds));
                    dtPointInterval = Points.First<KeyValuePair<DateTime, GPSPoint>>().Value.DateTime.AddSeconds((double)FrequencyInSeconds);
                    foreach (KeyValuePair<DateTime, GPSPoint> kvpPoint in Points)
                    {
                        if (stop)
                        {
                            break;
                        }
                        if (curPoint == null)
                        {
                            curPoint = kvpPoint.Value;
                        }
                        else if (curPoint != null)
                        {
                            List<byte> ret = null;
                            // Slots are matched against the dictionary keys here, not the point
                            // times, and no millisecond alignment is done.
                            if (kvpPoint.Key >= dtPointInterval)
                            {
                                bool work = true;
                                while (work)
                                {
                                    if (kvpPoint.Key < dtPointInterval)
                                    {
                                        work = false;
                                    }
                                    else
                                    {
                                        if (kvpPoint.Key == dtPointInterval)
                                        {
                                            ret = VIPPackager.GetBytePoint(curPoint, kvpPoint.Value);
                                            work = false;
                                        }
                                        else
                                        {
                                            ret = new List<byte>();
                                            ret.Add(0);
                                            work = true;
                                        }
                                        if (ret.Count == 1 || ret.Count == 3 || ret.Count == 5)
                                        {
                                            if (list.Count + ret.Count <= maxPackLength)
                                            {
                                                list.AddRange(ret);
                                                if (ret.Count != 1)
                                                {
                                                    curPoint = kvpPoint.Value;
                                                }
                                                // list[9] is the InitNewBlockPack count byte after
                                                // the 8-byte prefix.
                                                list[9] = (byte)pointCountInBlock;
                                                pointCountInBlock++;
                                                if (pointCountInBlock > maxPointCount)
                                                {
                                                    // In both limit cases the break leaves only the slot
                                                    // loop. The stop check at the top of the point loop
                                                    // then ends the attempt, and the outer loop moves on
                                                    // to the next interval.
                                                    stop = true;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                stop = true;
                                                break;
                                            }
                                        }
                                        dtPointInterval = dtPointInterval.AddSeconds((double)FrequencyInSeconds);
                                    }
                                }
                            }
                        }
                    }
                    // 0xe10 is 3600, the largest interval in the table.
                    if (kvp.Key == 0xe10)
                    {
                        break;
                    }
                }
            }
            return list;
        }
        #endregion
        #region Параметры и переменные

        /// <summary>
        ///	Время первой точки в блоке
        /// </summary>
        private DateTime _firstDateTimeInBlock = DateTime.MinValue;

        /// <summary>
        ///	Время синхронизации Gps 
        /// </summary>
        public static TimeSpan TimeSynchronizeAccuracy { get; set; }

        /// <summary>
        ///	Словарь, использующийся при расчете кода частоты
        /// </summary>
        private static Dictionary<Int32, Byte> HashFrequency;

        /// <summary>
        ///	Словарь, использующийся при расчетедлины пакета
        /// </summary>
        private static Dictionary<Int32, Byte> HashPacketLen;
   

        #endregion
        #region Методы класса

        /// <summary>
        /// When a block opens, the point's time becomes the reference. Otherwise, a millisecond
        /// difference of at most TimeSynchronizeAccuracy is removed from the point, which is
        /// changed in place and also returned. Example with the 20 ms limit and a reference at
        /// .000: a point at .015 becomes .000, while one at .030 keeps its time. Only the
        /// Millisecond parts are compared, so .990 against .000 differs by 990 and is left alone.
        /// </summary>
        public GPSPoint SynchronizeGPSTime(GPSPoint pnt, bool clear)
        {
            if (clear)
            {
                _firstDateTimeInBlock = pnt.DateTime;
            }
            else
            {
                int dif = pnt.DateTime.Millisecond - _firstDateTimeInBlock.Millisecond;
                if (dif != 0)
                {
                    if (Math.Abs(dif) <= TimeSynchronizeAccuracy.TotalMilliseconds)
                    {
                        pnt.DateTime = pnt.DateTime.AddMilliseconds(-dif);
                    }
                }
            }
            return pnt;
        }


        #endregion

        #region Методы упаковки и распаковки

        /// <summary>
        /// Writes the point as text after the prefix 0, 0, 34, 235. Latitude comes first as degrees
        /// and minutes followed by N or S, then longitude the same way followed by E or W. Day,
        /// month, two-digit year, hour, minute and second follow, two digits each. Each character
        /// becomes one byte by its code, and a null point returns null.
        /// </summary>
        public byte[] PackFirePoint(GPSPoint P)
        {
            string strP = "";
            if ((P as Geometry) == null) return null;
            strP = strP + FirePointPackagerDecToGMS(P.Latitude);            
            // Any NS value other than 'N' is written as S; WE likewise falls back to W.
            if (P.NS == 78) strP = strP + "N";
            else
                strP = strP + "S";
            strP = strP + FirePointPackagerDecToGMS(P.Longitude);
            if (P.WE == 69) strP = strP + "E";
            else
                strP = strP + "W";
            string renum = Convert.ToString(P.DateTime.Day);
            if (renum.Length == 1) strP = strP + "0" + renum;
            else
                strP = strP + renum;
            renum = Convert.ToString(P.DateTime.Month);
            if (renum.Length == 1) strP = strP + "0" + renum;
            else
                strP = strP + renum;
            renum = Convert.ToString(P.DateTime.Year);
            // Only the last two year digits are kept, and UnPackFirePoint puts 20 in front of
            // them.
            renum = renum.Substring(renum.Length - 2, 2);
            if (renum.Length == 1) strP = strP + "0" + renum;
            else
                strP = strP + renum;
            renum = Convert.ToString(P.DateTime.Hour);
            if (renum.Length == 1) strP = strP + "0" + renum;
            else
                strP = strP + renum;
            renum = Convert.ToString(P.DateTime.Minute);
            if (renum.Length == 1) strP = strP + "0" + renum;
            else
                strP = strP + renum;
            renum = Convert.ToString(P.DateTime.Second);
            if (renum.Length == 1) strP = strP + "0" + renum;
            else
                strP = strP + renum;
            
            byte[] retByte = new byte[4 + strP.Length];
            retByte[0] = 0;
            retByte[1] = 0;
            retByte[2] = 34;
            retByte[3] = 235;
            for (int i = 0; i <= strP.Length - 1; i++) retByte[i + 4] = (byte)strP[i];

            return retByte;
        }

        /// <summary>
        /// Writes the integer degrees followed by the fraction times 60 as minutes, so 55.5 gives
        /// 55 followed by 30.000.
        /// </summary>
        private string FirePointPackagerDecToGMS(double Dec)
        {
            string RetStr = Convert.ToString((int)Dec);
            double DecMin = (Dec % 1);
            DecMin = DecMin * 60;
            return RetStr + FirePointPackagerMinRound(DecMin);
        }

        /// <summary>
        /// Rounds to three decimals and adds a leading 0 below 10. A comma decimal separator is
        /// replaced by a period, and zeros pad the result to six characters: 5.25 gives 05.250 and
        /// 30 gives 30.000.
        /// </summary>
        private string FirePointPackagerMinRound(double Val)
        {
            string strVal;
            if (Val >= 10) strVal = Convert.ToString(Math.Round(Val, 3));
            else
                strVal = "0" + Convert.ToString(Math.Round(Val, 3));
            if (strVal.IndexOf(",", 0, strVal.Length) == -1) { if (strVal.IndexOf('.') == -1) strVal = strVal + "."; }
            else
            {
                string[] arrVal = strVal.Split(new char[] { ',' });
                strVal = arrVal[0] + "." + arrVal[1];
            }
            for (int i = strVal.Length; i < 6; i++) strVal = strVal + "0";
            return strVal;
        }

        /// <summary>
        /// Parses the text PackFirePoint writes, after dropping the 4-byte prefix. Latitude is read
        /// up to N or S and longitude up to E or W, and exactly 12 date and time characters must
        /// follow. Otherwise, or if any date part fails to convert, null is returned.
        /// </summary>
        public GPSPoint UnPackFirePoint(byte[] bts)
        { 
            byte[] tempBytes = new byte[bts.Length - 4];
            Array.Copy(bts, 4, tempBytes, 0, bts.Length - 4);
            string strP = Encoding.Default.GetString(tempBytes);
            GPSPoint ret = null;
            double w1 = 0;
            double w2 = 0;
            char NS = 'A';
            char WE = 'A';
            DateTime dtOut = default(DateTime);
            int i;

            string s = "";
            int pos = 0;
            bool IsData = false;
            for (i = pos; i <= strP.Length - 1; i++)
            {
                if ((strP[i] == 78) || (strP[i] == 83))
                {
                    string sPart2 = s;
                    string sPart1 = "";
                    // The comma position gives the degree width, because minutes keep two integer
                    // digits: in 5530,000 the comma sits at index 4, so degrees are 55 and minutes
                    // are the rest. w1 is degrees plus minutes divided by 60.
                    if (s[3] == ',')
                    {
                        sPart1 = s.Substring(1, s.Length - 1);
                        sPart2 = s.Substring(0, 1);
                    }
                    if (s[4] == ',')
                    {
                        sPart1 = s.Substring(2, s.Length - 2);
                        sPart2 = s.Substring(0, 2);
                    }

                    if (s[5] == ',')
                    {
                        sPart1 = s.Substring(3, s.Length - 3);
                        sPart2 = s.Substring(0, 3);
                    }
                    w1 = Convert.ToDouble(sPart2) + Convert.ToDouble(sPart1) / 60;
                    NS = strP[i];
                    i++;
                    IsData = true;
                    break;
                }
                else
                {
                    // Periods are turned into commas as the characters are collected.
                    if (strP[i] != 46) s = s + strP[i].ToString();
                    else s = s + ",";
                }
            }

            if (IsData)
            {
                IsData = false;
                s = "";
                for (; i <= strP.Length - 1; i++)
                {
                    if ((strP[i] == 69) || (strP[i] == 87))
                    {
                        string sPart2 = s;
                        string sPart1 = "";
                        if (s[3] == ',')
                        {
                            sPart1 = s.Substring(1, s.Length - 1);
                            sPart2 = s.Substring(0, 1);
                        }
                        if (s[4] == ',')
                        {
                            sPart1 = s.Substring(2, s.Length - 2);
                            sPart2 = s.Substring(0, 2);
                        }

                        if (s[5] == ',')
                        {
                            sPart1 = s.Substring(3, s.Length - 3);
                            sPart2 = s.Substring(0, 3);
                        }
                        w2 = Convert.ToDouble(sPart2) + Convert.ToDouble(sPart1) / 60;
                        WE = strP[i];
                        i++;
                        IsData = true;
                        break;
                    }
                    else
                    {
                        if (strP[i] != 46) s = s + strP[i].ToString();
                        else s = s + ",";
                    }
                }
            }

            
            if (IsData)
            {
                IsData = false;
                // The remaining text must be exactly 12 characters: DDMMYYhhmmss.
                if (i == strP.Length - 12)
                {
                    try
                    {
                        s = "";
                        s = s + strP[i].ToString() + strP[i + 1].ToString();
                        int day = Convert.ToInt16(s);

                        s = "";
                        s = s + strP[i + 2].ToString() + strP[i + 3].ToString();
                        int month = Convert.ToInt16(s);

                        s = "";
                        s = s + strP[i + 4].ToString() + strP[i + 5].ToString();
                        s = "20" + s;
                        int year = Convert.ToInt16(s);


                        s = "";
                        s = s + strP[i + 6].ToString() + strP[i + 7].ToString();
                        int hor = Convert.ToInt16(s);

                        s = "";
                        s = s + strP[i + 8].ToString() + strP[i + 9].ToString();
                        int min = Convert.ToInt16(s);

                        s = "";
                        s = s + strP[i + 10].ToString() + strP[i + 11].ToString();
                        int sec = Convert.ToInt16(s);
                        dtOut = new DateTime(year, month, day);
                        TimeSpan tsLocalTimeShift;
                        tsLocalTimeShift = new TimeSpan(hor, min, sec);
                        dtOut = dtOut.Add(tsLocalTimeShift);
                        IsData = true;
                    }
                    catch
                    {
                        IsData = false;
                    }
                }
            }
            if (IsData)
            {
                ret = new GPSPoint(w1, w2);
                ret.NS = NS;
                ret.WE = WE;
                ret.DateTime = dtOut;
            }
            return ret;
        }

        /// <summary>
        /// Writes six bytes: GradusY, MinuteY low and high, GradusX, MinuteX low and high. A null
        /// point gives null.
        /// </summary>
        public static byte[] PackMobisPoint(GPSPoint pnt)
        {
            if ((pnt as Geometry) != null)
            {
                List<byte> retBytes = new List<byte>();
                byte bByte = 0;
                byte byte1 = 0;

                //Расчитываем бинарный координат (градус, минута, cекунда)
                retBytes.Add((byte)pnt.GradusY);
                byte1 = (byte)(pnt.MinuteY >> 8);
                bByte = (byte)(pnt.MinuteY - (byte1 << 8));
                retBytes.Add(bByte);
                retBytes.Add(byte1);
                retBytes.Add((byte)pnt.GradusX);
                byte1 = (byte)(pnt.MinuteX >> 8);
                bByte = (byte)(pnt.MinuteX - (byte1 << 8));
                retBytes.Add(bByte);
                retBytes.Add(byte1);
                return retBytes.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Reads bytes 1 to 6 and skips byte 0, so the six coordinate bytes must start at index 1.
        /// </summary>
        public static Data.Gis.Model.BaseObject.GPSPoint UnPackMobisPoint(byte[] bts)
        {
            return new Data.Gis.Model.BaseObject.GPSPoint(bts[1], bts[2], bts[3], bts[4], bts[5], bts[6]);
        }

        /// <summary>
        /// Wraps the bytes in a GPSPackage with an empty header and lets ParsedGPSPackage decode
        /// them. Returns every slot, nulls included, or null when no end point was decoded.
        /// </summary>
        public static List<GPSPoint> UnPackVIPRoute(byte[] bts)
        {
            GPSPackage pack = new GPSPackage(new HeadPackage("", 0, 0), bts);
            ParsedGPSPackage parsedPack = new ParsedGPSPackage(pack.Pack);
            // The constructor has already parsed once; this call parses again by PID and
            // overwrites the results.
            parsedPack.ParserPackadge();
            if (parsedPack.LastPoint != null)
            {
                return parsedPack.GetPoints();
            }
            return null;
        }
        #endregion

    }
}
