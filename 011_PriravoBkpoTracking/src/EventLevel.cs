namespace Priravo.Bkpo.Tracking
{
	/// <summary>
	/// Значимость навигационного события (gpsEvent.nType); обычные события пишутся с nType = 1.
	/// </summary>
	internal enum EventLevel : byte
	{
		Important = 2
	}
}
