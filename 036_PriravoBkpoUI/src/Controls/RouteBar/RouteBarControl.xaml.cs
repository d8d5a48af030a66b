using System.Windows.Controls;

namespace Priravo.Bkpo.UI.Controls.RouteBar
{
	/// <summary>
	/// Панель маршрута главного окна БКПО (строка над навигационной панелью).
	/// The route point pickers that would fill it (CoordinateRoutePoint, MarkRoutePoint, YasenFireRoutePoint) are another version and stay out.
	/// </summary>
	public partial class RouteBarControl : UserControl
	{
		public RouteBarControl()
		{
			InitializeComponent();
		}
	}
}
