using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Data.Common;
using Data.Common.Model;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.Server.Management;
using Torsalin.UI.Interfaces;
using System.Data;
using System.Windows.Forms;
using System.Windows.Threading;
using Entity = Data.Common.Model.Entity;

namespace Torsalin.UI.Notification {
	/// <summary>
	/// Главный менеджер необходимый для обеспечения работы системы уведомлений
	/// на сторонее клиента(пользователя).
	/// Получает сообщения, которые предназначены для текущего пользователя. 
	/// </summary>
	public class NotificationManager : INotificationManager, IContextListener, IClientContextDepended {
		private IClientContext clientContext;
		private IUser _currentUser;
		private IList<NotificationGroup> _groups;
		private readonly NotificationMetaParser _metaParser;

		private IEntityMonitor _monik;
		private object _sync;
		private ClientSubscription _ClientSubscriptionDataMessage;
		private ClientSubscription _ClientSubscriptionNotificationGroup;

		public void MarkAsRead(NotificationModel Notification) {
			if (Notification is NotificationModel && Notification != null) {
				#region NotificationMarkedAsRead audit

				var auditId = Guid.Empty;
				var audit = ((IDataContext)clientContext).Create<Audit>();
				_monik.OnNotificationMarkedAsRead(audit);
				if (audit.EntityState == System.Data.EntityState.Added) {
					((IDataContext)clientContext).Save();

					auditId = audit.Id;
				}

				#endregion // NotificationMarkedAsRead audit

				NotificationModel toEdit = Notification;
				toEdit.HasBeenRead = DateTime.Now;

				
				clientContext.Save("http://tempuri.org/Common/NotificationModel/", auditId);
			}
		}
		public NotificationModel NewNotificationModel(Guid NotificationGroupId, PageInfo LinkInfo = null)
		{
			return NewNotificationModel(NotificationGroupId, null, 0, LinkInfo);
			
		}
		public NotificationModel NewNotificationModel(Guid NotificationGroupId, string Message, PageInfo LinkInfo = null)
		{
			return NewNotificationModel(NotificationGroupId, Message, 0, LinkInfo);
		}
		public NotificationModel NewNotificationModel(Guid NotificationGroupId, string Message, short Level, PageInfo LinkInfo = null)
		{
			DateTime dt = DateTime.Now;
			NotificationModel result = ((IDataContext)clientContext).Create<NotificationModel>();
			result.GroupId = NotificationGroupId;
			result.Message = Message;
			result.Level = Level;
			result.When = dt;
			if (LinkInfo != null) {
				result.LinkNamespace = LinkInfo.Namespace;
				result.LinkPageClass = LinkInfo.PageClass;
				result.LinkType = LinkInfo.LinkType;
				result.LinkParameter = LinkInfo.Parameter;
				result.LinkHelp = LinkInfo.Help;
			}
			NotificationGroup ngrp = _groups.FirstOrDefault(u => u.Id == NotificationGroupId);
	        
		    if (ngrp != null) 
            {
		        #region SendNotificationGroup audit

		        var auditId = Guid.Empty;
		        var audit = ((IDataContext) clientContext).Create<Audit>();
		        _monik.OnSendNotificationGroup(audit);
		        if (audit.EntityState == System.Data.EntityState.Added) {
		            ((IDataContext) clientContext).Save();

		            auditId = audit.Id;
		        }

		        #endregion // SendNotificationGroup audit

		        NotificationGroup nG = ngrp;
		        nG.LastMessage = Message;
		        nG.LastNotificationModelTime = result.When;
			}
			return result;
		}
		public void SendNotification(Guid NotificationGroupId, string Message)
		{
			SendNotification(NotificationGroupId, Message, 0);
		}
		public void SendNotification(Guid NotificationGroupId, string Message, short Level) {
			NotificationModel toSend = NewNotificationModel(NotificationGroupId, Message, Level);
			SendNotification(toSend, Guid.Empty);
		}
		public void SendNotification(NotificationModel toSend, Guid auditId) {
			// получатели
			foreach (var group in _groups.Where(u => u.Id == toSend.GroupId)) {
				// установим только запрошенным пользователям
				IEnumerable<Entity2Group> entity2Groups = clientContext.GetObjects<Entity2Group>()
					.Where(g => (g.Entity.Id == group.Id));

				// получаем Id пользователей включая пользователей из групп
				List<Personal> users = new List<Personal>();
				foreach (Entity2Group entity2Group in entity2Groups) {
					users.Add(clientContext.GetObjects<PersonalGroup>()
							.FirstOrDefault(pg => pg.Id == entity2Group.PersonalGroup.Id)
							.Personal);

					users.AddRange(clientContext.GetObjects<Personal2PersonalGroup>()
							.Where(pg => pg.Group.Id == entity2Group.PersonalGroup.Id)
							.Select(pg => pg.Personal));
				}

				((IDataContext)clientContext).Save();
				foreach (Personal user in users.Distinct()) {
					Notification2User notification = (Notification2User)((IDataContext) clientContext)
						.Create<Data.Common.Model.Notification2User>();
					notification.NotificationModel = toSend;
					notification.Personal = user;
					notification.WhenAdded = DateTime.Now;
				}
			}
			

			try {
				clientContext.Save("http://tempuri.org/Common/NotificationModel/", auditId);
			} catch (Exception e) {
				throw new InvalidOperationException("Ошибка при отправлении пользователю " + string.Format("{0}", _currentUser.Id) + " уведомления: " + toSend.Message, e);
			}
		}
		private List<NotificationModel> _currentNotifications;
		public List<NotificationModel> GetCurrentNotifications() {
			return _currentNotifications;
		}
		public void CheckExistingNotifications() {
			IDataContext dataContext = (IDataContext)clientContext;

			IEnumerable<NotificationModel> ret = dataContext.GetObjects<NotificationModel>()
						.Where(o => o.Notification2Users.Any(k => k.Personal.Id == _currentUser.Id)
						&& !(o.Notification2Users.Any(f => f.Personal.Id == _currentUser.Id && f.HasBeenRead != null))
						)
						.OrderByDescending(k => k.When);

			if (ret.ToList().Count() < 1) {
				_currentNotifications = null;
			} else {
				_currentNotifications =  ret.ToList();
				
			}
		}

