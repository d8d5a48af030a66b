/*
 * Holds one editable row of a user group's access rights for an object type: an access-list entry
 * and an allow flag for each of create, read, update and delete. The ACLType properties are
 * read-only views of those entries, and several pairs of bool properties share one flag. Setters
 * do not raise change events; subscribers attached through PropertyChanged are told of changes
 * only when a caller invokes NotifyPropertyChanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Torsalin.Common.Querying;
using Data.Common.Model;

namespace Torsalin.UI.Permission
{
  public class GroupAccessListFullRow : INotifyPropertyChanged 
  {
    /// <summary>
    /// Backing delegate for PropertyChanged; the explicit add and remove accessors combine handlers
    /// into it and NotifyPropertyChanged invokes it.
    /// </summary>
    private PropertyChangedEventHandler _propertyChanged;

    private string _objType;
    private string _objTypeDesc;
    private UserGroup _userGroup;
    private object _object;      

    private AccessListType _createType;
    private AccessListType _readType;
    private AccessListType _updateType;
    private AccessListType _deleteType;

    /// <summary>
    /// Each flag backs more than one property: _allowCreate is read and written by both CanAdd and
    /// CanEditCreateACLType, so setting either one changes the other.
    /// </summary>
    private bool _allowCreate;
    private bool _allowRead;
    private bool _allowUpdate;
    private bool _allowDelete;

    private IList<AccessListType> accessListTypes;

    public GroupAccessListFullRow(IList<AccessListType> accessListTypes)
    {
      this.accessListTypes = accessListTypes;
    }

    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        _propertyChanged += value;
      }
      remove
      {
        _propertyChanged -= value;
      }
    }

    /// <summary>
    /// Sends PropertyChanged with the given name to every attached handler. With no handlers the
    /// delegate is null and the call does nothing. Callers must invoke it after changing a
    /// property, because no setter here does.
    /// </summary>
    public void NotifyPropertyChanged(string info)
    {
      if (_propertyChanged != null)
      {
        _propertyChanged(this, new PropertyChangedEventArgs(info));
      }
    }


    public string ObjectType
    {
      get { return _objType; }
      set { _objType = value; }
    }

    public string ObjectTypeDescription
    {
      get { return _objTypeDesc; }
      set { _objTypeDesc = value; }
    }

    public UserGroup UserGroup
    {
      get { return _userGroup; }
      set { _userGroup = value; }
    }

    public object PatternObject
    {
      get { return _object; }
      set { _object = value; }
    }

    /// <summary>
    /// Shares _allowCreate with CanEditCreateACLType.
    /// </summary>
    public bool CanAdd
    {
      get { return _allowCreate; }
      set { _allowCreate = value; }
    }

    /// <summary>
    /// Shares _allowUpdate with CanEditUpdateACLType.
    /// </summary>
    public bool CanEdit
    {
      get { return _allowUpdate; }
      set { _allowUpdate = value; }
    }

    /// <summary>
    /// Shares _allowDelete with CanEditDeleteACLType.
    /// </summary>
    public bool CanDelete
    {
      get { return _allowDelete; }
      set { _allowDelete = value; }
    }

    /// <summary>
    /// This getter requires CreateType to be set, because a null ACL type id cannot be cast to the enum. The
    /// same holds for the three getters below it.
    /// </summary>
    public ACLType CreateACLType
    {
      get { return (ACLType) (CreateType?.ACLTypeId); }
      // Assigning to this or any of the other three ACLType properties has no effect; each value
      // is derived only from its AccessListType property.
      set { }
    }
    public ACLType ReadACLType
    {
      get { return (ACLType)(ReadType?.ACLTypeId); }
      set {  }
    }
    public ACLType UpdateACLType
    {
      get { return (ACLType)(UpdateType?.ACLTypeId); }
      set {  }
    }
    public ACLType DeleteACLType
    {
      get { return (ACLType)(DeleteType?.ACLTypeId); }
      set {  }
    }

    /// <summary>
    /// These four entries supply the ACLTypeId values that the ACLType getters above cast to the
    /// enum.
    /// </summary>
    public AccessListType CreateType
    {
      get { return _createType; }
      set { _createType = value; }
    }

    public AccessListType ReadType
    {
      get { return _readType; }
      set { _readType = value; }
    }

    public AccessListType UpdateType
    {
      get { return _updateType; }
      set { _updateType = value; }
    }

    public AccessListType DeleteType
    {
      get { return _deleteType; }
      set { _deleteType = value; }
    }

    public bool CanEditCreateACLType
    {
      get { return _allowCreate; }
      set { if (_allowCreate != value) _allowCreate = value; }
    }

    /// <summary>
    /// Only this property reads or writes _allowRead; unlike the other three flags it has no second
    /// property.
    /// </summary>
    public bool CanEditReadACLType
    {
      get { return _allowRead; }
      set { if (_allowRead != value) _allowRead = value; }
    }

    public bool CanEditUpdateACLType
    {
      get { return _allowUpdate; }
      set { if (_allowUpdate != value) _allowUpdate = value; }
    }

    public bool CanEditDeleteACLType
    {
      get { return _allowDelete; }
      set { if (_allowDelete != value) _allowDelete = value; }
    }
  }
}
