using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Priravo.Bkpo.UI.Controls.NavigationBar;
using Priravo.Bkpo.UI.Logic;

namespace Priravo.Bkpo.UI
{
	/// <summary>
	/// Логика БКПО главного окна: контексты, менеджеры и элементы, с которыми работает MainWindow.xaml.cs
	/// </summary>
	public partial class MainWindow
	{
		/// <summary>Логика БКПО (карта, трек, отправка данных)</summary>
		readonly BkpoLogic bkpo = new BkpoLogic();
		/// <summary>Контекст клиентов окна (параметры подключения к серверу)</summary>
		readonly BkpoClientContext ctx = new BkpoClientContext();
		/// <summary>Всплывающие сообщения об ошибках</summary>
		readonly UIExceptionManager uex = new UIExceptionManager();
		/// <summary>Режим работы карты</summary>
		readonly MapBinder binder = new MapBinder();
		/// <summary>Менеджер интерфейса БКПО</summary>
		readonly BkpoUiManager bkpoUiManager = new BkpoUiManager();

		BkpoState bkpoState;
		/// <summary>Состояние БКПО (его настройки - настройки менеджера интерфейса)</summary>
		BkpoState state => bkpoState ?? (bkpoState = new BkpoState(bkpoUiManager.Settings));

		/// <summary>Точка привязки кнопок ленты к карте</summary>
		GeoBox BoxGeo { get; } = new GeoBox();

		/// <summary>Компас - на навигационной панели</summary>
		NavigationBarControl CompassControl => navBar;

		/// <summary>Панель помощи (нет, пока менеджер её не получил)</summary>
		UIElement HelpPaneControl => bkpoUiManager.HelpPaneManager.Pane;

		/// <summary>
		/// Картинка кнопки из ресурсов сборки (папка Images)
		/// </summary>
		ImageSource MakeImageBrush(string name)
		{
			return new BitmapImage(new Uri("pack://application:,,,/Priravo.Bkpo.UI;component/Images/" + name));
		}
	}

	/// <summary>
	/// Точка привязки на экране
	/// </summary>
	public class GeoBox
	{
		public double X { get; set; }
		public double Y { get; set; }

		public Point ToPoint()
		{
			return new Point(X, Y);
		}
	}
}