		public IList<NotificationGroup> GetNotificationGroups()
		{
			return _groups;
		}
		public void ShowNotification(string message, short level, PageInfo linkInfo = null)
		{
			if (_currentNotifications == null)
				_currentNotifications = new List<NotificationModel>();
			_currentNotifications.Insert(0, NewNotificationModel(_groups[0].Id, message, level, linkInfo));
		}
		public void Open(NotificationModel notificationModel)
		{
	        if (notificationModel != null)
	        {
		        #region NotificationOpened audit

		        var auditId = Guid.Empty;
		        var audit = ((IDataContext) clientContext).Create<Audit>();
		        _monik.OnNotificationOpened(audit);
		        if (audit.EntityState == System.Data.EntityState.Added) {
		            ((IDataContext) clientContext).Save();

		            auditId = audit.Id;
		        }

		        #endregion // NotificationOpened audit

		        if (notificationModel.GetType() != typeof (CustomNotificationModel))
		        {
		            var opened = new OpenedNotification(notificationModel, _currentUser);
		            opened.Call(this, EventArgs.Empty);

                    NotificationModel toEdit = notificationModel;
                    toEdit.HasBeenRead = DateTime.Now;

                    
		            clientContext.Save("http://tempuri.org/Common/NotificationModel/", auditId);
                    
		        }
                else
                {
                    var customNotificationModel = (CustomNotificationModel) notificationModel;
                    switch (customNotificationModel.LinkType)
		            {
		                case NotificationLinkType.Page:
		                    ApplicationPageContainer.Instance.Navigate(customNotificationModel.GetType(), customNotificationModel.LinkNamespace, customNotificationModel.LinkPageClass);
		                    break;
		                case NotificationLinkType.MetaPage:
                            //transform text into parameters string (data need to be added in meta in additional field)
                            customNotificationModel.LinkParameter = _metaParser.Parse(_currentUser.Id, customNotificationModel.Data, customNotificationModel.LinkParameter,(long) customNotificationModel.LinkUkaz);
				            ApplicationPageContainer.Instance.Navigate(typeof(CustomNotificationModel), customNotificationModel.LinkNamespace, customNotificationModel.LinkPageClass, customNotificationModel.LinkParameter);
				            break;
		            }
                }
	        }

		}
	    #region IContextListener members
        public void Update(EntityStateEntry entry)
        {
			lock (_sync) {
				CheckExistingNotifications();
			}
        }


        public void Stop()
        {
            if (_ClientSubscriptionDataMessage is ClientSubscription)
                _ClientSubscriptionDataMessage.Cancel();
            if (_ClientSubscriptionNotificationGroup is ClientSubscription)
                _ClientSubscriptionNotificationGroup.Cancel();
        }

        public void Start()
        {
            _ClientSubscriptionDataMessage = new ClientSubscription(Subscriptions.Email, typeof(NotificationModel));
            ((IClientContext)clientContext).Subscribe(_ClientSubscriptionDataMessage, this);
            _ClientSubscriptionNotificationGroup = new ClientSubscription(Subscriptions.EmailTable,typeof(NotificationGroup));
            ((IClientContext)clientContext).Subscribe(_ClientSubscriptionNotificationGroup, this);
            CheckExistingNotifications();
        }
        #endregion
    }
}
