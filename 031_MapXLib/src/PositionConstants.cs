/*
 * Lists nine position codes, numbered 0 through 8.
 */
namespace MapXLib
{
	/// <summary>
	/// miPositionCC is 0, so default(PositionConstants) selects it.
	/// </summary>
	public enum PositionConstants
	{
		miPositionCC = 0,
		miPositionTL = 1,
		miPositionTC = 2,
		miPositionTR = 3,
		miPositionCL = 4,
		miPositionCR = 5,
		miPositionBL = 6,
		miPositionBC = 7,
		miPositionBR = 8,
	}
}
