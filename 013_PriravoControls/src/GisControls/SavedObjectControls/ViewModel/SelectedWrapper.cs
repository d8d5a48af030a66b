/*
 * View-model wrapper that pairs any object with an id, display name and selection flags for
 * binding. Only IsSelected raises PropertyChanged; the other properties change silently.
 */
using System.ComponentModel;
using JetBrains.Annotations;

namespace Priravo.Controls.GisControls.SavedObjectControls.ViewModel
{
	/// <summary>
	/// Обертка для сохраненных объектов
	/// </summary>
	public class SelectedWrapper : INotifyPropertyChanged
	{
		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				isSelected = value;
				// Raising the event on every set, even when the value is unchanged, keeps bound
				// check boxes in sync with IsSelected.
				OnPropertyChanged("IsSelected");
			}
		}

		public bool IsNowShowed
		{
			get; set;
		}

		public object InternalObject { get; private set; }
		public string DisplayName { get; private set; }
		public string Id { get; private set; }
		public string InternalObjectTypeName { get; set; }

		private bool isSelected;

		public SelectedWrapper(object internalObject, string id, string displayName, bool isSelected, bool isNowShowed, string internalObjectTypeName = null)
		{
			InternalObject = internalObject;
			// The type name comes from the wrapped object's runtime type when it is present;
			// otherwise it comes from the optional argument, which may be null.
			if(InternalObject != null)
			{
				InternalObjectTypeName = InternalObject.GetType().FullName;
			}
			else
			{
				InternalObjectTypeName = internalObjectTypeName;
			}
			Id = id;
			DisplayName = displayName;
			// The backing field is set directly, so constructing the wrapper never raises
			// PropertyChanged.
			this.isSelected = isSelected;
			IsNowShowed = isNowShowed;
		}

		#region Implementation of INotifyPropertyChanged

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called when a property has beed changed.
		/// Method invokes PropertyChanged event with correct arguments.
		/// </summary>
		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local first means a handler removed between the null check
			// and the call cannot cause a null invocation.
			var prop = PropertyChanged;
			if(prop != null)
			{
				prop(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
