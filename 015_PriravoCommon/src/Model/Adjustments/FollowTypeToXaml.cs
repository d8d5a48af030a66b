/*
 * Offers only the route and course follow modes, each with a Russian display name set through
 * EnumDisplayName.
 */
using System.ComponentModel;
using Torsalin.Common.Collections;

namespace Priravo.Common.Model.Adjustments
{
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum FollowTypeToXaml
	{
		[EnumDisplayName("По маршруту")]
		FollowRoute,
		[EnumDisplayName("По курсу")]
		FollowCourse
	}
}
