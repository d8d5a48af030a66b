/*
 * Waits for a ChkA entity from the entity monitor and turns its data into the PriravoAssociation
 * that later stages read through IPriravoAssociation. The constructor subscribes this instance,
 * Notify stores the first entity of an Added event, and Execute polls that field until it is set
 * or the wait limit passes. A non-empty ChkA message fails the stage with that message. Otherwise
 * the association is registered and given the subsystem name "Yasen", and the form's product name
 * is set from the branch type.
 */
using Priravo.Client.Logic;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Torsalin.Common.Notification;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Priravo.Client.Initialization
{
    public class DbDisconnect : IScreenInitialization,IEntityMonitorSubscriber<Torsalin.Security.Dongle.Model.ChkA>
    {
        private Torsalin.Security.Dongle.Model.ChkA chkA;
        private TimeSpan maxWaitTime = new TimeSpan(0, 0, 30);

        public DbDisconnect()
        {
            RC.Get<IEntityMonitor>().Subscribe<Torsalin.Security.Dongle.Model.ChkA>(this);
        }

        public string Name
        {
            get
            {
                return "Инициализация внутренней логики приложения...";
            }
        }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            try
            {
                Progress = 10;

                TimeSpan timePassed = new TimeSpan();
                TimeSpan delay = new TimeSpan(0, 0, 0, 0, 300);
                // Polls every 300 ms and gives up once the total exceeds 30 seconds. After 100
                // sleeps the total is exactly 30 s, which does not exceed the limit, so the
                // timeout comes after the 101st sleep, at about 30.3 s. Once Notify has stored an
                // entity, as on TryRepair after an earlier run, no waiting happens.
                while (chkA == null)
                {
                    Thread.Sleep(delay);
                    timePassed = timePassed.Add(delay);
                    if (timePassed > maxWaitTime)
                    {
                        return new ScreenInitStruct
                        {
                            Result = false,
                            ErrorMessage = "Превышено время ожидания запуска клиента."
                        };
                    }
                }

                if (!string.IsNullOrEmpty(chkA.Message))
                {
                    return new ScreenInitStruct
                    {
                        Result = false,
                        ErrorMessage = chkA.Message
                    };
                }

                PriravoAssociation assoc = new PriravoAssociation(chkA.Data);
                RC.Register<IPriravoAssociation>(assoc);
                assoc.SubSystemName = "Yasen";
                // Branch types other than STkl and SMog leave the form's product name as it was.
                if (assoc.BranchType == PriravoBranchType.STkl)
                    form.SetProductName("ТКЛ");
                else if (assoc.BranchType == PriravoBranchType.SMog)
                    form.SetProductName("МОГ");

                Progress = 100;
            }
            catch (UIException e)
            {
                return new ScreenInitStruct { ErrorMessage = e.UIMessage, Result = false };
            }
            catch (Exception e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e,true);
                return new ScreenInitStruct { Result = false, ErrorMessage = "Инициализация внутренней логики приложения." };
            }
            return new ScreenInitStruct { Result = true };
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        public int Progress { get; private set; }

        public bool IsPostAuthentication { get { return false; } }

        public void SettingsLinkClick(IAuthenticationForm form) { }


        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Torsalin.Security.Dongle.Model.ChkA> entities)
        {
            // Only Added events with at least one entity count, and only the first entity is kept;
            // a later Added event replaces the stored one.
            if (monitorEvent == EntityMonitorEvent.Added && entities.Count > 0)
            {
                this.chkA = entities.First();
            }
        }
    }
}
