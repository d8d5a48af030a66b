using System;
using System.Runtime.Serialization;

namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Subscription to one page of a query: the server sends changes of the entries that fall on
    /// the page PageIndex of PageSize entries.
    /// </summary>
    [DataContract]
    public class ClientPagedSubscription : ClientSubscription
    {
        [DataMember]
        int pageIndex;

        [DataMember]
        int pageSize;

        internal ClientPagedSubscription() { }

        public ClientPagedSubscription(IContextListener listener, Type type, int pageIndex, int pageSize)
            : base(listener, type)
        {
            this.pageIndex = pageIndex;
            this.pageSize = pageSize;
        }

        public int PageIndex
        {
            get { return pageIndex; }
        }

        public int PageSize
        {
            get { return pageSize; }
        }
    }
}
