/*
 * Converts identifiers to and from hex strings of their code page 1251 bytes, and checks strings
 * for non-ASCII letters; SHashtable lets XmlSerializer store a Hashtable as
 * dictionary/item/key/value elements, with keys and values written by ToString and read back as
 * strings.
 */
using System;
using System.Linq;
using System.Text;
using Torsalin.Common;
using System.Globalization;
using System.Xml.Serialization;

namespace Data.Gis.Model.Utility
{
    public static class Helpers
    {
        /// <summary>
        /// Returns true at the first letter with a code above 127, Cyrillic or otherwise; an empty
        /// string gives false.
        /// </summary>
        public static bool IsRussianLatterContains(string str)
        {
            foreach (char ch in str)
                if (Char.IsLetter(ch) && ch > 127)
                    return true;

            return false;
        }

        public static string GetByteId(string id)
        {
            if (String.IsNullOrEmpty(id))
                return "";

            // Each character becomes one byte in code page 1251 and each byte two uppercase hex
            // digits, so "A1" gives 41, 31 and the result "4131".
            var bytes = Encoding.GetEncoding(1251).GetBytes(id);
            var sb = new StringBuilder();
            bytes.ToList().ForEach(x => sb.Append(x.ToString("X2")));
            return sb.ToString();
        }

        /// <summary>
        /// Reverses GetByteId two hex digits at a time, decoding each byte on its own, so "4131"
        /// gives "A1"; the input must be non-null and of even length.
        /// </summary>
        public static string GetCharId(this string byteId)
        {
            StringBuilder sb = new StringBuilder();

            byte[] aBuffer = new byte[1];

            for (int i = 0; i < byteId.Length; i = i + 2)
            {
                aBuffer[0] = byte.Parse(byteId.Substring(i, 2), NumberStyles.HexNumber);
                sb.Append(System.Text.Encoding.GetEncoding(1251).GetString(aBuffer));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns null rather than throwing for null, empty or whitespace input.
        /// </summary>
        public static string GetSafeCharId(string byteId)
        {

            if (String.IsNullOrWhiteSpace(byteId))
                return null;

               return GetCharId(byteId);
               
        }





    }



    public class SHashtable : System.Collections.Hashtable, System.Xml.Serialization.IXmlSerializable
    {
        // needed for XmlSerializer
        public SHashtable()
        {

        }

        public SHashtable(System.Collections.Hashtable hash)
        {
            if (hash != null)
            {
                // copy entries to $this
                foreach (System.Collections.DictionaryEntry entry in hash)
                    Add(entry.Key, entry.Value);
            }

        }



        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The serializer supplies its own wrapper element, so the first Read steps inside it and
        /// the last ReadEndElement closes it; WriteXml writes only the inner dictionary to match.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.Read();    // Skip past root node which is a list

            reader.MoveToContent();
            bool isEmptyDictionary = reader.IsEmptyElement;
            reader.ReadStartElement("dictionary");    // <dictionary>
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");    // <item>

                string key = reader.ReadElementString("key");
                string value = reader.ReadElementString("value");

                reader.ReadEndElement();    // </item>
                reader.MoveToContent();

                Add(key, value);
            }
            // A self-closing <dictionary/> is fully consumed by ReadStartElement, which leaves no
            // end tag to read.
            if (!isEmptyDictionary)
                reader.ReadEndElement();    // </dictionary>
            reader.ReadEndElement();    // end of root node
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("dictionary");    // <dictionary>

            foreach (Object key in Keys)
            {
                Object value = this[key];
                writer.WriteStartElement("item");    // <item>
                writer.WriteElementString("key", key.ToString());
                writer.WriteElementString("value", value == null ? null : value.ToString());
                writer.WriteEndElement();
                // </item>
            }

            writer.WriteEndElement();
            // </dictionary>
        }
    }
}
