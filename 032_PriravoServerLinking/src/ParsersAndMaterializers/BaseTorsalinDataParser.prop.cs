/*
 * Per-instance state shared by the parser's methods: the temp-table list, the materializer,
 * RecursiveAttach's visited set, queues awaiting UI notification, objects deleted in the current
 * message and the MakeTempObject cache. ParseRecievedData clears the queue and deleted lists for
 * each message.
 */
namespace Priravo.Server.Linking.ParsersAndMaterializers
{
    using Priravo.Server.Interfaces;
    using Priravo.Server.Linking.Interfaces;
    using Priravo.Server.Linking.Model;
    using Data.Linking.Model.Old;
    using Torsalin.Exceptions;
    using Torsalin.Interfaces.Logging;
    using Torsalin.ReferenceCollector;
    using System.Collections.Generic;
    using System.Data.Objects;
    public partial class BaseTorsalinDataParser : IDataParserAndNotifier
    {
        private List<C_TempTable> tempTableNames;
        private IDataMaterializer materializer;
        private List<object> attachedObjects = new List<object>();
        private List<Queue> queueList = new List<Queue>();
        protected List<object> deletedObjects = new List<object>();
        private Dictionary<object, object> tempedObjects = new Dictionary<object, object>();
    }
}
