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
            // A match that arrived before this call, once the context was registered, is kept and
            // releases the wait at once; the wait has no timeout.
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
