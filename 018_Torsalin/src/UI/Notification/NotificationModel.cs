/*
 * Holds one notification's data for a popup as plain stored values: every property reads and
 * writes its own backing field with no checks, conversion or change notification, so a bound view
 * won't refresh when a value is set after binding.
 */
using System;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Interfaces;

namespace Torsalin.UI.Notification
{
    /// <summary>
    /// Model for NotificationPopup;
    /// </summary>
    public class NotificationModel
    {
        /// <summary>
        /// Until assigned, the Guid fields are Guid.Empty, Level is 0, the flags are false and Date
        /// is DateTime.MinValue, as for any new instance.
        /// </summary>
        private Guid _notificationId;
        private Guid _notificationGroupId;
        private short _level;
        private bool _isMass;
        private DateTime _date;
        private Guid _userId;
        /// <summary>
        /// This is nullable, so a missing read date is null, unlike Date, which can't be null.
        /// </summary>
        private DateTime? _dateRead;
        private bool _isRealRead;
        private string _message;
        /// <summary>
        /// The object-typed fields keep the reference they are given; setting them copies nothing
        /// and accepts null.
        /// </summary>
        private PageInfo _metaItem;
        private IActionUnit _action;
        private string _notificationGroupName;

        public Guid NotificationId
        {
            get { return _notificationId; }
            set { _notificationId = value; }
        }

        public Guid NotificationGroupId
        {
            get { return _notificationGroupId; }
            set { _notificationGroupId = value; }
        }

        public short Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public bool IsMass
        {
            get { return _isMass; }
            set { _isMass = value; }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public DateTime? DateRead
        {
            get { return _dateRead; }
            set { _dateRead = value; }
        }

        public bool IsRealRead
        {
            get { return _isRealRead; }
            set { _isRealRead = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public PageInfo MetaItem
        {
            get { return _metaItem; }
            set { _metaItem = value; }
        }

        public IActionUnit Action
        {
            get { return _action; }
            set { _action = value; }
        }
        public string NotificationGroupName
        {
            get { return _notificationGroupName; }
            set { _notificationGroupName = value; }
        }
    }
}
