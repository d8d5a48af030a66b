/*
 * Declares an internal exporter whose static ExportEndpoint takes the WSDL exporter as an untyped
 * object and leaves every exported document as it is.
 */
using System.Data.Common;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.Web.Services.Description;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Concurrent;


namespace Torsalin.Server.Services.WCF.Wsdl
{
    internal class SingleFileExporter
    {
        internal static void ExportEndpoint(object wsdlExporter)
        {

        }
    }

}
