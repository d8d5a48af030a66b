/*
 * Gives the four states of a poly-tool operation as 0 through 3.
 */
namespace MapXLib
{
	public enum PolyToolFlagConstants
	{
		miPolyToolBegin = 0,
		miPolyToolEnd = 1,
		miPolyToolEndEscaped = 2,
		miPolyToolInProgress = 3,
	}
}
