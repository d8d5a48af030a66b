/*
 * Selects the circle type: screen is 0 and map is 1.
 */
namespace MapXLib
{
	public enum CircleTypeConstants
	{
		miCircleTypeScreen,
		miCircleTypeMap
	}
}
