/*
 * Edits the name of an EventDecorator handed to Initialize as a tuple, together with an update
 * callback and a close callback. Initialize binds the decorator to gridCommon and remembers its
 * current name. Save rejects a blank name and shows the message in ctrError. A successful save
 * closes the card and then passes the decorator to the update callback with false; Cancel restores
 * the remembered name before closing. Each callback is cleared after its first call, so it runs at
 * most once per Initialize.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Priravo.Controls.Model;
using Torsalin.GenUI.Controls;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.GisControls
{
	/// <summary>
	/// Interaction logic for GpsEventCard.xaml
	/// </summary>
	public partial class GpsEventCard : UIPageContent
	{
		/// <summary> Метод, обновляющий запись </summary>
		private Action<EventDecorator, bool> udpateMethod;
		/// <summary> Метод, закрывающий карточку </summary>
		private Action closeAction;

		public GpsEventCard()
		{
			this.InitializeComponent();
			this.Loaded += GpsEventCardLoaded;
		}

		private void GpsEventCardLoaded(object sender, RoutedEventArgs e)
		{
			// Focus is set on Loaded rather than in the constructor, once the text box is part of
			// the loaded visual tree.
			txtEventName.Focus();
		}

		public override void Initialize(object data)
		{
			// A UIException is rethrown without logging; any other exception is logged and then
			// rethrown.
			try
			{
			    // Data of any other shape is ignored, and the fields keep their previous values.
			    Tuple<EventDecorator, Action<EventDecorator, bool>, Action> EventinPut =
			        data as Tuple<EventDecorator, Action<EventDecorator, bool>, Action>;
				if (EventinPut != null)
				{
                    oldEventName = EventinPut.Item1.EventName; //при закрытии карточки без сохранения
                    gridCommon.DataContext = EventinPut.Item1;
			        udpateMethod = EventinPut.Item2;
                    closeAction = EventinPut.Item3;
				} 
			}
			catch (Torsalin.Exceptions.UIException) { throw; }
			catch (Exception ex)
			{
				RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
				throw;
			}

		}

		/// <summary>
		/// Сохранение текущего Event
		/// </summary>
		/// <returns> true - сохранено, false - нет </returns>
		private bool Save()
		{
			ctrError.Content = "";
			var tmp = gridCommon.DataContext as EventDecorator;
			try
			{
				// Whitespace-only names count as empty. Throwing routes the message through the
				// UIException handler below, which also writes oldEventName back into
				// GpsEvent.TextValue.
				if (string.IsNullOrWhiteSpace(tmp.EventName))
				{
					throw new Torsalin.Exceptions.UIException("Название не может быть пустым.");
				}
			}
			catch (Torsalin.Exceptions.UIException x)
			{
				ctrError.Content = x.UIMessage;
				(gridCommon.DataContext as EventDecorator).GpsEvent.TextValue = oldEventName;
				return false;
			}
			catch (Exception ex)
			{
				ctrError.Content = "Ошибка при сохранении объекта.";
				(gridCommon.DataContext as EventDecorator).GpsEvent.TextValue = oldEventName;
				RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
				return false;
			}
			return true;
		}

		private string oldEventName; //нужно для отмены изменений

		private void ctrSave_Click(object sender, RoutedEventArgs e)
		{
			if (Save())
			{
				// A null sender tells Cancel to keep the edited name instead of reverting it.
				ctrCancel_Click(null, null);
				if (udpateMethod != null)
				{
					udpateMethod((gridCommon.DataContext as EventDecorator), false);
					udpateMethod = null;
				}
			}
		}
		private void ctrCancel_Click(object sender, RoutedEventArgs e)
		{
			// Only a real button click reverts the name, because the save path passes a null
			// sender.
			if (sender != null)
				// при закрытии карточки без сохранения
			    (gridCommon.DataContext as EventDecorator).EventName = oldEventName;
		   
			ctrError.Content = "";
			if (closeAction != null)
			{
				closeAction();
				closeAction = null;
			}
		}
	}
}
