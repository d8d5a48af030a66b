/*
 * Carries a user group's id, name, activity flag and description between the edit form and storage
 * UserGroup objects. One constructor creates a new group with a fresh Guid, another copies from a
 * UserGroup, and CopyTo writes the values back onto one.
 */
using System;
using System.ComponentModel;
using Data.Common.Model;

namespace Torsalin.UI.Permission
{
	/// <summary>
	/// Путь [Torsalin.UI.WPF/Torsalin.UI.WPF.Permission/UserGroupModel.cs]
	/// Для хранения группы доступа
	/// </summary>
	class UserGroupModel : INotifyPropertyChanged
	{
		private Guid userGroupId;

		public Guid UserGroupId
		{
			get { return userGroupId; }
			set { userGroupId = value; }
		}

		/// <summary>
		/// Stored as object but read through a string cast, so only strings or null should be put
		/// here.
		/// </summary>
		private object name;

		public string Name
		{
			get { return (string)name; }
			set { name = value; }
		}


		private bool active;

		public bool Active
		{
			get { return active; }
			set { active = value; }
		}


		private object description;

		public string Description
		{
			get { return (string)description; }
			set { description = value; }
		}

		public UserGroupModel(string name, bool active, string description)
		{
			// Each new model gets its own Guid, and this becomes the id used when the group is
			// created in storage.
			this.userGroupId = Guid.NewGuid();
			this.name = name;
			this.active = active;
			this.description = description;
		}

		public UserGroupModel(UserGroup clon)
		{
			// With a null source the model keeps Guid.Empty and null strings.
			if(clon==null) return;
			this.UserGroupId = clon.UserGroupId;
			this.Name = clon.Name;
			this.Active = clon.Active;
			this.Description = clon.Description;
		}

		public void CopyTo(UserGroup clon)
		{
			// A null target is ignored and nothing is written.
			if(clon == null) return;
			clon.UserGroupId= this.UserGroupId;
			clon.Name= this.Name;
			clon.Active= this.Active;
			clon.Description= this.Description;
		}
		public event PropertyChangedEventHandler PropertyChanged;
	}
}//namespace Torsalin.UI.Permission
