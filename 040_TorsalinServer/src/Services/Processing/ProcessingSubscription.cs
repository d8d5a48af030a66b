/*
 * Settable data holder describing a processing subscription: which query of which type to run with
 * which string parameters, and the details used to authenticate. It has no behaviour of its own.
 */
using System.Collections.Generic;
using Torsalin.Common;
using Torsalin.Common.Querying;

namespace Torsalin.Server.Services.Processing
{
    public class ProcessingSubscription
    {
        /// <summary>
        /// Every member starts at its default, so all strings and the parameter list are null until
        /// they are assigned.
        /// </summary>
        public ProcessingSubscription()
        {
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string source;
        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        private string query;
        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        private string queryType;
        public string QueryType
        {
            get { return queryType; }
            set { queryType = value; }
        }

        /// <summary>
        /// A public field with no initializer, so callers must create the list before adding to it.
        /// </summary>
        public List<string> QueryParameters;

        /// <summary>
        /// A public field, unlike the members around it, which are properties backed by private
        /// fields.
        /// </summary>
        public string QueryTypeAssembly;

        private string authAdress;
        public string AuthAdress
        {
            get { return authAdress; }
            set { authAdress = value; }
        }

        private string login;
        public string Login
        {
            get { return login; }
            set { login = value; }
        }

        private string password;
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
