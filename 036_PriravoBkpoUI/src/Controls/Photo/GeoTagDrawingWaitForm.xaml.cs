/*
 * A user control that only loads its XAML-defined content through InitializeComponent.
 */
#pragma warning disable 1591

namespace Priravo.Bkpo.UI.Controls.Photo
{
	using System.Windows.Controls;

	public partial class GeoTagDrawingWaitForm : UserControl
	{
		public GeoTagDrawingWaitForm()
		{
			this.InitializeComponent();
		}
	}
}
