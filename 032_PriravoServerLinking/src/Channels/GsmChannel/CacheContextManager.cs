/*
 * Buffers modem text until an awaited marker appears. It uses one static buffer and a marker-keyed
 * table of CacheContext objects, both shared by all callers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Priravo.Server.Linking.Channels.GsmChannel
{
    public class CacheContextManager
    {
        private static Dictionary<string, CacheContext> CacheContexts = new Dictionary<string, CacheContext>();

        private static StringBuilder Cache = new StringBuilder();

        public static string Check(string Current)
        {
            // When nothing is awaited, the text passes through without buffering. Otherwise it
            // joins the buffer and the whole buffer is returned.
            if (CacheContexts.Count == 0)
                return Current;

            Cache.Append(Current);

            return Cache.ToString();
        }


        public static string Wait(string Current, string Till)
        {
            if (!CacheContexts.ContainsKey(Till))
            {
                CacheContext ctx = new CacheContext(Till);
                CacheContexts[Till] = ctx;
            }

            Cache.Append(Current);

            string ret = null;
            // Only the current chunk is tested for the marker. On a match the marker entry is
            // dropped, the buffer is emptied and that chunk is returned; otherwise the result is
            // null.
            if ((ret = CacheContexts[Till].Check(Current)) != null)
            {
                CacheContexts.Remove(Till);
                Cache.Length = 0;
                return ret;
            }
            return ret;
        }
    }
}
