/*
 * Handles one message-driven request whose payload is a recipient address. It queries the modem
 * service for rows tied to that address, reads the first two strings as the send command and the
 * message text, and passes them to ExecuteSend. After a successful send it sets the messageID
 * autonumber for the address and marks that address's unsent EventMessage rows in one Operative
 * batch. The task returns false when no usable result comes back, and true once a send has been
 * attempted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torsalin.Common.Messaging;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Common.Tasking;

using Torsalin.Server.Persistence;
using Torsalin.Server.Services.Modem;
using Torsalin.Server.Services.Processing.MessageDriven;

using Torsalin.Common.Reporting;

namespace Torsalin.Server.Services.Modem
{
    /// <summary>
    /// ProcessRequest returns a bool boxed as object.
    /// </summary>
    public class ModemSendSmsTask : MessageDrivenTask
    {
        #region Parameters
        /// <summary>
        /// Defaults to ModemService.ServiceName, and Host.Query is addressed to this name.
        /// </summary>
        private string _modemServiceName = ModemService.ServiceName;
        /// <summary>
        /// Имя сервиса модема, через который отправлять сообщения (например "COM7" ).
        /// </summary>
        public string ModemServiceName
        {
            get { return _modemServiceName; }
            set { _modemServiceName = value; }
        }

        private Torsalin.Interfaces.Statistic.IStatistic _statistic;
        protected Torsalin.Interfaces.Statistic.IStatistic Statistic
        {
            get { return _statistic; }
            private set { _statistic = value; }
        }

        #endregion
        #region Implementation
        protected override object ProcessRequest(object request)
        {
            // Get address and query database for list of String.
            ClosedParameterEntityProperty adressProperty = new ClosedParameterEntityProperty("Address");
            // The filter compares Address for equality over a String entity set; the address value
            // itself goes separately in the query dictionary, under the property's name.
            ClosedParameterValue addressValue = new ClosedParameterValue(ClosedParameterValueOperator.Equals, adressProperty);
            ClosedParameterEntitySet set = new ClosedParameterEntitySet(typeof(String), addressValue);
            ClosedParameter parameter = new ClosedParameter(set);


            // A request that is not a string throws InvalidCastException here; a null address
            // passes the cast and is handled in the update statement.
            String address = (String)request;

            TypedObject queryResult = Host.Query(ModemServiceName,
                new Dictionary<string, TypedObject> { { DataSourceService.EntityParameter, TypedObject.Create(parameter) }, { adressProperty.Name, TypedObject.Create(address) } });

            // The request counter is bumped before the result is checked, so it counts every
            // request, including those that send nothing.
            Statistic.Count("Exec:{0}:{1}:{2}", Name, "Request", 1);


            if (queryResult == null)
                return false;

            if (queryResult.Type.GetGenericTypeDefinition() == typeof(DataSourceExecuteResult<>))
            {
                // Result is read by position: the first item is the command and the second is the
                // message text.
                IEnumerator<String> enumerator = queryResult.GetProperty<IEnumerable<String>>("Result").GetEnumerator();

                // Create new command request.
                String command = "";

                if (!enumerator.MoveNext())
                {
                    log.Error("Recieved empty data set. This mention and not allowed behaviour. Create ModemMonitor specifially for this cause!");
                    return false;
                }

                command = enumerator.Current;

                // read message from DB
                enumerator.MoveNext();
                String message = enumerator.Current;

                log.Debug("Sending SMS with command <{0}>", command);
                if (ExecuteSend(command, message))
                {
                    // This runs only after ExecuteSend returns true, and before the rows are
                    // marked as sent.
                    AutonumberHelper.setAutonumber("messageID", String.Format("{0}", address));

                    PostPersistenceTransactionDescriptor[] updateTranzactions = new PostPersistenceTransactionDescriptor[1];
                    // Single quotes are doubled, so an address such as O'Neil stays a single SQL
                    // literal. Only rows still at 0 move to 2, so rows that already carry another
                    // flag keep it.
                    String updateCommnd = String.Format("UPDATE EventMessage SET SentFlag=2 WHERE Address='{0}' and SentFlag=0", (address ?? String.Empty).Replace("'", "''"));
                    updateTranzactions[0] = new PostPersistenceTransactionDescriptor(updateCommnd);
                    var batch2 = PresistenceServices.ExecuteSingleBatch("EventMessage", "Operative");
                    batch2.ExecuteAll(updateTranzactions);                    
                }
                else
                    Statistic.Count("Exec:{0}:{1}:{2}", Name, "ExecuteSendFail", 1);


                

                // Returns true even when the send failed; that case shows only in the
                // ExecuteSendFail counter.
                return true;
            }
            else
                return false;

            
        }
        #endregion
    }
}
