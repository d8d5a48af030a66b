/*
 * Plain data holder for one routing endpoint: a name, a RoutingPointType, an IP string and a
 * connection string, each exposed through a read-write property.
 */
using System.Xml.Serialization;

namespace Torsalin.Server.Services.Routing
{
    public class RoutingPoint
    {
        /// <summary>
        /// Fields hold whatever callers assign, including null; nothing here checks the IP format
        /// or the connection string.
        /// </summary>
        private string name;
        private RoutingPointType type;
        private string ip;
        private string connectionString;
    
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    
        public RoutingPointType Type
        {
            get { return type; }
            set { type = value; }
        }
    
        public string IP
        {
            get { return ip; }
            set { ip = value; }
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }
    }
}
