/*
 * Matches incoming modem text against awaited markers. CacheContext tests one text against a
 * single marker. WaitContextManager keeps a shared list of WaitContext objects: CheckWaits feeds
 * each incoming text to them, and WaitTill keeps its own context registered while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Server.Linking.Channels.GsmChannel
{
    public class CacheContext
    {
        public string WaitTill = null;

        public CacheContext(string What)
        {
            WaitTill = What;
        }

        public string Check(string Text)
        {
            // This is a substring test, so "OK\r\n" matches a marker of "OK". A null marker makes
            // Contains throw ArgumentNullException.
            if (Text.Contains(WaitTill))
                return Text;
            return null;
        }
    }

    public class WaitContextManager
    {
        private static List<WaitContext> Waits = new List<WaitContext>();

        public static void CheckWaits(string Text)
        {
            lock (Waits)
            {
                foreach (var item in Waits)
                {
                    item.Check(Text);
                }
            }
        }


        public static string WaitTill(string What)
        {
            using (WaitContext ctx = new WaitContext(What))
            {
                lock (Waits)
                {
                    Waits.Add(ctx);
                }
                ctx.Wait();
                // The context is removed only after Wait returns, so CheckWaits keeps reaching it
                // until then.
                lock (Waits)
                {
                    Waits.Remove(ctx);
                }
                return ctx.Cache.ToString();
            }
        }

    }
}
