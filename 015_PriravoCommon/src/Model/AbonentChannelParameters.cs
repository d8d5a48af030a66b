/*
 * Marks WCF connection settings, with a port, a remote client-context address and login
 * credentials, as a data contract whose members are all serialized.
 */
using System.Runtime.Serialization;

namespace Priravo.Common.Model
{
	[DataContract]
	public class AbonentChannelParameters
	{
		[DataMember]
		public int WcfPort { get; set; }

		[DataMember]
		public string RemoteClientContextWcfAddress { get; set; }

		[DataMember]
		public string Login { get; set; }

		[DataMember]
		public string Password { get; set; }
	}
}
