using System;
using Priravo.Common.Linking.Model;

namespace Priravo.Server.Linking
{
    /// <summary>
    /// Raised by the linking service to those waiting for a linked user's authentication.
    /// </summary>
    public class LinkingAuthResultEventArgs : EventArgs
    {
        public LinkingAuthResultEventArgs(WcfLinkingAuthResult authInfo)
        {
            AuthInfo = authInfo;
        }

        public WcfLinkingAuthResult AuthInfo { get; private set; }
    }
}
