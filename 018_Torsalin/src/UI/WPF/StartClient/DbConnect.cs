using System;
using System.Runtime.CompilerServices;
using Torsalin.Common.Notification;
using Torsalin.Security.Dongle;
using Torsalin.Security.Dongle.Model;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;

namespace Torsalin.UI.WPF.StartClient
{
    /// <summary>
    /// Login start-up step that reports itself as a post-authentication step. Its Name is null and
    /// its Progress is always 0.
    /// </summary>
    public class DbConnect : IScreenInitialization
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DbConnect()
        {
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        /// <summary>
        /// Each call builds a new ScreenInitStruct, so no result object is shared between Execute
        /// calls or with TryRepair.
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

        public int Progress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0; }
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
    }
}
