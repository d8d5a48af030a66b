/*
 * Lists three choices, 0 to 2, for resolving a data bind.
 */
namespace MapXLib
{
	public enum ResolveDataBindConstants
	{
		miChooseField = 0,
		miChooseLayer = 1,
		miChooseGeoSet = 2,
	}
}
