/*
 * Observable, disposable source carrying a read-only UserInfo and a settable XmlElement
 * configuration, driven by Start and Stop.
 */
using System;
using Torsalin.Common.Querying;
using Torsalin.Common.Environment;
using Torsalin.Common.Observer;
using System.Xml;
using Torsalin.Interfaces.Environment;
using Torsalin.Common;

namespace Torsalin.Server.Services.Processing.Selector {
    public interface IDataSelector : IObservableSubject, IDisposable {
        Torsalin.Common.Environment.UserInfo UserInfo { get; }

        XmlElement Configuration { get; set; }

        void Start();

        void Stop();
    }
}
