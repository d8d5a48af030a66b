/*
 * Records user actions as AuditLog entities through a short-lived ClientContext built from the
 * injected IClientContext, and can also attach notifications to the record. Overloads that take a
 * string id convert it with ToGuid and delegate. Single-notification overloads wrap the
 * notification in a one-item list. The notification path writes the log only when the UI settings
 * enable auditing, then works out receivers from audit membership and model permissions, and saves
 * a Notification for each model. The overloads without notifications always write the log.
 */
using Torsalin.Common.Querying;
using Torsalin.MetaData;
using Torsalin.UI.Audit.Model;
using Torsalin.UI.Notification;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Torsalin.UI.Audit.Services
{
    using Torsalin.MetaData.Configuration.DOD;

    public class AuditManager : IAuditManager
    {
        /// <summary>
        /// Parent context; each write opens its own ClientContext from it and disposes that context
        /// at the end of the call.
        /// </summary>
        private IClientContext clContext;

        public AuditManager(IClientContext commonCont)
        {
            clContext = commonCont;           
        }

        /// <summary>
        /// A null notification becomes a null list, so the core overload returns right after the
        /// audit step.
        /// </summary>
        public void WriteUserAction(string ObjectType, int ActionId, string EntityName, Guid ObjectGuid, string Remark, NotificationModel notifToSend, AuditXmlDescription Changes = null)
        {
            IList<NotificationModel> notifs = null;
            if(notifToSend != null)
                notifs = new List<NotificationModel>() { notifToSend};
            WriteUserAction(ObjectType, ActionId, EntityName, ObjectGuid, Remark, notifs, Changes);
        }

        /// <summary>
        /// Same as the Guid form after converting ObjectId with ToGuid.
        /// </summary>
        public void WriteUserAction(string ObjectType, int ActionId, string EntityName, string ObjectId, string Remark, NotificationModel notifToSend, AuditXmlDescription Changes = null)
        {
            IList<NotificationModel> notifs = null;
            if (notifToSend != null)
                notifs = new List<NotificationModel>() { notifToSend };
            WriteUserAction(ObjectType, ActionId, EntityName, ObjectId.ToGuid(), Remark, notifs, Changes);
        }

        /// <summary>
        /// Core overload. SaveChanges runs once for the audit log and once more for each
        /// notification that reaches the end of the loop.
        /// </summary>
        public void WriteUserAction(string ObjectType, int ActionId, string EntityName, Guid ObjectGuid, string Remark, IList<NotificationModel> notificsToSend, AuditXmlDescription Changes = null)
        {
            using (ClientContext cont = new ClientContext(clContext))
            {
                var uSettings = cont.GetUISettings();
                bool WriteAudit = uSettings.IsAuditEnable;
                // auditId stays Guid.Empty when auditing is off, and the permission branch treats
                // that as a reason to stop.
                Guid auditId = Guid.Empty;
                AuditType Audit = null;
                var currentUser = cont.GetCurrentUser();
                if (WriteAudit)
                {
                    var curObj = cont.QueryList<AuditType>();
                    // The audit type is matched by name. Without a match the log gets no Type_Ref,
                    // and the permission filter below keeps nothing, so the method returns.
                    Audit = curObj.Where(np => np.Name == ObjectType).FirstOrDefault();

                    var AuditObj = cont.CreateNew<Audit.Model.AuditLog>();
                    if (Audit != null)
                        AuditObj.Type_Ref = Audit.__id;
                    AuditObj.Action = ActionId;
                    // The action time is stored in UTC.
                    AuditObj.ActionDate = DateTime.Now.ToUniversalTime();
                    AuditObj.EntityName = EntityName;
                    AuditObj.CommonObjectId = ObjectGuid;
                    if (Changes != null)
                        AuditObj.Changes = Changes.ToXml().ToString();
                    if (currentUser != null)
                    {
                        // The current user is linked through a separate AuditUser entity, and no
                        // link is made when there is no current user.
                        var aUser = cont.CreateNew<Audit.Model.AuditUser>();
                        aUser.AuditUserInUser = currentUser;
                        AuditObj.AuditLog_InUser = aUser;
                    }
                    AuditObj.Remark = Remark;
                    cont.SaveChanges();
                    // The saved record's id is kept so every notification can point back to it
                    // through SourceAudit_Ref.
                    auditId = AuditObj.__id;
                }
                // Without notifications the method ends here, after the optional audit step.
                if (notificsToSend == null) return;
                foreach (var notificToSend in notificsToSend)
                {
                    if (notificToSend == null) continue;
                    // If the entity's definition exists and has ModelPermissionIsApplied set to
                    // true, receiver computation is skipped. notifyIds then stays null, which
                    // gives an empty receiver list.
                    MetaData.Configuration.DOD.ObjectDefinition od = clContext?.MetaDataProvider?.GetDefinition(EntityName);
                    List<Guid> notifyIds = null;
                    if (od == null || od.ModelDefinition?.ModelPermissionIsApplied != true)
                    {
                        // Every early exit in this branch is a return rather than a continue, so
                        // it also drops the remaining notifications in the list.
                        if (WriteAudit == false || auditId == Guid.Empty) return;

                        //eval is aduit apply check
                        var userMbr = cont.QueryList<AuditUserMember>().Where(x => x.AuditUserMbrSubjUser_Ref == currentUser.__id);

                        // Walks from the current user's AuditUserMember rows to the real users
                        // they cover, then to those users' group permission members, removing
                        // duplicates at each step.
                        var resl = userMbr.SelectMany(resourse =>
                        {
                            return resourse.AuditUserMbrRealUsers.ToList();
                        }).Distinct();
                        var finalList = resl.SelectMany(resourse =>
                        {
                            return resourse.UserMemberInUserGroup.ModelPermissionsMember.ToList();
                        }).Distinct();

                        // Only permission members tied to the matched audit type remain; with no
                        // matched type, the list is empty.
                        var spMb = finalList.Where(x => x.AuditType_Ref != null)?.ToList()?.Where(x => Audit != null && x.AuditType_Ref == Audit.__id)?.ToList();

                        if (spMb == null || spMb.Count() == 0) { return; }

                        // Gathers the ids of users listed for add permission; a missing member or
                        // list contributes nothing.
                        var addIds = spMb.SelectMany(r =>
                        {
                            return r.ModelPermissionMember?.AddPermissionMbrUsers?.Select(x => x.__id).ToList() ?? new List<Guid>();
                        }).Distinct();

                        // Gathers the ids of users listed for delete permission in the same way.
                        var delIds = spMb.SelectMany(r =>
                        {
                            return r.ModelPermissionMember?.DeletePermissionMbrUsers?.Select(x => x.__id).ToList() ?? new List<Guid>();
                        }).Distinct();

                        // Adding, restoring and modifying notify the add list, while deleting and
                        // archiving notify the delete list. Any other code leaves notifyIds null,
                        // which ends the method at the next check.
                        switch (ActionId)
                        {
                            case (int)UserAction.UserActionEnum.AddedEntity:
                            case (int)UserAction.UserActionEnum.RestoredFromArchive:
                                {
                                    notifyIds = addIds?.ToList();
                                    break;
                                }
                            case (int)UserAction.UserActionEnum.DeletedEntity:
                            case (int)UserAction.UserActionEnum.PostedToArchive:
                                {
                                    notifyIds = delIds?.ToList();
                                    break;
                                }
                            case (int)UserAction.UserActionEnum.ModifiedEntity:
                                {
                                    notifyIds = addIds?.ToList();
                                    break;
                                }
                        }

                        if (notifyIds == null || notifyIds.Count() == 0)
                        {
                            return;
                        }
                        else
                        {
                            // The current user must appear in the list or the method returns; when
                            // present, that user is removed so the sender is not a receiver. For
                            // example, {A, B, current} becomes {A, B}, while {A, B} ends the
                            // method.
                            var res_ = notifyIds.Where(r => r == currentUser.__id).ToList();
                            if (res_ == null || res_.Count() == 0) return;

                            notifyIds = notifyIds.Except(res_).ToList();
                        }
                    }

                    // Receivers are the users whose __id is in notifyIds, and the list is empty
                    // when notifyIds is null.
                    notificToSend.Receivers = cont.QueryList<User>().Where(x => notifyIds != null && notifyIds.Contains(x.__id))?.ToList();
                    notificToSend.SenderRef = currentUser;
                    notificToSend.Action = cont.CreateNew<NotificationAction>();
                    // Each masked mode is compared with 1, so a flag counts only when
                    // NotificationMode AND that flag equals exactly 1. Otherwise, or when auditing
                    // is off, a simple flash notification type is used.
                    notificToSend.Action.ActionType = WriteAudit &&
                                                      ((notificToSend.NotificationMode & (int)NotificationBits.OpenObjectInModifyMode) == 1 ||
                                                      (notificToSend.NotificationMode & (int)NotificationBits.OpenObjectInViewMode) == 1)
                        ? (int)NotificationActionType.OpenObjectInModifyMode
                        : (int)NotificationActionType.SimpleFlashNotification;

                    // A separate Notification entity copies the model's mode, the audit id, the
                    // sender and the receivers, and is saved before the next model is processed.
                    var notification = cont.CreateNew<Notification>();
                    notification.NotificationRef = notificToSend;
                    notification.SourceAudit_Ref = auditId;
                    notification.SenderRef = currentUser;
                    foreach (var rec in notificToSend.Receivers)
                        notification.Receivers.Add(rec);

                    notification.notificationMode = notificToSend.NotificationMode;
                    cont.SaveChanges();

                    
                }
        

            }
        }

        /// <summary>
        /// String-id form of the notification-list overload.
        /// </summary>
        public void WriteUserAction(string ObjectType, int ActionId, string EntityName, string ObjectId, string Remark, IList<NotificationModel> notificsToSend, AuditXmlDescription Changes = null)
        {
            WriteUserAction(ObjectType, ActionId, EntityName, ObjectId.ToGuid(), Remark, notificsToSend, Changes);
        }

        /// <summary>
        /// Writes the audit record whatever the audit setting is, and sends no notifications.
        /// </summary>
        public void WriteUserAction(string ObjectType, int ActionId, string EntityName, Guid ObjectGuid, string Remark = "", AuditXmlDescription Changes = null)
        {
            using (ClientContext cont = new ClientContext(clContext))
            {
                var uSettings = cont.GetUISettings();

                var curObj = cont.QueryList<AuditType>();
                AuditType Audit = curObj.Where(np => np.Name == ObjectType).FirstOrDefault();

                var currentUser = cont.GetCurrentUser();
                var AuditObj = cont.CreateNew<Audit.Model.AuditLog>();
                if (Audit != null)
                    AuditObj.Type_Ref = Audit.__id;
                AuditObj.Action = ActionId;
                AuditObj.ActionDate = DateTime.Now.ToUniversalTime();
                AuditObj.EntityName = EntityName;
                AuditObj.CommonObjectId = ObjectGuid;
                if (Changes != null)
                    AuditObj.Changes = Changes.ToXml().ToString();
                if (currentUser != null)
                {
                    var aUser = cont.CreateNew<Audit.Model.AuditUser>();
                    aUser.AuditUserInUser = currentUser;
                    AuditObj.AuditLog_InUser = aUser;
                }

                AuditObj.Remark = Remark;
                cont.SaveChanges();
            }
        }

        /// <summary>
        /// String-id form of the overload without notifications.
        /// </summary>
        public void WriteUserAction(string ObjectType, int ActionId, string EntityName, string ObjectId, string Remark = "", AuditXmlDescription Changes = null)
        {
            WriteUserAction(ObjectType, ActionId, EntityName, ObjectId.ToGuid(), Remark, Changes);
        }
        public AuditXmlDescription GetXmlDescription(object obj, string[] fields)
        {
            return null;
        }
        public AuditXmlDescription ParseXmlToModel(XDocument xml)
        {
            return null;
        }

    }


}
