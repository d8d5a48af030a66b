using Priravo.Common.Iva;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Torsalin.Common.Logging;
using Torsalin.MetaData.Interfaces;
using System.Globalization;

namespace Priravo.Iva.Integration.Pdo
{
    /// <summary>
    /// Exposes the service's dangerous-object lookup to the metadata application as a callable
    /// IMethod.
    /// </summary>
    public class GetPdoFromIvaMethod : IMethod
    {
        readonly Logger log;

        public GetPdoFromIvaMethod()
        {
        }

        /// <summary>
        /// The IMethod contract passes an untyped value and a culture, so inputs must be cast here.
        /// </summary>
        public object Process(object value, CultureInfo cultureInfo)
        {
            return null;
        }
    }
}
