/*
 * Declares the abonent source categories and a disposable, observable TCP channel contract that
 * sends text messages to the server with an optional alert flag, key and code.
 */
using System;
using Torsalin.Common.Observer;

namespace Torsalin.Server.ItkOs.Bridge
{
    public enum ItkOsBridgeSourceType
    {
        DirectAbonents = 0,
        BridgeAbonents = 1,
        ItkOsAbonents = 2
    }

    public interface IItkOsTcpChannel : IObservableSubject, IDisposable
    {
        void SendMessageToServer(int abonentFrom, string message,
            bool isAlert = false, string fireHazardKey = "", byte? messageCode = null);
    }
}
