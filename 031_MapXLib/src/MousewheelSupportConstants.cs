/*
 * Lists the three mouse-wheel modes that the map's MousewheelSupport property accepts.
 */
using System;
using System.Runtime.InteropServices;
namespace MapXLib
{
	[Guid("AB531E10-6B27-11D1-B1DB-00AA00A537C9")]
	public enum MousewheelSupportConstants
	{
		/// <summary>
		/// Numbering starts at 1, so an unset value of 0 matches no member.
		/// </summary>
		miNoMousewheelSupport = 1,
		miMousewheelNoAutoScroll = 2,
		miFullMousewheelSupport = 3,
	}
}
