using System;

namespace Torsalin.Server.Services.WCF.Soap {
    /// <summary>
    /// Заголовоки методов SOAP
    /// </summary>
    [Flags]
    public enum SoapHeaderDirection { In = 1, Out = 2, InOut = In | Out }
}
