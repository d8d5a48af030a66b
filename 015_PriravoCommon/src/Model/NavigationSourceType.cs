namespace Priravo.Common.Model 
{
	/// <summary>
	/// Lower-case member names; Enum.Parse with default settings is case-sensitive, so parsed text
	/// must match this exact case.
	/// </summary>
	public enum NavigationSourceType
	{
		bkpo,
		bpla,
		mobobj,
		FireAmbulance
	}
}
