/*
 * Converts objects to and from XML text with XmlSerializer. The extension methods write through a
 * StringWriter in invariant culture and read with a serializer from SerializerCache, which builds
 * one serializer per type and reuses it. SerializeHelpers turns Color, Font and Bitmap into forms
 * XmlSerializer can hold (a string, the XmlFont struct and a byte array) and back again. The style
 * classes call these helpers from their Xml* properties.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Globalization;
using System.Xml;
using System.Drawing;
using System.ComponentModel;

namespace Data.Gis.Model.Utility
{

    public static class XmlUtility
    {
        public static string Obj2XmlStr(this object obj, string nameSpace)
        {
            if (obj == null)
                return String.Empty;
            // A null object gives an empty string instead of XML. The namespace list maps the
            // empty prefix to nameSpace, making it the default namespace of the output;
            // StringWriter reports UTF-16, so the XML declaration says utf-16.
            XmlSerializer ser = SerializerCache.GetSerializer(obj.GetType());
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture);
            ser.Serialize(sw, obj, new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName("", nameSpace) }));
            return sb.ToString();
        }

        public static string Obj2XmlStr(this object obj)
        {
            if (obj == null)
                return String.Empty;
            // Creates a new serializer on every call instead of using SerializerCache; the single
            // empty-name entry keeps XmlSerializer from adding its usual xsi and xsd prefixes.
            XmlSerializer ser = new XmlSerializer(obj.GetType());
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture);
            ser.Serialize(sw, obj, new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName(String.Empty) }));
            return sb.ToString();
        }

        public static T XmlStr2Obj<T>(this string xml)
        {
            // A null string gives default(T); an empty string gives a new T from its parameterless
            // constructor, which throws MissingMethodException if T has none.
            if (xml == null)
                return default(T);
            if (xml == string.Empty)
                return (T)Activator.CreateInstance(typeof(T));
            StringReader sr = new StringReader(xml);
            return (T)SerializerCache.GetSerializer(typeof(T)).Deserialize(sr);
        }

        public class SerializeHelpers
        {
            public struct XmlFont
            {
                public string FontFamily;
                public GraphicsUnit GraphicsUnit;
                public float Size;
                public FontStyle Style;

                /// <summary>
                /// Stores only the family name, unit, size and style, which is all ToFont needs; a
                /// family name that is not installed where the XML is read is left to the Font
                /// constructor's own substitution.
                /// </summary>
                public XmlFont(Font f)
                {
                    this.FontFamily = f.FontFamily.Name;
                    this.GraphicsUnit = f.Unit;
                    this.Size = f.Size;
                    this.Style = f.Style;
                }

                public Font ToFont()
                {
                    return new Font(this.FontFamily, this.Size, this.Style, this.GraphicsUnit);
                }
            }

            enum ColorFormat
            {
                NamedColor,
                ARGBColor
            }

            public static string SerializeColor(Color color)
            {
                if (color.IsNamedColor)
                {
                    // Color.Red gives "NamedColor:Red"; a colour made with FromArgb(128, 10, 20,
                    // 30) is not named, even if its channels match a known colour, and gives
                    // "ARGBColor:128:10:20:30".
                    return string.Format("{0}:{1}", ColorFormat.NamedColor, color.Name); // Format: "NamedColor:Red"
                }
                else
                {
                    return string.Format("{0}:{1}:{2}:{3}:{4}", ColorFormat.ARGBColor, color.A, color.R, color.G, color.B);
                }
            }

            public static Color DeserializeColor(string color)
            {
                // Reverses SerializeColor: the prefix before the first colon is parsed without
                // regard to case, so "namedcolor:Red" also works. An unknown prefix, or a missing
                // or non-byte channel, throws; an unknown name given to Color.FromName yields a
                // colour whose channels are all 0.
                string[] colorSplit = color.Split(':');

                switch ((ColorFormat)Enum.Parse(typeof(ColorFormat), colorSplit[0], true))
                {
                    case ColorFormat.NamedColor:
                        return Color.FromName(colorSplit[1]);
                    case ColorFormat.ARGBColor:
                        byte a = byte.Parse(colorSplit[1]);
                        byte r = byte.Parse(colorSplit[2]);
                        byte g = byte.Parse(colorSplit[3]);
                        byte b = byte.Parse(colorSplit[4]);
                        return Color.FromArgb(a, r, g, b);
                    default:
                        return Color.Empty;
                }
            }

            public static XmlFont SerializeFont(Font font)
            {
                return new XmlFont(font);
            }

            public static Font DeserializeFont(XmlFont font)
            {
                return font.ToFont();
            }

            public static byte[] SerializePicture(Bitmap picture)
            {
                if (picture != null)
                {
                    // Uses the Bitmap's TypeConverter to produce the image bytes; a null picture
                    // gives null.
                    TypeConverter pictureConverter = TypeDescriptor.GetConverter(picture.GetType());
                    return (byte[])pictureConverter.ConvertTo(picture, typeof(byte[]));
                }
                return null;
            }

            public static Bitmap DeserializePicture(byte[] bts)
            {
                if (bts != null)
                {
                    // The MemoryStream is left open because GDI+ needs the source stream for the
                    // Bitmap's whole lifetime.
                    return new Bitmap(new MemoryStream(bts));
                }
                return null;
            }
        }


        public static class SerializerCache
        {
            /// <summary>
            /// Serializers are keyed by the type's full name; the lock covers both lookup and
            /// insertion, so concurrent callers share one instance per type.
            /// </summary>
            private static Hashtable hash = new Hashtable();

            public static XmlSerializer GetSerializer(Type type)
            {
                XmlSerializer serml = null;
                lock (hash)
                {
                    serml = (XmlSerializer)hash[type.FullName];
                    if (serml == null)
                    {
                        serml = new XmlSerializer(type);
                        hash[type.FullName] = serml;
                    }
                }
                return serml;
            }
        }
    }
}
