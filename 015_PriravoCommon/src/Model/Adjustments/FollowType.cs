/*
 * Lists three follow modes: by route, by point and by course.
 */
namespace Priravo.Common.Model.Adjustments
{
	public enum FollowType
	{
		FollowRoute,
		FollowPoint,
		FollowCourse
	}
}
