using Torsalin.Server.Services.WCF.Wsdl;
using Torsalin.Server.Services.WCF.Wsdl.Documentation;

namespace Torsalin.Server.Services.WCF.Wsdl.Documentation
{
    /// <summary>
    /// Provides an enumeration of different XML comment formats.
    /// </summary>
    public enum XmlCommentFormat
    {
        /// <summary>
        /// Enables you to work with xml comments using the <see cref="Wsdl.Documentation.XmlCommentReaderFactory.CreateDefaultReader"/> method.
        /// </summary>
        Default,
        /// <summary>
        /// Enables you to work with xml comments using the <see cref="Wsdl.Documentation.XmlCommentReaderFactory.CreatePortableReader"/> method.
        /// </summary>
        Portable
    }

}
