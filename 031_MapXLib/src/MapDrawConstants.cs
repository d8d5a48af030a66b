/*
 * Lists the two values that signal begin and end in map-draw notifications.
 */
namespace MapXLib
{
	/// <summary>
	/// No member has value 0, so default(MapDrawConstants) matches no member.
	/// </summary>
	public enum MapDrawConstants
	{
		miDrawBegin = 1,
		miDrawEnd = 2,
	}
}
