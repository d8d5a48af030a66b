/*
 * Describes a data-linking channel: its identifier, class character, average speed, branch names
 * for incoming and outgoing data, accepted serializer types and several capability flags, plus a
 * call that refreshes this information.
 */
using System;
using System.Collections.Generic;

namespace Priravo.Common.Linking.Interfaces
{
	public interface ILinkingChannel
	{
		bool TransmittingTickets { get; }
		string BranchForOutData { get; }
		string BranchForInData { get; }
		/// <summary>
		/// The only member with a setter; every other property is read-only through this interface.
		/// </summary>
		int ChannelId { get; set; }
		char TorsalinChannelClass { get; }
		int AverageSpeed { get; }
		bool SupportPassiveSend { get;}
		List<Type> SupportedSerializers { get; }
		bool IsDeprecated { get; }

		void RefreshChannelInfo();
	}
}
