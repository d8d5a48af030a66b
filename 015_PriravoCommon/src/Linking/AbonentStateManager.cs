using System;
using System.Collections.Generic;
using Priravo.Common.Linking.Model;
using System.Runtime.CompilerServices;

namespace Priravo.Common.Linking
{
	public class AbonentStateManager
	{
		/// <summary>
		/// Each record ties a subscriber to a channel and a source; one subscriber may have
		/// several.
		/// </summary>
		protected List<AbonentStateRecordEventArgs> states;

		public TimeSpan SourceChangeTimeOut;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<AbonentStateRecordEventArgs> GetOnlineInfo(int abonent)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<int> GetAbonentsOnline(int channelId, bool whereSourceIsNull = false)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<int> GetAbonentsOnline()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsAbonentOnline(int abonent)
		{
			// Both a null and an empty list of online records count as offline.
			return !GetOnlineInfo(abonent).IsNullOrEmpty();
		}

		public event EventHandler<AbonentStateRecordEventArgs> AbonentStateChanged;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void AbonentOnline(int abonentNumber, int channelId, int? source)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void AbonentOffline(int abonentNumber, int channelId, int? source)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FindOfflines(int source, int channel, IList<int> onlines)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void raiseAbonentStateChanged(object sender, AbonentStateRecordEventArgs args)
		{
		}
	}
}
