/*
 * Creates notification records and their per-user delivery rows through the DataManager resolved
 * from the processing center, and keeps a cached list of notification groups. The shorter
 * CreateNotification overloads fill in Level 3 and IsMass false and end in the five-argument
 * version. That version looks a group up by name, throws if it is absent, stores one Notification
 * and then one Notification2User row for each enabled group member. The UserIds overloads end in
 * the seven-argument version, which instead creates a missing group and sends either to the listed
 * users or to the group's members. Optional metadata is turned into XML text by reflection and
 * stored as the notification's Context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Server.Services.Processing;
using Data.Common.Model;
using Torsalin.Common.Querying;
using System.ServiceModel;
using Torsalin.Server.Data.Common.Model;
using System.ServiceModel.Web;
using Torsalin.Server.Classes;
using System.Reflection;
using System.Xml.Linq;
using Torsalin.Interfaces;
using Torsalin.Server.Services.Data;
using Torsalin.Common.Environment;

namespace Torsalin.Server.Services.Notification
{
    /// <summary>
    /// Each call resolves "DataManager" by name again; the only state kept between calls is the
    /// _groups cache, which CheckGroup updates inside a lock on _sync.
    /// </summary>
    public class NotificationManager : INotificationManager, IContextListener
    {
        private readonly UserInfo userInfo;
        private readonly ClientSubscription eventSubscribtion;
        private readonly IProcessingCenter processingCenter;
        /// <summary>
        /// Cache of notification groups; it stays null until CreateGroup creates the list, and
        /// CheckGroup reloads it only when it is already present.
        /// </summary>
        private IList<NotificationGroup> _groups;
        private readonly object _sync = new object();
        private readonly Interfaces.Logging.ILog _log;
        private readonly List<Notification> _cachedNotifs;
        /// <summary>
        /// Only the processing center is stored; every later data operation resolves its
        /// DataManager through it.
        /// </summary>
        public NotificationManager(
            IProcessingCenter procCenter)
        {
            this.processingCenter = procCenter;
        }

        #region INotificationManager Members

        
        public void CreateNotification(string NotificationGroupName, string Message, NotificationMetaModel Meta = null)
        {
            // Example: CreateNotification("Orders", "Done") runs as Level 3, IsMass false, Meta
            // null in the five-argument overload.
            CreateNotification(NotificationGroupName, Message, 3, false, Meta);
        }

        
        public void CreateNotification(string NotificationGroupName, string Message, short Level, NotificationMetaModel Meta = null)
        {
            CreateNotification(NotificationGroupName, Message, Level, false, Meta);
        }

        
        public void CreateNotification(string NotificationGroupName, string Message, bool IsMass, NotificationMetaModel Meta = null)
        {
            CreateNotification(NotificationGroupName, Message, 3, IsMass, Meta);
        }

        public void CreateNotification(string NotificationGroupName, string Message, short Level, bool IsMass, NotificationMetaModel Meta = null)
        {
            // The group is matched by exact name, and FirstOrDefault yields null when none
            // matches; the check below then throws instead of creating the group.
            NotificationGroup grup = (NotificationGroup)((DataManager)processingCenter.Resolve("DataManager")).Select(typeof(NotificationGroup).FullName)
                .Filter(n => n.Name == NotificationGroupName)
                .Execute().FirstOrDefault();

            

            if (grup == null)
            {
                if (_log != null)
                    _log.Error("Группа оповещения с именем {0} не найдена и не может быть создана", NotificationGroupName);
                throw new InvalidOperationException("Отсутствует запись NotificationGroup с именем = " + NotificationGroupName);
            }
            DataManager dataManager = ((DataManager) processingCenter.Resolve("DataManager"));
            // The notification is stored before any recipient rows because each Notification2User
            // row needs its NotificationId; Context holds the XML text of Meta, or null when Meta
            // is null.
            Notification noti = (Notification)dataManager.Create(typeof(Notification).FullName, new Dictionary<string, object>
                    {
                        {"CreationDate", DateTime.Now},
                        {"IsMass", IsMass},
                        {"Level", Level},
                        {"Message", Message},
                        {"Context", Meta == null ? null : parseNotificationMetaToXml(Meta).ToString()},
                        {"NotificationGroupId", grup.NotificationGroupId}
                    });

            
            // A group whose Users collection is null leaves the notification stored but with no
            // recipient rows.
            if (grup.Users == null)
                return;

            // Disabled users are skipped; each enabled member gets one unsent row that copies
            // IsMass and links both the group and the notification.
            grup.Users.Where(user => user.IsEnabled)
                    .ToList()
                    .ForEach(user => ((DataManager)processingCenter.Resolve("DataManager"))
                        .Create(typeof(Notification2User).FullName, new Dictionary<string, object>
                    {
                        {"UserId", user.UserId},
                        {"NotificationGroupId", grup.NotificationGroupId},
                        {"IsSended", false},
                        {"IsMass", IsMass},
                        {"NotificationId", noti.NotificationId}
                    }));
        }

        /// <summary>
        /// Проверяет наличие или создает новую группу нотификаций
        /// </summary>
        public bool CheckGroup(string groupName)
        {
            
            lock (_sync)
            {
            // Nothing is inserted when the cache is still null or already holds a group with this
            // name; the lock stops two callers from both seeing the name as missing and inserting
            // it twice.
            if (_groups != null && !_groups.Any(x => x.Name == groupName))
            {
                ((DataManager) processingCenter.Resolve("DataManager")).Create(typeof (NotificationGroup).FullName,
                                                            new Dictionary<string, object>
                                                                {
                                                                    {"Name", groupName},
                                                                    {"DefaultLevel", (short) 3},
                                                                    {"IsMass", false},
                                                                    {"DefaultMessage", "Внимание!"}
                                                                });

                // After the insert the cache is reloaded from storage rather than appended to, so
                // it keeps only groups that are enabled and not deleted.
                var groups = ((IEnumerable)((DataManager)processingCenter.Resolve("DataManager")).Select(typeof(NotificationGroup).FullName).Execute()).Cast<NotificationGroup>();

                _groups = groups.Where(x => x.IsEnabled && !x.IsDeleted).ToList();
              }
            }

            return true;
        }

        public void CreateGroup(string Name, short DefaultLevel = 2, bool IsMass = false, string DefaultMessage = "Внимание!")
        {
            // Unlike CheckGroup, this inserts without looking for an existing name and appends the
            // result to the cache, creating the list on first use; the as cast yields null if
            // Create returns another type.
            var ng = ((DataManager) processingCenter.Resolve("DataManager"))
                                                            .Create(typeof (NotificationGroup).FullName,
                                                                    new Dictionary<string, object>
                                                                        {
                                                                            {"Name", Name},
                                                                            {"DefaultLevel", DefaultLevel},
                                                                            {"IsMass", IsMass},
                                                                            {"DefaultMessage", DefaultMessage}
                                                                        }) as NotificationGroup;

            if (_groups == null)
            {
                _groups = new List<NotificationGroup>();
            }

            _groups.Add(ng);
        }
        
        public void CreateNotification(string Message, short Level, bool IsMass, NotificationMetaModel Meta, params Guid[] UserIds)
        {
            // Passing true for IgnoreNotificationGroup means no group is looked up or created and
            // the notification has no group id, so delivery goes only to UserIds.
            this.CreateNotification(null, Message, Level, IsMass, Meta, true, UserIds);
        }
        
        public void CreateNotification(string NotificationGroupName, string Message, short Level, bool IsMass, NotificationMetaModel Meta, params Guid[] UserIds)
        {
            this.CreateNotification(NotificationGroupName, Message, Level, IsMass, Meta, false, UserIds);
        }

        public void CreateNotification(string NotificationGroupName, string Message, short Level, bool IsMass, NotificationMetaModel Meta, bool IgnoreNotificationGroup, params Guid[] UserIds)
        {
            NotificationGroup grup = null;
            if (!IgnoreNotificationGroup)
            {
                grup = (NotificationGroup) ((DataManager) processingCenter.Resolve("DataManager"))
                    .Select(typeof (NotificationGroup).FullName)
                    .Filter(x => x.Name == NotificationGroupName)
                    .Execute().FirstOrDefault();
            }

            // Unlike the five-argument overload, a missing group is created here, taking this
            // call's Level, Message and IsMass as its defaults; a failed insert throws
            // NotificationFaultException with code 1.
            if (grup == null && !IgnoreNotificationGroup)
            {
                grup = new NotificationGroup
                {
                    NotificationGroupId = Guid.NewGuid(),
                    CreationDate = DateTime.Now,
                    DefaultLevel = Level,
                    DefaultMessage = Message,
                    IsMass = IsMass,
                    IsEnabled = true,
                    Name = NotificationGroupName,
                    UpdateDate = DateTime.Now
                };

                DataManager dh = (DataManager)processingCenter.Resolve("DataManager");

                if (dh.Create(grup) == DataResult.InsertUnSuccess)
                {
                    throw new NotificationFaultException() { codeEx = 1, description = string.Format("Группа оповещения {0} отсутствует и не может быть создана", NotificationGroupName) };
                }
            }

            string sContext = null;
            // parseNotificationMetaToXml returns null for a null Meta, so the Context then stays
            // null.
            XDocument context = parseNotificationMetaToXml(Meta);
            if (context != null)
                sContext = context.ToString();

            // The id is generated here so the recipient rows below can reference
            // noti.NotificationId.
            Notification noti = new Notification
            {
                NotificationId = Guid.NewGuid(),
                CreationDate = DateTime.Now,
                IsMass = IsMass,
                Level = Level,
                Message = Message,
                Context = sContext,
                NotificationGroupId = IgnoreNotificationGroup ? null : (Guid?)grup.NotificationGroupId
            };

            // One DataManager stores the notification and all recipient rows, and it is disposed
            // when the block ends.
            using (DataManager dh = (DataManager)processingCenter.Resolve("DataManager"))
            {
                dh.Create(noti);

                if (UserIds.Length > 0)
                {
                    foreach (Guid g in UserIds)
                    {
                        // Each listed id is checked against enabled Customers; an unknown or
                        // disabled id is skipped without failing the call.
                        if (dh.Store.Customers.Any(t => t.UserId == g && t.IsEnabled)) 
                        {
                            DataResult r = dh.Create(new Notification2User
                            {
                                UserId = g,
                                NotificationGroupId = IgnoreNotificationGroup ? null : (Guid?)grup.NotificationGroupId,
                                IsSended = false,
                                IsMass = IsMass,
                                NotificationId = noti.NotificationId
                            });
                            // InsertSuccess and any result not named below reach default and
                            // continue; InsertUnSuccess or UnknowAction stops the loop with code
                            // 1.
                            switch (r)
                            {
                                case DataResult.InsertSuccess:
                                default:
                                    break;
                                case DataResult.InsertUnSuccess:
                                case DataResult.UnknowAction:
                                    throw new NotificationFaultException() { codeEx = 1, description = "При создании в NotificationGroup произошла ошибка" };
                            }
                        }
                    }
                }
                else if (grup != null)
                {
                    // With no UserIds, the enabled group members become the recipients. When the
                    // group is ignored, grup is null, this branch does not run, and the
                    // notification is stored with no recipients.
                    NotificationGroup grup2 = grup;
                    grup.Users.Where(user => user.IsEnabled).ToList().ForEach(user => dh.Create(new Notification2User
                    {
                        UserId = user.UserId,
                        NotificationGroupId = grup2.NotificationGroupId,
                        IsSended = false,
                        IsMass = IsMass,
                        NotificationId = noti.NotificationId
                    }));
                }
            }
        }

        private XDocument parseNotificationMetaToXml(NotificationMetaModel Meta)
        {
            if (Meta == null)
                return null;

            XDocument ret = new XDocument();

            Type m = typeof(NotificationMetaModel);

            IEnumerable<PropertyInfo> props = m.GetProperties();

            XElement root = new XElement("NotificationMeta");

            // A CreationDate equal to MinValue is replaced with the current time on the caller's
            // own Meta object, so the caller sees the change after the call.
            if (Meta.CreationDate == DateTime.MinValue)
                Meta.CreationDate = DateTime.Now;

            foreach (PropertyInfo p in props)
            {
                // Each public property of NotificationMetaModel becomes one child element named by
                // GetElementTag, filled with the property's value read by reflection.
                string tag = NotificationMetaModel.GetElementTag(p.Name);
                object val = m.GetProperty(p.Name).GetValue(Meta, null);
                // When the tag is CreationDate, the value is cast to DateTime and written as text
                // in this custom format instead of the default XML date form.
                if(tag == "CreationDate")
                    root.SetElementValue(tag, ((DateTime)(val)).ToString("dd/MM/yyy HH:mm:ss"));
                else
                root.Add(new XElement(tag, val));
            }
            ret.Add(root);
            return ret;
        }

        #endregion

        #region IContextListener Members

        public void Update(EntityStateEntry entry)
        {
        }

        #endregion
    }
}
