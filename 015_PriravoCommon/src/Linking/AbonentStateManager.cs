/*
 * Tracks abonent online state as records keyed by abonent, channel and source, and raises
 * AbonentStateChanged when a record's state actually flips. AbonentOnline and AbonentOffline go
 * through setState, which finds or creates the record under the list's lock and updates it there.
 * The event fires only after the lock is released. FindOfflines switches to offline every abonent
 * that a source no longer reports on a channel. The query methods return new lists built under the
 * same lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Priravo.Common.Linking.Model;
using System.Runtime.CompilerServices;

namespace Priravo.Common.Linking
{
	public class AbonentStateManager
	{
		/// <summary>
		/// Records are never removed, and an offline abonent keeps its record with State false, so
		/// every query filters on State. Each access locks SyncRoot.
		/// </summary>
		protected List<AbonentStateRecordEventArgs> states = new List<AbonentStateRecordEventArgs>();

		public TimeSpan SourceChangeTimeOut;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<AbonentStateRecordEventArgs> GetOnlineInfo(int abonent)
		{
			lock (((ICollection)states).SyncRoot)
				return states.Where(x => x.State.AbonentNumber == abonent && x.State.State).ToList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<int> GetAbonentsOnline(int channelId, bool whereSourceIsNull = false)
		{
			lock (((ICollection)states).SyncRoot)
				return states.Where(x => x.State.State && x.State.ChanneId == channelId && (!whereSourceIsNull || x.State.Source == null))
					.Select(x => x.State.AbonentNumber).Distinct().ToList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<int> GetAbonentsOnline()
		{
			lock (((ICollection)states).SyncRoot)
				return states.Where(x => x.State.State).Select(x => x.State.AbonentNumber).Distinct().ToList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsAbonentOnline(int abonent)
		{
			return !GetOnlineInfo(abonent).IsNullOrEmpty();
		}

		public event EventHandler<AbonentStateRecordEventArgs> AbonentStateChanged;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void AbonentOnline(int abonentNumber, int channelId, int? source)
		{
			setState(abonentNumber, channelId, source, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void AbonentOffline(int abonentNumber, int channelId, int? source)
		{
			setState(abonentNumber, channelId, source, false);
		}

		private void setState(int abonentNumber, int channelId, int? source, bool online)
		{
			AbonentStateRecordEventArgs rec;
			lock (((ICollection)states).SyncRoot)
			{
				// Source is an int? compared with ==, so a null source matches only records whose
				// source is null.
				rec = states.FirstOrDefault(x => x.State.AbonentNumber == abonentNumber && x.State.ChanneId == channelId && x.State.Source == source);
				if (rec == null)
				{
					// Going offline for an unknown key adds no record and raises no event.
					if (!online)
						return;
					rec = new AbonentStateRecordEventArgs { State = new AbonentStateRecord { AbonentNumber = abonentNumber, ChanneId = channelId, Source = source } };
					states.Add(rec);
				}
				else if (rec.State.State == online)
					return;
				rec.State.State = online;
				rec.State.Changed = DateTime.Now;
			}
			// The event is raised outside the lock, so handlers run without it held.
			raiseAbonentStateChanged(this, rec);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FindOfflines(int source, int channel, IList<int> onlines)
		{
			List<int> offlines;
			// For example, with onlines [1,2] and online records for abonents 1 and 3 on this
			// source and channel, only 3 is collected.
			lock (((ICollection)states).SyncRoot)
				offlines = states.Where(x => x.State.State && x.State.Source == source && x.State.ChanneId == channel && !onlines.Contains(x.State.AbonentNumber))
					.Select(x => x.State.AbonentNumber).ToList();
			// The virtual AbonentOffline is called after the lock is released, so each change
			// raises its event.
			foreach (var abonent in offlines)
				AbonentOffline(abonent, channel, source);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void raiseAbonentStateChanged(object sender, AbonentStateRecordEventArgs args)
		{
			var handler = AbonentStateChanged;
			if (handler != null)
				handler(sender, args);
		}
	}
}
