/*
 * Names the pen styles as integer codes.
 */
namespace MapXLib
{
	/// <summary>
	/// The values 0, 1 and 5 aren't contiguous, so values can't be derived by counting members.
	/// </summary>
	public enum PenStyleConstants
	{
		miPenNone = 0,
		miPenSolid = 1,
		miPenDash = 5,
	}
}
