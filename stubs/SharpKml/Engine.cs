// Stand-in for SharpKml.Engine (SharpKml library): loading and saving .kml files and reading
// the main document of a .kmz archive.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using SharpKml.Dom;

namespace SharpKml.Engine
{
    public class KmlFile
    {
        private KmlFile(Element root)
        {
            Root = root;
        }

        public Element Root { get; private set; }

        /// <summary>
        /// duplicates tells whether repeated ids are allowed; this stand-in keeps them either way.
        /// </summary>
        public static KmlFile Create(Element root, bool duplicates)
        {
            return new KmlFile(root);
        }

        public static KmlFile Load(Stream input)
        {
            XDocument doc = XDocument.Load(input);
            return new KmlFile(Element.Parse(doc.Root));
        }

        /// <summary>
        /// Writes the document as UTF-8 XML.
        /// </summary>
        public void Save(Stream output)
        {
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
            using (XmlWriter writer = XmlWriter.Create(output, settings))
                new XDocument(Root.ToXml()).Save(writer);
        }
    }

    public class KmzFile
    {
        private readonly byte[] _kml;

        private KmzFile(byte[] kml)
        {
            _kml = kml;
        }

        /// <summary>
        /// Reads the archive; its default document is doc.kml, else the first .kml entry.
        /// </summary>
        public static KmzFile Open(Stream stream)
        {
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Read, true))
            {
                ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => e.FullName.Equals("doc.kml", StringComparison.OrdinalIgnoreCase))
                                        ?? zip.Entries.FirstOrDefault(e => e.FullName.EndsWith(".kml", StringComparison.OrdinalIgnoreCase));
                if (entry == null) return new KmzFile(null);
                using (Stream s = entry.Open())
                using (var ms = new MemoryStream())
                {
                    s.CopyTo(ms);
                    return new KmzFile(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Null when the archive holds no KML document.
        /// </summary>
        public KmlFile GetDefaultKmlFile()
        {
            if (_kml == null) return null;
            using (var ms = new MemoryStream(_kml))
                return KmlFile.Load(ms);
        }
    }
}
