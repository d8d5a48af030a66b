/*
 * Decodes one VIP position block, in the layout VIPPackager writes, into GPSPoint objects. The
 * constructor stores the bytes and runs ParserPID68h at once. That parser reads the header, the
 * slot count and the frequency code, then an absolute start point, then one record per time slot
 * with signed coordinate deltas. ParserPackadge picks a parser by the PID byte and reruns it over
 * the same bytes, refilling the fields that the properties and GetPoints read.
 */
using System;
using System.Collections.Generic;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Services.Packager
{
    public class ParsedGPSPackage
    {
        private byte[] package;

        #region Поля 

        /// <summary>
        /// PID byte that ParserPackadge reads from offset 4, or from offset 8 for a type 234 block.
        /// </summary>
        private byte fPID;

        /// <summary>
        /// Number of slot records after the start point. It is one byte, so 0 to 255, and the
        /// points array holds one entry more.
        /// </summary>
        private byte fFP;

        private byte fFT;
        /// <summary>
        /// Seconds between slots, looked up in arrF by the code in fFP's neighbour fFT.
        /// </summary>
        private int dFT;
        private GPSPoint startPoint;

        private GPSPoint endPoint;

        /// <summary>
        /// Index 0 is the start point; slots whose record byte lacks bit 128 stay null.
        /// </summary>
        private GPSPoint[] points;

        public int lastDx;
        public int lastDy;


        #endregion
        #region Конструкторы

        public ParsedGPSPackage()
        { 
            
        }

        public ParsedGPSPackage(byte[] pack)
        {
            this.package = pack;
            this.ParserPID68h();
        }

        #endregion

        #region Свойства 

        public byte PID
        {
            get { return this.fPID; }
        }

        public GPSPoint FirstPoint
        {
            get { return this.startPoint; }
        }

        public GPSPoint LastPoint
        {
            get { return this.endPoint; }
        }

        public int PointsCount
        {
            get { return this.fFP; }
        }

        public byte RouteNumber { get; private set; }

        public byte BlockNumber { get; private set; }

        public byte TypeNumber { get; private set; }
        #endregion

        #region Методы

        private bool ParserPID47h()
        {
            bool errors = true;
            
            return errors;
        }

        private bool ParserPID68h()
        {
            // The index is the 4-bit frequency code, in the same order as
            // VIPPackager.HashFrequency, so both must change together; code 7 gives 30 seconds.
            int[] arrF = new int[] { 1, 2, 4, 8, 10, 16, 20, 30, 60, 90, 120, 240, 480, 900, 1800, 3600 };

            // Bytes 0, 1 and 3 are the route, block and type that PackTrack writes in its block
            // prefix.
            RouteNumber = package[0];
            BlockNumber = package[1];
            TypeNumber = package[3];
            int PackStartIndex = 0;
            // Type 233 has a 4-byte prefix plus the PID byte, so data starts at 5. Type 234 has an
            // 8-byte prefix plus the PID, so it starts at 9. Any other type starts at 0.
            if (TypeNumber == 233) PackStartIndex = 5;
            else if (TypeNumber == 234) PackStartIndex = 9;


            // True means the parse finished. The catch turns any exception, such as reading past a
            // short array, into false and keeps whatever fields were already set.
            bool errors = true;
            try
            {
                fFP = this.package[PackStartIndex++];
                fFT = this.package[PackStartIndex++];
                dFT = arrF[fFT];
                Byte SS = this.package[PackStartIndex++];
                // Two BCD bytes give day and month in the current year; two more bytes add the
                // time of day in 2-second steps.
                DateTime dtPointInterval = ParsedGPSPackage.CalcDate(this.package[PackStartIndex++], this.package[PackStartIndex++]);
                dtPointInterval = dtPointInterval.Add(ParsedGPSPackage.CalcTime(this.package[PackStartIndex++], this.package[PackStartIndex++]));
                // Six bytes in the order InitNewBlockPack writes them: GradusY, MinuteY low and
                // high, then GradusX, MinuteX low and high.
                this.startPoint = new GPSPoint(this.package[PackStartIndex++], this.package[PackStartIndex++], this.package[PackStartIndex++], this.package[PackStartIndex++], this.package[PackStartIndex++], this.package[PackStartIndex++]);
                this.startPoint.DateTime = dtPointInterval;
                // endPoint shares the start object, so the hemisphere letters set next apply to
                // both until a later point replaces it.
                this.endPoint = this.startPoint;
                if ((SS & 32) == 0) this.startPoint.NS = (char)78;
                else this.startPoint.NS = (char)83;
                if ((SS & 16) == 0) this.startPoint.WE = (char)69;
                else this.startPoint.WE = (char)87;

                this.points = new GPSPoint[this.fFP + 1];
                this.points[0] = this.startPoint;
                dtPointInterval = this.points[0].DateTime;
                GPSPoint point2 = this.points[0];
                for (int i = 1; i <= this.fFP; i++)
                {
                    dtPointInterval = dtPointInterval.AddSeconds(this.dFT);

                    SS = this.package[PackStartIndex++];
                    // A record byte without bit 128 is a one-byte empty slot: nothing more is read
                    // and the slot stays null, though its time still advances.
                    if ((SS & 128) != 0)
                    {
                        Int32 deltaY;
                        Int32 deltaX;
                        // Bit 64 means two-byte little-endian deltas, Y before X. For example, 44
                        // then 1 gives 44 + 256 = 300.
                        if ((SS & 64) != 0)
                        {
                            deltaY = this.package[PackStartIndex++];
                            deltaY += this.package[PackStartIndex++] * 256;

                            deltaX = this.package[PackStartIndex++];
                            deltaX += this.package[PackStartIndex++] * 256;
                        }
                        else
                        {
                            deltaY = this.package[PackStartIndex++];
                            deltaX = this.package[PackStartIndex++];
                        }
                        if ((SS & 8) != 0) deltaY *= -1;
                        if ((SS & 4) != 0) deltaX *= -1;
                        // Each delta is applied to the previous point that carried coordinates,
                        // not to the previous slot.
                        point2 = new GPSPoint(point2, deltaX, deltaY);
                        point2.DateTime = dtPointInterval;
                        lastDx = deltaX;
                        lastDy = deltaY;
                        if ((SS & 32) == 0) point2.NS = (char)78;
                        else point2.NS = (char)83;
                        if ((SS & 16) == 0) point2.WE = (char)69;
                        else point2.WE = (char)87;
                        this.points[i] = point2;
                        this.endPoint = point2;
                    }
                }
            }
            catch
            {
                errors = false;
            }
            return errors;
        }

        /// <summary>
        /// The type is the section marker that VIPPackager writes before the count byte: byte 4 of
        /// a track block (233), byte 8 of a fly area block (234).
        /// </summary>
        public bool ParserPackadge()
        {
            bool enable = false;
            if (this.package != null)
            {
                this.fPID = this.package[this.package[3] == 234 ? 8 : 4];
                // 104 is 0x68 and 71 is 0x47, matching the parser names; any other PID returns
                // false.
                if (this.fPID == 104)
                {
                    enable = this.ParserPID68h();
                }
                else if (this.fPID == 71)
                {
                    enable = this.ParserPID47h();
                }
                else
                {
                    enable = false;
                }
            }
            else
            {
                enable = false;
            }
            return enable;
        }

        private static TimeSpan CalcTime(byte b1, byte b2)
        {
            // Example: bytes 120 and 88 give 88*256 + 120 = 22648. That is hour 12 with remainder
            // 1048, then minute 34, then second 28*2 = 56.
            int val = (b2 << 8) + b1;
            int hour = val / 1800;
            int rem = val % 1800;
            int minute = rem / 30;
            int second = (rem % 30) * 2;
            return new TimeSpan(hour, minute, second);
        }

        private static DateTime CalcDate(byte b1, byte b2)
        {
            // Each nibble is one decimal digit, so 0x25 gives 2*10 + 5 = 25. The year is taken
            // from the current clock.
            int day = ((b1 >> 4) * 10) + (b1 & 15);
            int mounth = ((b2 >> 4) * 10) + (b2 & 15);

            return new DateTime(DateTime.Now.Year, Convert.ToInt16(mounth), Convert.ToInt16(day));
        }


        /// <summary>
        /// Stamps every non-null point with the first 15 hex characters of a new Guid, then returns
        /// all array entries, null slots included. A failure on one point is swallowed.
        /// </summary>
        public  List<GPSPoint> GetPoints()
        { 
            List<GPSPoint> retPoints = new List<GPSPoint>();
            foreach (GPSPoint pnt in  points)
            {
                try
                {
                    if (pnt != null) 
                        ((Geometry)pnt).ID = Guid.NewGuid().ToString("N").Remove(15);
                }
                catch
                { 
                    
                }
            }
            retPoints.AddRange(points);
            return retPoints;
        }

        #endregion


    }
}
