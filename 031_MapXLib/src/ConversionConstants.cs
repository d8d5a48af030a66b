/*
 * Sets the conversion direction: map to screen is 0 and screen to map is 1.
 */
namespace MapXLib
{
	public enum ConversionConstants
	{
		miMapToScreen,
		miScreenToMap
	}
}
