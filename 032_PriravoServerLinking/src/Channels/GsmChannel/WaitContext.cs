using System;
using System.Threading;
using System.Text;

namespace Priravo.Server.Linking.Channels.GsmChannel {

    public class WaitContext : IDisposable {
        public AutoResetEvent ev = new AutoResetEvent ( false );
        public StringBuilder Cache = new StringBuilder ();
        public string WaitTill = null;

        public WaitContext ( string What ) {
            WaitTill = What;
        }

        public void Check ( string Text ) {
            // Matching text is not cached; a null WaitTill throws here.
            if ( Text.Contains ( WaitTill ) ) ev.Set ();
            else Cache.Append ( Text );
        }

        public void Wait () {
            // Discards any earlier match, so only matching text arriving after this call releases
            // the wait, which has no timeout.
            ev.Reset ();
            ev.WaitOne ();
        }

        public void Dispose () {
            Dispose ( true );
            GC.SuppressFinalize ( this );
        }

        protected virtual void Dispose ( bool isdisposing ) {
            ev.Dispose ();
        }

    }
}
