/*
 * Start-up step that, like DbConnect, reports itself as a post-authentication step and also
 * subscribes to entity-monitor notifications for ChkA. Each member returns a fixed value: Execute
 * and TryRepair hand back a fresh default ScreenInitStruct, Name is null, Progress stays 0, and
 * Notify ignores its events.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torsalin.Common.Notification;
using Torsalin.Security.Dongle;
using Torsalin.Security.Dongle.Model;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;

namespace Torsalin.UI.WPF.StartClient
{
    public class DbDisconnect : IScreenInitialization, IEntityMonitorSubscriber<ChkA>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DbDisconnect()
        {
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        /// <summary>
        /// The result is built without reading the form, so every field keeps its default value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            var result = new ScreenInitStruct();

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            var result = new ScreenInitStruct();

            return result;
        }

        /// <summary>
        /// The private setter discards what is assigned, so Progress reads 0 before and after
        /// Execute.
        /// </summary>
        public int Progress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        public bool IsPostAuthentication
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SettingsLinkClick(IAuthenticationForm form)
        {
        }

        private TimeSpan maxWaitTime;
        private ChkA chkA;
        private int progress;

        /// <summary>
        /// Monitor events and the entity collection are ignored, and no field is updated here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<ChkA> entities)
        {
        }
    }
}
