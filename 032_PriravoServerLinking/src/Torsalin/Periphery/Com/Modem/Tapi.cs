using System;
using System.IO;

namespace Torsalin.Periphery.Com.Modem
{
    // TAPI (Windows telephony) line access for data-modem calls. These machines have no TAPI, so
    // the manager is a plain stand-in device: it finds no lines, and the channel that opens it
    // logs that no line is there and tries again later.

    public enum CallState { Unknown, Idle, Offering, Accepted, Dialtone, Dialing, Ringback, Busy, Connected, Proceeding, OnHold, Conferenced, Disconnected }

    public enum CallOrigins { Unknown, Outbound, Inbound, Internal, External }

    [Flags]
    public enum MediaModes { None = 0, InteractiveVoice = 4, DataModem = 16 }

    public enum BearerModes { Voice = 1, Speech = 2, Data = 8 }

    [Flags]
    public enum TranslationOptions { None = 0, CardOverride = 1, Cancel = 2, ForceLocal = 4, ForceLongDistance = 8 }

    public class MakeCallParams
    {
        public BearerModes BearerMode { get; set; }
        public MediaModes MediaMode { get; set; }
        public int DialPause { get; set; }
    }

    public class NumberInfo
    {
        public string DialableNumber { get; set; }
        public int DestinationCountry { get; set; }
    }

    public class LineStatus
    {
        public bool Locked { get; set; }
        public int MessageWaitingLampState { get; set; }
        public int OpenCount { get; set; }
        public bool InService { get; set; }
    }

    public class TapiCall
    {
        public CallState CallState { get; internal set; }
        public CallOrigins CallOrigin { get; internal set; }
        public FileStream GetCommStream() { throw new InvalidOperationException("No TAPI call is open"); }
        public void Answer() { }
        public void Drop() { CallState = CallState.Idle; }
    }

    public class TapiLine
    {
        public TapiLine() { Status = new LineStatus(); }

        public int PermanentId { get; set; }
        public string Name { get; set; }
        public bool IsOpen { get; private set; }
        public bool IsValid { get { return false; } }
        public LineStatus Status { get; private set; }

        public event EventHandler<CallStateEventArgs> CallStateChanged;
        public event EventHandler<CallInfoChangeEventArgs> CallInfoChanged;
        public event EventHandler<NewCallEventArgs> NewCall;
        public event EventHandler<LineInfoChangeEventArgs> Changed;
        public event EventHandler<RingEventArgs> Ringing;

        public void Open(MediaModes mode) { IsOpen = true; Status.OpenCount++; }
        public void Close() { IsOpen = false; if (Status.OpenCount > 0) Status.OpenCount--; }
        public TapiCall[] GetCalls() { return new TapiCall[0]; }
        public NumberInfo TranslateNumber(string number, TranslationOptions options) { return new NumberInfo { DialableNumber = number }; }
        public TapiCall MakeCall(string number, int country, MakeCallParams param) { throw new InvalidOperationException("The line cannot dial"); }
    }

    public class TapiManager : IDisposable
    {
        public TapiManager(string appName) { Lines = new TapiLine[0]; }

        public TapiLine[] Lines { get; private set; }

        public event EventHandler ReinitRequired;

        public bool Initialize() { Lines = new TapiLine[0]; return false; }

        public void Dispose() { }
    }

    public class CallStateEventArgs : EventArgs
    {
        public TapiCall Call { get; set; }
        public CallState CallState { get; set; }
    }

    public class CallInfoChangeEventArgs : EventArgs { }
    public class NewCallEventArgs : EventArgs { }
    public class LineInfoChangeEventArgs : EventArgs { }
    public class RingEventArgs : EventArgs { }
}
