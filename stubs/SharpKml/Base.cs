// Stand-in for SharpKml.Base (SharpKml library): coordinates and KML colours.
using System;
using System.Globalization;

namespace SharpKml.Base
{
    /// <summary>
    /// A KML coordinate; written as "longitude,latitude[,altitude]".
    /// </summary>
    public class Vector
    {
        public Vector()
        {
        }

        public Vector(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public Vector(double latitude, double longitude, double altitude)
            : this(latitude, longitude)
        {
            Altitude = altitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
    }

    /// <summary>
    /// A KML colour: alpha, blue, green, red, written as hex "aabbggrr".
    /// </summary>
    public struct Color32
    {
        private readonly uint _abgr;

        /// <summary>
        /// abgr holds alpha in the top byte, then blue, green and red.
        /// </summary>
        public Color32(int abgr)
        {
            _abgr = unchecked((uint)abgr);
        }

        public Color32(byte alpha, byte blue, byte green, byte red)
        {
            _abgr = ((uint)alpha << 24) | ((uint)blue << 16) | ((uint)green << 8) | red;
        }

        public byte Alpha { get { return (byte)(_abgr >> 24); } }
        public byte Blue { get { return (byte)(_abgr >> 16); } }
        public byte Green { get { return (byte)(_abgr >> 8); } }
        public byte Red { get { return (byte)_abgr; } }

        public int Abgr { get { return unchecked((int)_abgr); } }

        public static Color32 Parse(string value)
        {
            return new Color32(unchecked((int)uint.Parse(value.Trim().TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture)));
        }

        public override string ToString()
        {
            return _abgr.ToString("x8", CultureInfo.InvariantCulture);
        }
    }
}
