/*
 * Selects the colour-spreading method: RGB is 0 and HSV is 1.
 */
namespace MapXLib
{
	public enum ColorSpreadingMethodConstants
	{
		miColorMethodRGB,
		miColorMethodHSV
	}
}
