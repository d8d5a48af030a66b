/*
 * A serializable self-tracking record holds a date, nullable area, people and equipment counts,
 * and string keys that point to three related entities: Fires, Nevisad and Pstate. Each scalar
 * setter ignores a value equal to the current one and then calls OnPropertyChanged, which updates
 * the tracker state and raises PropertyChanged. The key setters and the navigation setters keep
 * each other in step. A key that no longer matches its loaded object detaches that object. Setting
 * a navigation object runs a Fixup method that moves this record between the related objects'
 * Dinamika collections and copies the related id into the key. While deserializing,
 * IsDeserializing suppresses this syncing, and a move to the Deleted state clears all three
 * navigation properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;


namespace Data.GalnoLin.Model.Old
{

	/// <summary>
	/// IsReference=true makes the serializer keep object identity, so the two-way links (this
	/// record sits in a related object's Dinamika collection while pointing back to it) are written
	/// once rather than recursing; KnownType lets the serializer resolve the three navigation
	/// types.
	/// </summary>
	[DataContract(IsReference=true)]
	[KnownType(typeof(Nevisad))]
	[KnownType(typeof(Fires))]
	[KnownType(typeof(Pstate))]

	public class Dinamika: IObjectWithChangeTracker, INotifyPropertyChanged
	{

		#region Primitive Properties
		[DataMember]
	
			public string id
			{
				get { return _id; }
				set
				{
					if (_id != value)
					{
						// id is the key, so it can change only while tracking is off or the record
						// is still Added; for example, changing it on a tracked Unchanged or
						// Modified record throws before anything is assigned.
						if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
						{
							throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
						}
						_id = value;
						OnPropertyChanged("id");
					}
				}
			}
			private string _id;
	
		[DataMember]
	
			public string FiresId
			{
				get { return _firesId; }
				set
				{
					if (_firesId != value)
					{
						// The old key is handed to the tracker before it is overwritten, so the
						// tracker can see what the stored value was.
						ChangeTracker.RecordOriginalValue("FiresId", _firesId);
						if (!IsDeserializing)
						{
							// A loaded Fires whose id differs from the new key is detached so the
							// reference and the key cannot disagree; for example, with Fires.id
							// "A", setting FiresId to "B" nulls Fires, whose fixup removes this
							// record from A's Dinamika, and only then stores "B".
							if (this.Fires != null && this.Fires.id != value)
							{
								this.Fires = null;
							}
						}
						_firesId = value;
						OnPropertyChanged("FiresId");
					}
				}
			}
			private string _firesId;
	
		[DataMember]
	
			public System.DateTime Date
			{
				get { return _date; }
				set
				{
					if (_date != value)
					{
						_date = value;
						OnPropertyChanged("Date");
					}
				}
			}
			private System.DateTime _date;
	
		[DataMember]
	
			public string PstateId
			{
				get { return _pstateId; }
				set
				{
					if (_pstateId != value)
					{
						ChangeTracker.RecordOriginalValue("PstateId", _pstateId);
						if (!IsDeserializing)
						{
							if (this.Pstate != null && this.Pstate.id != value)
							{
								this.Pstate = null;
							}
						}
						_pstateId = value;
						OnPropertyChanged("PstateId");
					}
				}
			}
			private string _pstateId;
	
		/// <summary>
		/// Nullable comparison makes null to null a no-op and null to a number a change, so
		/// repeated null assignments raise PropertyChanged only once; the same holds for every
		/// nullable area, count and date below.
		/// </summary>
		[DataMember]
	
			public Nullable<decimal> AreaTotal
			{
				get { return _areaTotal; }
				set
				{
					if (_areaTotal != value)
					{
						_areaTotal = value;
						OnPropertyChanged("AreaTotal");
					}
				}
			}
			private Nullable<decimal> _areaTotal;
	
		[DataMember]
	
			public Nullable<decimal> AreaForest
			{
				get { return _areaForest; }
				set
				{
					if (_areaForest != value)
					{
						_areaForest = value;
						OnPropertyChanged("AreaForest");
					}
				}
			}
			private Nullable<decimal> _areaForest;
	
		[DataMember]
	
			public Nullable<decimal> AreaCover
			{
				get { return _areaCover; }
				set
				{
					if (_areaCover != value)
					{
						_areaCover = value;
						OnPropertyChanged("AreaCover");
					}
				}
			}
			private Nullable<decimal> _areaCover;
	
		[DataMember]
	
			public Nullable<decimal> AreaCrown
			{
				get { return _areaCrown; }
				set
				{
					if (_areaCrown != value)
					{
						_areaCrown = value;
						OnPropertyChanged("AreaCrown");
					}
				}
			}
			private Nullable<decimal> _areaCrown;
	
		[DataMember]
	
			public Nullable<decimal> AreaGround
			{
				get { return _areaGround; }
				set
				{
					if (_areaGround != value)
					{
						_areaGround = value;
						OnPropertyChanged("AreaGround");
					}
				}
			}
			private Nullable<decimal> _areaGround;
	
		[DataMember]
	
			public Nullable<decimal> AreaUnderground
			{
				get { return _areaUnderground; }
				set
				{
					if (_areaUnderground != value)
					{
						_areaUnderground = value;
						OnPropertyChanged("AreaUnderground");
					}
				}
			}
			private Nullable<decimal> _areaUnderground;
	
		[DataMember]
	
			public Nullable<decimal> AreaLease
			{
				get { return _areaLease; }
				set
				{
					if (_areaLease != value)
					{
						_areaLease = value;
						OnPropertyChanged("AreaLease");
					}
				}
			}
			private Nullable<decimal> _areaLease;
	
		/// <summary>
		/// Each people and equipment count is a nullable int with no range check, so negative
		/// values are stored as given.
		/// </summary>
		[DataMember]
	
			public Nullable<int> PeopleGround
			{
				get { return _peopleGround; }
				set
				{
					if (_peopleGround != value)
					{
						_peopleGround = value;
						OnPropertyChanged("PeopleGround");
					}
				}
			}
			private Nullable<int> _peopleGround;
	
		[DataMember]
	
			public Nullable<int> PeopleAvia
			{
				get { return _peopleAvia; }
				set
				{
					if (_peopleAvia != value)
					{
						_peopleAvia = value;
						OnPropertyChanged("PeopleAvia");
					}
				}
			}
			private Nullable<int> _peopleAvia;
	
		[DataMember]
	
			public Nullable<int> PeopleProtect
			{
				get { return _peopleProtect; }
				set
				{
					if (_peopleProtect != value)
					{
						_peopleProtect = value;
						OnPropertyChanged("PeopleProtect");
					}
				}
			}
			private Nullable<int> _peopleProtect;
	
		[DataMember]
	
			public Nullable<int> PeopleUseForest
			{
				get { return _peopleUseForest; }
				set
				{
					if (_peopleUseForest != value)
					{
						_peopleUseForest = value;
						OnPropertyChanged("PeopleUseForest");
					}
				}
			}
			private Nullable<int> _peopleUseForest;
	
		[DataMember]
	
			public Nullable<int> PeopleOther
			{
				get { return _peopleOther; }
				set
				{
					if (_peopleOther != value)
					{
						_peopleOther = value;
						OnPropertyChanged("PeopleOther");
					}
				}
			}
			private Nullable<int> _peopleOther;
	
		[DataMember]
	
			public Nullable<int> PeopleGroundInterregion
			{
				get { return _peopleGroundInterregion; }
				set
				{
					if (_peopleGroundInterregion != value)
					{
						_peopleGroundInterregion = value;
						OnPropertyChanged("PeopleGroundInterregion");
					}
				}
			}
			private Nullable<int> _peopleGroundInterregion;
	
		[DataMember]
	
			public Nullable<int> PeopleAviaInterregion
			{
				get { return _peopleAviaInterregion; }
				set
				{
					if (_peopleAviaInterregion != value)
					{
						_peopleAviaInterregion = value;
						OnPropertyChanged("PeopleAviaInterregion");
					}
				}
			}
			private Nullable<int> _peopleAviaInterregion;
	
		[DataMember]
	
			public Nullable<int> PeopleProtectInterregion
			{
				get { return _peopleProtectInterregion; }
				set
				{
					if (_peopleProtectInterregion != value)
					{
						_peopleProtectInterregion = value;
						OnPropertyChanged("PeopleProtectInterregion");
					}
				}
			}
			private Nullable<int> _peopleProtectInterregion;
	
		[DataMember]
	
			public Nullable<int> PeopleOtherInterregion
			{
				get { return _peopleOtherInterregion; }
				set
				{
					if (_peopleOtherInterregion != value)
					{
						_peopleOtherInterregion = value;
						OnPropertyChanged("PeopleOtherInterregion");
					}
				}
			}
			private Nullable<int> _peopleOtherInterregion;
	
		[DataMember]
	
			public Nullable<int> TechnicTractor
			{
				get { return _technicTractor; }
				set
				{
					if (_technicTractor != value)
					{
						_technicTractor = value;
						OnPropertyChanged("TechnicTractor");
					}
				}
			}
			private Nullable<int> _technicTractor;
	
		[DataMember]
	
			public Nullable<int> TechnicLandrover
			{
				get { return _technicLandrover; }
				set
				{
					if (_technicLandrover != value)
					{
						_technicLandrover = value;
						OnPropertyChanged("TechnicLandrover");
					}
				}
			}
			private Nullable<int> _technicLandrover;
	
		[DataMember]
	
			public Nullable<int> TechnicFire
			{
				get { return _technicFire; }
				set
				{
					if (_technicFire != value)
					{
						_technicFire = value;
						OnPropertyChanged("TechnicFire");
					}
				}
			}
			private Nullable<int> _technicFire;
	
		[DataMember]
	
			public Nullable<int> TechnicOther
			{
				get { return _technicOther; }
				set
				{
					if (_technicOther != value)
					{
						_technicOther = value;
						OnPropertyChanged("TechnicOther");
					}
				}
			}
			private Nullable<int> _technicOther;
	
		[DataMember]
	
			public Nullable<int> Jump
			{
				get { return _jump; }
				set
				{
					if (_jump != value)
					{
						_jump = value;
						OnPropertyChanged("Jump");
					}
				}
			}
			private Nullable<int> _jump;
	
		[DataMember]
	
			public Nullable<int> Descent
			{
				get { return _descent; }
				set
				{
					if (_descent != value)
					{
						_descent = value;
						OnPropertyChanged("Descent");
					}
				}
			}
			private Nullable<int> _descent;
	
		[DataMember]
	
			public string NevisadId
			{
				get { return _nevisadId; }
				set
				{
					if (_nevisadId != value)
					{
						// Setting Nevisad to null here runs FixupNevisad, which also sets
						// NevisadId to null through this same setter; the outer call then stores
						// the requested value, so the final key is correct but PropertyChanged
						// fires twice.
						ChangeTracker.RecordOriginalValue("NevisadId", _nevisadId);
						if (!IsDeserializing)
						{
							if (this.Nevisad != null && this.Nevisad.id != value)
							{
								this.Nevisad = null;
							}
						}
						_nevisadId = value;
						OnPropertyChanged("NevisadId");
					}
				}
			}
			private string _nevisadId;
	
		[DataMember]
	
			public System.DateTime DateModify
			{
				get { return _dateModify; }
				set
				{
					if (_dateModify != value)
					{
						_dateModify = value;
						OnPropertyChanged("DateModify");
					}
				}
			}
			private System.DateTime _dateModify;
	
		[DataMember]
	
			public Nullable<System.DateTime> DateLocal
			{
				get { return _dateLocal; }
				set
				{
					if (_dateLocal != value)
					{
						_dateLocal = value;
						OnPropertyChanged("DateLocal");
					}
				}
			}
			private Nullable<System.DateTime> _dateLocal;
	
		[DataMember]
	
			public Nullable<System.DateTime> DateLiquid
			{
				get { return _dateLiquid; }
				set
				{
					if (_dateLiquid != value)
					{
						_dateLiquid = value;
						OnPropertyChanged("DateLiquid");
					}
				}
			}
			private Nullable<System.DateTime> _dateLiquid;

		#endregion

		#region Navigation Properties
		[DataMember]
	
		public Fires Fires
		{
			get { return _fires; }
			set
			{
				// Only a different instance counts as a change; reassigning the same object does
				// nothing, even if its id has changed.
				if (!ReferenceEquals(_fires, value))
				{
					var previousValue = _fires;
					_fires = value;
					// The previous value goes to the fixup so this record can be taken out of the
					// old related object's collection.
					FixupFires(previousValue);
					OnNavigationPropertyChanged("Fires");
				}
			}
		}
		private Fires _fires;
		[DataMember]
	
		public Nevisad Nevisad
		{
			get { return _nevisad; }
			set
			{
				if (!ReferenceEquals(_nevisad, value))
				{
					var previousValue = _nevisad;
					_nevisad = value;
					// skipKeys is false, so clearing Nevisad also clears NevisadId, unlike the
					// Fires and Pstate fixups.
					FixupNevisad(previousValue, false);
					OnNavigationPropertyChanged("Nevisad");
				}
			}
		}
		private Nevisad _nevisad;
		[DataMember]
	
		public Pstate Pstate
		{
			get { return _pstate; }
			set
			{
				if (!ReferenceEquals(_pstate, value))
				{
					var previousValue = _pstate;
					_pstate = value;
					FixupPstate(previousValue);
					OnNavigationPropertyChanged("Pstate");
				}
			}
		}
		private Pstate _pstate;

		#endregion

		#region Change Tracking
				
		/// <summary>
		/// The handler list is private and exposed only through the explicit INotifyPropertyChanged
		/// implementation, so subscribers must cast to that interface.
		/// </summary>
		private event PropertyChangedEventHandler _propertyChanged;
   		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
    		add { _propertyChanged += value; }
    		remove { _propertyChanged -= value; }
        }

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Only an Unchanged or Modified record becomes Modified; Added and Deleted are kept.
			// For example, editing AreaTotal on a Deleted record still notifies listeners but
			// leaves it Deleted.
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
			{
				ChangeTracker.State = ObjectState.Modified;
			}
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Raises the PropertyChanged event for navigation properties.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected virtual void OnNavigationPropertyChanged(string propertyName)
		{
			// Navigation changes do not alter the tracker state here; the state changes only
			// through the key assignment the fixup makes, which goes through OnPropertyChanged.
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		[DataMember]
		public ObjectChangeTracker ChangeTracker
		{
			// The tracker is created lazily on first read, and every setter reads it, so any
			// assignment creates it and hooks HandleObjectStateChanging.
			get
			{
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker();
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
            set
            {
                // Replacing the tracker unhooks the old one first, so a discarded tracker can no
                // longer clear this record's navigation properties.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
 
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		    {
		        // Deleting the record detaches it from all three related objects, and their fixups
		        // remove it from their Dinamika collections.
		        if (e.NewState == ObjectState.Deleted)
		        {
		            ClearNavigationProperties();
		        }
		    }
		/// <summary>
		/// This is true only between the serializer's OnDeserializing and OnDeserialized callbacks;
		/// while it is set, the setters and fixups do not cross-update keys, references or
		/// collections.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after the whole graph has been read, so values filled in by the
            // serializer are not recorded as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
		/// <summary>
		/// The signature matches ObjectStateChanging; when the observed object moves to Deleted,
		/// this record is marked deleted too.
		/// </summary>
		internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
		    {
		        if (e.NewState == ObjectState.Deleted)
		        {
		            this.MarkAsDeleted();
		        }
		    }
		protected virtual void ClearNavigationProperties()
		    {
					// Each assignment runs its fixup; afterwards NevisadId is null, but FiresId
					// and PstateId keep their last values because those fixups do not clear keys.
					this.Fires = null;
					this.Nevisad = null;
					this.Pstate = null;
		
		    }
		private void FixupFires(Fires previousValue)
		    {
		        // During deserialization the collections and keys come from the stream, so
		        // changing them here would add duplicate links or overwrite stored keys.
		        if (IsDeserializing)
		        {
		            return;
		        }
		
		        // The Contains check makes removal harmless when the old object never held this
		        // record.
		        if (previousValue != null && previousValue.Dinamika.Contains(this))
		        {
		            previousValue.Dinamika.Remove(this);
		        }
		
		        if (Fires != null)
		        {
		            // The Contains check stops this record being added twice when both ends of the
		            // link are set.
		            if (!Fires.Dinamika.Contains(this))
		            {
		                Fires.Dinamika.Add(this);
		            }
		            // The key follows the reference; setting FiresId here reaches the key setter,
		            // where Fires.id already equals the value, so the reference stays.
		            FiresId = Fires.id;
		        }
		
		        if (ChangeTracker.ChangeTrackingEnabled)
		        {
		            // If the reference returns to its recorded original, the entry is dropped as a
		            // net no-change. For example, going A to B records A, and going back to A
		            // finds A and removes it; otherwise the previous value is recorded.
		            if (ChangeTracker.OriginalValues.ContainsKey("Fires")
		                && ChangeTracker.OriginalValues["Fires"] == Fires)
		            {
		                ChangeTracker.OriginalValues.Remove("Fires");
		            }
		            else
		            {
		                ChangeTracker.RecordOriginalValue("Fires", previousValue);
		            }
		            // A newly attached object that is not tracked is made to track, so edits
		            // spread across the graph are recorded too.
		            if (Fires != null && !Fires.ChangeTracker.ChangeTrackingEnabled)
		            {
		                Fires.StartTracking();
		            }
		        }
		    }
		private void FixupNevisad(Nevisad previousValue, bool skipKeys = false)
		    {
		        if (IsDeserializing)
		        {
		            return;
		        }
		
		        if (previousValue != null && previousValue.Dinamika.Contains(this))
		        {
		            previousValue.Dinamika.Remove(this);
		        }
		
		        if (Nevisad != null)
		        {
		            if (!Nevisad.Dinamika.Contains(this))
		            {
		                Nevisad.Dinamika.Add(this);
		            }
		            NevisadId = Nevisad.id;
		        }
		        else if (!skipKeys)
		        {
		            // Only a null reference reaches here; the key is cleared unless the caller
		            // passes skipKeys true.
		            NevisadId = null;
		        }
		
		        if (ChangeTracker.ChangeTrackingEnabled)
		        {
		            // This follows the same original-value rule as Fires: returning to the
		            // recorded original removes the entry, and otherwise the previous Nevisad is
		            // recorded.
		            if (ChangeTracker.OriginalValues.ContainsKey("Nevisad")
		                && ChangeTracker.OriginalValues["Nevisad"] == Nevisad)
		            {
		                ChangeTracker.OriginalValues.Remove("Nevisad");
		            }
		            else
		            {
		                ChangeTracker.RecordOriginalValue("Nevisad", previousValue);
		            }
		            if (Nevisad != null && !Nevisad.ChangeTracker.ChangeTrackingEnabled)
		            {
		                Nevisad.StartTracking();
		            }
		        }
		    }
		private void FixupPstate(Pstate previousValue)
		    {
		        if (IsDeserializing)
		        {
		            return;
		        }
		
		        // Pstate fixup follows the Fires pattern; when Pstate becomes null, PstateId is
		        // left unchanged.
		        if (previousValue != null && previousValue.Dinamika.Contains(this))
		        {
		            previousValue.Dinamika.Remove(this);
		        }
		
		        if (Pstate != null)
		        {
		            if (!Pstate.Dinamika.Contains(this))
		            {
		                Pstate.Dinamika.Add(this);
		            }
		            // Copying the id keeps PstateId equal to the attached Pstate.id whenever a
		            // Pstate is set.
		            PstateId = Pstate.id;
		        }
		
		        if (ChangeTracker.ChangeTrackingEnabled)
		        {
		            if (ChangeTracker.OriginalValues.ContainsKey("Pstate")
		                && ChangeTracker.OriginalValues["Pstate"] == Pstate)
		            {
		                ChangeTracker.OriginalValues.Remove("Pstate");
		            }
		            else
		            {
		                ChangeTracker.RecordOriginalValue("Pstate", previousValue);
		            }
		            // This starts tracking on an untracked Pstate once tracking here is on,
		            // matching the Fires and Nevisad fixups.
		            if (Pstate != null && !Pstate.ChangeTracker.ChangeTrackingEnabled)
		            {
		                Pstate.StartTracking();
		            }
		        }
		    }

		#endregion

	}

}
