/*
 * Declares sending operations for tracking data keyed by a local abonent number: unposted items,
 * points in motion, fly areas, points, flights and fire fixes. Several of them take an optional
 * destination list and an aviabase switch, which default to null and false.
 */
using System.Collections.Generic;
using Data.Galretia.Model.Old;

namespace Priravo.Bkpo.Tracking
{
	/// <summary>
	/// Интерфейс отправки сообщений через клиента маршрутизатора.
	/// </summary>
	public interface ITrackingSendQueue
	{
		int SendNavigationByCount { get; set; }
		void SendAllUnposted(int localAbonentNumber);
		void SendPointsInMove(int localAbonentNumber, IEnumerable<gpsPoint> pointsToSend);
		void SendFlyArea(int localAbonentNumber, IEnumerable<gpsPoint> pointsToSend, List<int> destAbonents = null);
		void SendPoints(int localAbonentNumber, IEnumerable<gpsPoint> pointsToSend, bool isAviabase = false, List<int> destAbonents = null);
		void SendFlight(int localAbonentNumber, BKPOFlight flight, bool isAviabase = false, List<int> destAbonents = null);
		void SendFireFix(int localAbonentNumber, gpsPoint pointsToSend);
	}
}
