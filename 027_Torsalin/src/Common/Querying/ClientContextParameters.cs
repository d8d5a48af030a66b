/*
 * Converts client context settings to and from text like "Version=1.0; ". ToString uses reflection
 * to list each non-null public property, and ReadFromString parses such text back but restores
 * only Version.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Collections.Specialized;

namespace Torsalin.Common.Querying
{
    [DataContract]
    public class ClientContextParameters
    {
        private decimal version = 1.0M;

		[DataMember]
		public decimal Version
        {
            get { return version; }
            set { version = value; }
        }

        public override string ToString()
        {
            string ret = "";
            foreach (var property in this.GetType().GetProperties())
            {
                if (property.GetValue(this, null) != null)
                {
                    ret += string.Join("=", new string[] { property.Name, property.GetValue(this, null).ToString() }) + "; ";
                }
            }
            return ret;
        }

        public static ClientContextParameters ReadFromString(string str)
        {
            ClientContextParameters get = new ClientContextParameters();
            NameValueCollection vars = new NameValueCollection();
            foreach (var para in str.Split(';'))
            {
                string[] what = para.Trim().Split('=');
                // Skips pieces without '=', such as the empty tail after ToString's final "; ",
                // and anything after a second '=' is dropped.
                if (what.Length < 2) continue;
                vars.Add(what[0], what[1]);
            }
            // GetValues is null when there is no Version entry, which leaves the default 1.0.
            // Duplicate entries are parsed in turn, so the last one wins, and a malformed value
            // makes decimal.Parse throw.
            foreach (var e in vars.GetValues("Version") ?? new string[0])
            {
                get.Version = decimal.Parse(e);
            }
            return get;
        }
    }
}
