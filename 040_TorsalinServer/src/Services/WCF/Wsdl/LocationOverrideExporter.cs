/*
 * Adjusts the WSDL and XSD documents produced for a WCF endpoint so that import locations point at
 * a rewritten host and port. First, absolute schema import locations are recorded and swapped for
 * a placeholder. Next, a schema in a Design_Time_Addresses namespace has its recorded imports
 * restored and rewritten, and WSDL documents that define services have their import locations
 * rewritten. Finally, any import still holding the placeholder gets its recorded location back.
 * The dictionary links these three steps.
 */
using System;
using System.Diagnostics;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.Web.Services.Description;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;

namespace Torsalin.Server.Services.WCF.Wsdl
{
    internal class LocationOverrideExporter
    {
        private readonly Uri location;
        /// <summary>
        /// Maps each import whose location was swapped for the placeholder to its original absolute
        /// location. It is filled in ExportEndpoint and read by the schema overload of
        /// FixImportAddresses.
        /// </summary>
        private readonly Dictionary<XmlSchemaImport, string> importSchemaQuris = new Dictionary<XmlSchemaImport, string>();

        private LocationOverrideExporter(Uri location)
        {
            this.location = location;
        }

        /// <summary>
        /// The arguments are cast with as, so one of the wrong type reaches the instance method as
        /// null. Each call builds a new instance, so recorded imports never carry over between
        /// endpoints.
        /// </summary>
        internal static void ExportEndpoint(object exporter, object context, object uri)
        {
            new LocationOverrideExporter(uri as Uri).ExportEndpoint(exporter as WsdlExporter, context as WsdlEndpointConversionContext);
        }

        public void ExportEndpoint(WsdlExporter exporter, WsdlEndpointConversionContext context)
        {
            foreach (var section in exporter.GeneratedXmlSchemas.Schemas().OfType<XmlSchema>())
            {
                foreach (var include in section.Includes.OfType<XmlSchemaImport>())
                {
                    if(Uri.IsWellFormedUriString(include.SchemaLocation, UriKind.Absolute))
                    {
                        importSchemaQuris.Add(include, include.SchemaLocation);
                        include.SchemaLocation = "tempuri.xsd";
                    }
                }
            }
            EnumerateWsdlsAndSchemas(exporter.GeneratedWsdlDocuments, exporter.GeneratedXmlSchemas);
            foreach (var pair in importSchemaQuris)
            {
                // Only imports the rewrite skipped still hold the placeholder. Those rewritten by
                // the schema overload keep their new location.
                if (pair.Key.SchemaLocation == "tempuri.xsd")
                    pair.Key.SchemaLocation = pair.Value;
            }
        }

        private void EnumerateWsdlsAndSchemas(ServiceDescriptionCollection wsdls, XmlSchemaSet xsds)
        {
            // Only the first schema whose namespace ends in /Design_Time_Addresses/ is fixed.
            // Imports in other schemas keep the placeholder until the restore step in
            // ExportEndpoint.
            var tmpXsd = xsds.Schemas().OfType<XmlSchema>().FirstOrDefault(s => s.TargetNamespace != null && s.TargetNamespace.EndsWith("/Design_Time_Addresses/"));
            if (tmpXsd != null)
                FixImportAddresses(xsds, tmpXsd);

            foreach (var s in wsdls.OfType<System.Web.Services.Description.ServiceDescription>())
            {
                if (s.Services.Count > 0)
                    FixImportAddresses(wsdls, s, xsds);
            }
        }

        private void FixImportAddresses(ServiceDescriptionCollection wsdls, System.Web.Services.Description.ServiceDescription wsdlDoc, XmlSchemaSet schemas)
        {
            Debug.Assert(wsdlDoc.Services.Count > 0);

            // With 3 imports and 3 schemas the imports are processed. With 2 imports and 3 schemas
            // the document is left untouched and nothing is traced.
            if (wsdlDoc.Imports.OfType<Import>().Count() == schemas.Schemas().Count)
            {
                int tight = 0;
                foreach (Import it in wsdlDoc.Imports)
                {
                    // Example: a host of "apphost.example" with port 8080 turns
                    // "apphost.example:8080" into "apphost.example:801".
                    var adr = it.Location.Replace(location.Host + ":" + location.Port, location.DnsSafeHost + ":801");
                    // new Uri throws on a location that is not an absolute URI. The rewritten
                    // address is kept only when its host contains "apphost.example", and tight
                    // counts those kept.
                    if (new Uri(adr).Host.Contains("apphost.example"))
                    {
                        it.Location = adr;
                        tight++;
                    }
                }

                if (tight > 0)
                {
                    Trace.WriteLine($"{wsdlDoc.RetrievalUrl}: переписали адреса импортированных WSDL, всего {tight} шт.");
                }
                else
                {
                    Trace.WriteLine($"{wsdlDoc.RetrievalUrl}: адреса импортированных WSDL не пришлось переписывать...");
                }
            }
        }

        private void FixImportAddresses(XmlSchemaSet xmlSchemaSet, XmlSchema xsdDoc)
        {
            if (xsdDoc.Includes.OfType<XmlSchemaImport>().Count() == xmlSchemaSet.Schemas().Count)
            {
                int tight = 0;
                foreach (XmlSchemaImport it in xsdDoc.Includes)
                {
                    if (importSchemaQuris.ContainsKey(it))
                    {
                        it.SchemaLocation = importSchemaQuris[it];
                        it.SchemaLocation = it.SchemaLocation.Replace(location.Host + ":" + location.Port, location.DnsSafeHost + ":801");
                        tight++;
                    }
                }

                if (tight > 0)
                {
                    Trace.WriteLine($"{xsdDoc.SourceUri}: переписали адреса импортированных схем, всего {tight} шт.");
                }
                else
                {
                    Trace.WriteLine($"{xsdDoc.SourceUri}: адреса импортированных схем не пришлось переписывать...");
                }
            }
        }
    }
}
