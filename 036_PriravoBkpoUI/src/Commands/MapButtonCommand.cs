using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;

namespace Priravo.Bkpo.UI.Commands
{
	/// <summary>
	/// Аргументы команды кнопки ленты: кнопка, на которой она вызвана
	/// </summary>
	public class MapButtonCommandArgs
	{
		public MapButtonCommandArgs(object sender)
		{
			Sender = sender;
		}

		public object Sender { get; private set; }
	}

	/// <summary>
	/// Команда кнопки центральной ленты БКПО: строит кнопку (обычную или переключатель) и вызывает Executed по нажатию;
	/// кнопка доступна, пока все CanExecuteF дают true
	/// </summary>
	public class MapButtonCommand : ICommand
	{
		public string Label { get; set; }
		public ImageSource Image { get; set; }
		public RibbonControlSizeDefinition SizeDefinition { get; set; }
		public bool IsToggle { get; set; }
		public bool IsChecked { get; set; }
		public double Height { get; set; } = double.NaN;
		/// <summary>Сдвиг кнопки по вертикали</summary>
		public double DisplaceY { get; set; }

		public event Action<MapButtonCommandArgs> Executed;
		public event Func<MapButtonCommandArgs, bool> CanExecuteF;
		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// Доступность кнопки пересчитывается вместе с командами WPF
		/// </summary>
		public void Initialize()
		{
			// CommandManager keeps its handlers weakly: the command holds its own.
			requerySuggested = (s, e) => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
			CommandManager.RequerySuggested += requerySuggested;
		}

		private EventHandler requerySuggested;

		public Control CreateButton()
		{
			Control button;
			if (IsToggle)
				button = new RibbonToggleButton { Label = Label, SmallImageSource = Image, LargeImageSource = Image, ControlSizeDefinition = SizeDefinition, IsChecked = IsChecked };
			else
				button = new RibbonButton { Label = Label, SmallImageSource = Image, LargeImageSource = Image, ControlSizeDefinition = SizeDefinition };
			button.Height = Height;
			if (DisplaceY != 0) button.RenderTransform = new TranslateTransform(0, DisplaceY);
			var commandSource = (ButtonBase)button;
			commandSource.Command = this;
			commandSource.CommandParameter = button;
			return button;
		}

		public bool CanExecute(object parameter)
		{
			if (CanExecuteF == null) return true;
			foreach (Func<MapButtonCommandArgs, bool> f in CanExecuteF.GetInvocationList())
				if (!f(new MapButtonCommandArgs(parameter))) return false;
			return true;
		}

		public void Execute(object parameter)
		{
			Executed?.Invoke(new MapButtonCommandArgs(parameter));
		}
	}

	/// <summary>
	/// Расширения для команд и объектов главного окна
	/// </summary>
	public static class CommandExtensions
	{
		/// <summary>
		/// Выполнить действие по команде в любом окне приложения (preview - на этапе PreviewExecuted)
		/// </summary>
		public static void AddExecuted(this RoutedCommand command, Action executed, bool preview)
		{
			var binding = new CommandBinding(command);
			if (preview)
				binding.PreviewExecuted += (s, e) => executed();
			else
				binding.Executed += (s, e) => executed();
			CommandManager.RegisterClassCommandBinding(typeof(Window), binding);
		}

		public static T As<T>(this object obj) where T : class
		{
			return obj as T;
		}
	}
}
