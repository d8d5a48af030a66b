namespace Priravo.Common.Model 
{
	/// <summary>
	/// Mixed-case member names (bkpo, GPS_OLD); Enum.Parse with default settings is case-sensitive, so parsed text
	/// must match this exact case.
	/// </summary>
	public enum NavigationSourceType
	{
		bkpo,
		bpla,
		mobobj,
		FireAmbulance,
		None,
		Auto,
		Unknown,
		Enterprise,
		Track,
		GPS_OLD
	}
}
