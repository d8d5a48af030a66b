/*
 * Reads and rewrites elements of one XML file whose path is set at construction. Whichever of
 * GetElement or SaveDocument runs first loads the file into a cached XDocument, and later calls
 * reuse it without rereading the file. Both match elements by local name alone, ignoring
 * namespaces, and act on the first match in document order.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Torsalin.Interfaces.Environment;
namespace Torsalin.Environment.ConfigurationManagers
{
    public class XMLConfigurationManager : IConfigurationManager
    {
        #region Private Members
        private string _Filename;
        private XDocument doc = null;

        #endregion

        #region Public Members
        /// <summary>
        /// Gets the host file name.
        /// </summary>

        public string FileName
        {
            get
            {
                return _Filename;
            }
            private set
            {
                _Filename = value;
            }
        }

        #endregion
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public XMLConfigurationManager(string FileName)
        {
            this.FileName = FileName;
        }

        public XElement GetElement(string xName)
        {
            if (doc == null)
            {
                using (XmlReader reader = XmlReader.Create(FileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null }))
                {
                    doc = XDocument.Load(reader);
                }
            }

            var element = from el in doc.Descendants()
                          where el.Name.LocalName == xName
                          select el;

            // Returns a copy, so caller edits reach the cache only through SaveDocument; First
            // throws InvalidOperationException when no element matches.
            return new XElement(element.First());
        }

        public void SaveDocument(string NameSpace, XElement Element)
        {
            if (doc == null)
            {
                using (XmlReader reader = XmlReader.Create(FileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null }))
                {
                    doc = XDocument.Load(reader);
                }
            }
            var docElement = from el in doc.Descendants()
                             where el.Name.LocalName == NameSpace
                             select el;
            // Swaps in a copy of Element for the first match, then writes the whole cached
            // document back to FileName.
            docElement.First().ReplaceWith(new XElement(Element));
            doc.Save(FileName);
        }
       
        #endregion
    }
}
