using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

namespace Priravo.Bkpo.UI.Controls
{
	/// <summary>
	/// Вкладка центральной ленты БКПО
	/// </summary>
	public class TabhItem : RibbonTab
	{
	}

	/// <summary>
	/// Группа вкладки ленты с заголовком: держит группы кнопок (RibbonGroup) в ряд
	/// </summary>
	public class RibbonTabGroup : HeaderedItemsControl
	{
		public RibbonTabGroup()
		{
			var panel = new System.Windows.FrameworkElementFactory(typeof(StackPanel));
			panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
			ItemsPanel = new ItemsPanelTemplate(panel);
		}
	}
}
