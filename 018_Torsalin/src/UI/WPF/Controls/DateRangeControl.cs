/*
 * A WPF control that holds a DateTimeRange in the Value dependency property and shows a caption
 * for it in the read-only Text property. Every change to Value raises ValueChanged. The control
 * subscribes to that event itself, and the handler rebuilds Text from Value.Range. The constructor
 * subscribes first and then fills the preset list, so the default Value it sets already yields a
 * caption. The static constructor points the default style key at this type, so its look comes
 * from a style keyed by DateRangeControl.
 */
namespace Torsalin.UI.WPF.Controls
{
	using Common.Data;
	using Torsalin.GenUI.Interfaces;
	using MetaData.Configuration.UI.Visualizers;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Windows;
	using System.Windows.Controls;

	public class DateRangeControl : Control, INotifyPropertyChangedExtended
	{
		public static readonly DependencyProperty ValueProperty;
		/// <summary>
		/// Only the private Text setter can write this property, through the key. Its default is an
		/// empty string.
		/// </summary>
		private static readonly DependencyPropertyKey TextPropertyKey = DependencyProperty.RegisterReadOnly("Text", typeof(String),
			typeof(DateRangeControl), new FrameworkPropertyMetadata(""));

		private List<ComboBoxItem> _items;
		/// <summary>
		/// The Text getter reads this field rather than the dependency property, so the two are
		/// kept equal only by the setter.
		/// </summary>
		private String _text = "";
		public event PropertyChangedEventHandler ValueChanged;
		public event PropertyChangedExtendedEventHandler PropertyChangedExtended
		{
			add { }
			remove { }
		}

		static DateRangeControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DateRangeControl),
				new FrameworkPropertyMetadata(typeof(DateRangeControl)));
			// Value starts as null. Each change, including null, goes through OnValueChanged.
			ValueProperty = DependencyProperty.Register("Value", typeof(DateTimeRange), typeof(DateRangeControl),
				new FrameworkPropertyMetadata() { DefaultValue = null, PropertyChangedCallback = OnValueChanged });

		}

		public DateRangeControl()
		{
			// Subscribed before FillRangeList, so the default value set there fills Text.
			this.ValueChanged += this.DateRangeControl_PropertyChanged;

			FillRangeList();
		}

		public DateTimeRange Value
		{
			get
			{
				return (DateTimeRange)GetValue(ValueProperty);
			}
			set
			{
				SetValue(ValueProperty, value);
			}
		}

		/// <summary>
		/// The static callback casts the sender to DateRangeControl and forwards to the instance
		/// overload, which raises ValueChanged with the name "Value".
		/// </summary>
		private static void OnValueChanged(object obj, DependencyPropertyChangedEventArgs args) => ((DateRangeControl)obj).OnValueChanged(args);

		private void OnValueChanged(DependencyPropertyChangedEventArgs args) => this.ValueChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));

		public List<ComboBoxItem> ItemsSource
		{
			get => _items;
			private set => _items = value;
		}
		/// <summary>
		/// Text is backed by a read-only dependency property, so bindings to it refresh after a
		/// change.
		/// </summary>
		public String Text
		{
			get => _text;
			private set { _text = value; SetValue(TextPropertyKey, value); }
		}

		/// <summary>
		/// Each preset pairs a display name with a DateTimeRangeEnum key. The None entry has an
		/// empty name; for None, Text shows the explicit dates instead.
		/// </summary>
		private void FillRangeList()
		{
			ItemsSource = new List<ComboBoxItem>();
			ItemsSource.Add(new ComboBoxItem { Name = "", Key = DateTimeRangeEnum.None });
			ItemsSource.Add(new ComboBoxItem { Name = "сегодня", Key = DateTimeRangeEnum.Today });
			ItemsSource.Add(new ComboBoxItem { Name = "вчера", Key = DateTimeRangeEnum.Yesterday });
			ItemsSource.Add(new ComboBoxItem { Name = "последние 24 часа", Key = DateTimeRangeEnum.PreviousDay });
			ItemsSource.Add(new ComboBoxItem { Name = "теущий месяц", Key = DateTimeRangeEnum.CurrentMonth });
			ItemsSource.Add(new ComboBoxItem { Name = "прошлый месяц", Key = DateTimeRangeEnum.PreviousMonth });
			ItemsSource.Add(new ComboBoxItem { Name = "текущий квартал", Key = DateTimeRangeEnum.CurrentQuater });
			ItemsSource.Add(new ComboBoxItem { Name = "последний квартал", Key = DateTimeRangeEnum.PreviousQuater });
			ItemsSource.Add(new ComboBoxItem { Name = "текущий год", Key = DateTimeRangeEnum.CurrentYear });
			ItemsSource.Add(new ComboBoxItem { Name = "прошлый год", Key = DateTimeRangeEnum.PreviousYear });
			// An existing Value is kept. Setting one here raises ValueChanged, so Text becomes the
			// PreviousDay caption.
			if (this.Value == null)
			{
				this.Value = new DateTimeRange(DateTimeRangeEnum.PreviousDay, DateTimeRangeEnum.None);
			}
		}


		/// <summary>
		/// Runs on every ValueChanged, whatever the sender or arguments.
		/// </summary>
		private void DateRangeControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			String text = "";
			{
				// A null Value, or an enum value missing from these cases, leaves Text empty.
				switch (Value?.Range)
				{
					case DateTimeRangeEnum.None:
						// For None, the caption is both dates in the current culture's short date
						// format, joined by three dots.
						text = $"{Value.DateFrom.ToShortDateString() }...{Value.DateTo.ToShortDateString()}";
						break;
					case DateTimeRangeEnum.Today:
						text = "сегодня";
						break;
					case DateTimeRangeEnum.Yesterday:
						text = "вчера";
						break;
					case DateTimeRangeEnum.PreviousDay:
						text = "последние 24 ч";
						break;
					case DateTimeRangeEnum.CurrentMonth:
						text = "текущий месяц";
						break;
					case DateTimeRangeEnum.PreviousMonth:
						text = "прошлый месяц";
						break;
					case DateTimeRangeEnum.CurrentQuater:
						text = "текущий квартал";
						break;
					case DateTimeRangeEnum.PreviousQuater:
						text = "прошлый квартал";
						break;
					case DateTimeRangeEnum.CurrentYear:
						text = "текущий год";
						break;
					case DateTimeRangeEnum.PreviousYear:
						text = "прошлый год";
						break;
				}
			}
			Text = text;
		}
		/// <summary>
		/// Element type of ItemsSource: a caption and the range key it selects.
		/// </summary>
		public class ComboBoxItem
		{
			public String Name { get; set; }
			public DateTimeRangeEnum Key { get; set; }
		}
	}
}
