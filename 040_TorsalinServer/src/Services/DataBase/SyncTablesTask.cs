/*
 * Pulls table changes from each configured sync server and applies them locally when the
 * message-driven task runs: ProcessRequest calls SyncTables, which walks SyncServers one at a
 * time. For each server, one stored procedure returns the sync table definition and a second one
 * analyses it into per-table key sets and object sets. Those sets drive local deletes, remote
 * fetches and an import through ObjectRetriever.Add on a shared ClientContext. Afterwards,
 * imported objects get KeyUid values, inserted and updated objects are bulk-saved through an
 * ObjectContext, and tables with object changes are marked processed and logged inside a
 * per-server log session. Configuration comes from lazily cached Params properties, and failures
 * are logged per table and per server so one failure does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Data.Common.Model;
using Torsalin.Common.DataBase;
using Torsalin.Common.Querying;
using Torsalin.Server.Services.Processing;
namespace Torsalin.Server.Services.DataBase {
#region ClassDoc
/// <summary>
/// Класс представляет задачу синхронизации таблиц с удаленными серверами
/// </summary>
#endregion
[System.Runtime.InteropServices.GuidAttribute("C76AF2F4-33FD-4962-ABD5-B00DCDABF023")]
public class SyncTablesTask : Torsalin.Server.Services.Processing.MessageDriven.MessageDrivenTask {
    private readonly object thisLock = new object();
    private readonly Torsalin.Common.Logging.Logger log = Torsalin.Common.Logging.LogManager.GetCurrentClassLogger();
    // ---------------------------------------------------------------------------
    #region Params
    // ---------------------------------------------------------------------------
    // ---------------------------------------------------------------------------
    string _dataProcessingCenterName;
    /// <summary>
    /// Processing center used for local deletes, for the entity lookups in the KeyUid pass and as
    /// the inner context of the import. It is read from Params on first access with the default
    /// "DataProcessingCenter" and then cached. Setting it to null makes the next access read Params
    /// again.
    /// </summary>
    private string DataProcessingCenterName {
        get {
            if ((_dataProcessingCenterName == null))
            {
                _dataProcessingCenterName = base.Params.Get("DataProcessingCenterName", "DataProcessingCenter");
            }
            return _dataProcessingCenterName;
        }
        set {
            _dataProcessingCenterName = value;
        }
    }
    // ---------------------------------------------------------------------------
    string _commonProcessingCenterName;
    /// <summary>
    /// Processing center that the import ClientContext and the CheckInits context in SyncTables are
    /// built on. It is lazily read and cached like the other parameters, with the default
    /// "CommonProcessingCenter".
    /// </summary>
    private string CommonProcessingCenterName {
        get {
            if ((_commonProcessingCenterName == null))
            {
                _commonProcessingCenterName = base.Params.Get("CommonProcessingCenterName", "CommonProcessingCenter");
            }
            return _commonProcessingCenterName;
        }
        set {
            _commonProcessingCenterName = value;
        }
    }
    // ---------------------------------------------------------------------------
    string _clientContextClientType;
    /// <summary>
    /// Client type passed to the import ClientContext constructor together with
    /// ClientContextCallbackType; the default is "Custom".
    /// </summary>
    private string ClientContextClientType {
        get {
            if ((_clientContextClientType == null))
            {
                _clientContextClientType = base.Params.Get("ClientContextClientType", "Custom");
            }
            return _clientContextClientType;
        }
        set {
            _clientContextClientType = value;
        }
    }
    // ---------------------------------------------------------------------------
    string _clientContextCallbackType;
    /// <summary>
    /// Callback type for the same constructor, with the default "DataBase". If Params yields null
    /// the field stays null, so it is read again on the next access.
    /// </summary>
    private string ClientContextCallbackType {
        get {
            if ((_clientContextCallbackType == null))
            {
                _clientContextCallbackType = base.Params.Get("ClientContextCallbackType", "DataBase");
            }
            return _clientContextCallbackType;
        }
        set {
            _clientContextCallbackType = value;
        }
    }
    // ---------------------------------------------------------------------------
    string _remoteRootWCF;
    /// <summary>
    /// Used as the server name when SyncTables looks up the remote entity schema, and as the prefix
    /// of RemoteClientContextWcfAddress. Its default is the mode's default server port converted to
    /// text.
    /// </summary>
    private string RemoteRootWcf {
        get {
            if ((_remoteRootWCF == null))
            {
                _remoteRootWCF = base.Params.Get("RemoteRootWCF", Torsalin.Common.Sys.ModeInfo.Instance.GetServerDefaultPort().ToString());
            }
            return _remoteRootWCF;
        }
        set {
            _remoteRootWCF = value;
        }
    }
    // ---------------------------------------------------------------------------
    string _remoteClientContextWCFAddress;
    /// <summary>
    /// Address the remote object queries go to. When it is not configured, it is RemoteRootWcf
    /// followed by "/302": with a default port of 8080 and no RemoteRootWCF parameter, it becomes
    /// "8080/302". The address is built once, so a later change to RemoteRootWcf does not alter an
    /// address already cached here.
    /// </summary>
    private string RemoteClientContextWcfAddress {
        get {
            if ((_remoteClientContextWCFAddress == null))
            {
                _remoteClientContextWCFAddress = base.Params.Get("RemoteClientContextWCFAddress", this.RemoteRootWcf + "/302");
            }
            return _remoteClientContextWCFAddress;
        }
        set {
            _remoteClientContextWCFAddress = value;
        }
    }
    // ---------------------------------------------------------------------------
    IList<SyncServer> _syncServers;
    /// <summary>
    /// Servers to synchronise, read once through the Params GetSyncServers helper. SyncTables
    /// iterates them in list order and handles each one independently, with its own log session and
    /// its own error handling.
    /// </summary>
    private IList<SyncServer> SyncServers {
        get {
            if ((_syncServers == null))
            {
                _syncServers = base.Params.GetSyncServers("SyncServers");
            }
            return _syncServers;
        }
        set {
            _syncServers = value;
        }
    }
    // ---------------------------------------------------------------------------
    string _disableTriggers;
    /// <summary>
    /// Kept as text on purpose. Only the exact values "true" and "false" override the provider's
    /// DisableTriggers flag in SyncTables; any other text keeps the provider's choice. The default
    /// "false" therefore makes SaveChanges receive 0 unless this is configured otherwise.
    /// </summary>
    private string DisableTriggers {
        get {
            if ((this._disableTriggers == null))
            {
                this._disableTriggers = base.Params.Get("DisableTriggers", "false");
            }
            return this._disableTriggers;
        }
        set {
            this._disableTriggers = value;
        }
    }
    // ---------------------------------------------------------------------------
    public bool AllowExistanceByIndexes {
        get;
        set;
    } = true;
    // ---------------------------------------------------------------------------
    #endregion
    // ---------------------------------------------------------------------------
    #region Misc methods
    // ---------------------------------------------------------------------------
    private List<Torsalin.Common.DataBase.SyncTableInfo> GetSyncTableInfoForServer(SyncServer server) {
        // Looks up the SyncTableInfo entity by name without an exact match. It then loads all its
        // rows at property level, through a context bound to the server's local processing center.
        EntityInfo e = this.GetLocalEntityInfo("SyncTableInfo", server.LocalProcCenterName, false);
        return this.ObjectRetriever.GetList<Torsalin.Common.DataBase.SyncTableInfo>(new ClientContext(server.LocalProcCenterName), e, QueryLevelOfDetail.Properties);
    }
    // ---------------------------------------------------------------------------
    private EntityInfo GetLocalEntityInfo(string entityName, string serverName, bool exactByName) {
        // A fresh ClientContext per call yields the default processing center for that name, and
        // that center's schema resolves the entity. SyncTables checks the result for null only for
        // the table's own local entity.
        ClientContext cc = new ClientContext(serverName);
        ProcessingCenter pc = (ProcessingCenter)(cc.CreateDefaultProcessingCenter());
        return pc.MetaData.Schema.EntityInfo.GetByName(entityName, exactByName);
    }
    // ---------------------------------------------------------------------------
    protected virtual List<SyncTable> FilterTables(List<SyncTable> originalCollection) {
        // Overridable hook that returns the list it receives unchanged.
        return originalCollection;
    }
    // ---------------------------------------------------------------------------
    private void SyncTables() {
        try
        {
            // Servers are processed one after another. logSessionId is scoped to a single server,
            // so each server gets at most one log session: it is opened on the first table that
            // imports and closed in the finally block below.
            foreach (SyncServer server in this.SyncServers)
            {
                this.Info("Starting Sync with " + server.LocalProcCenterName);
                // Stays null until a table import succeeds. The finally block still calls
                // uspSyncLogSessionClose, passing null, when no session was opened.
                string logSessionId = null;
                try
                {
                    // uspSyncGetData returns the sync table definitions for this server's
                    // KeySyncTableInfoId and culture. The reader is buffered and mapped by
                    // fetchSyncTable into an array.
                    SyncTable[] task = ((SyncTable[])(Torsalin.Common.DataBase.DatabaseUtility.ProcessSingleRow(new Func<System.Data.Common.DbCommand, object>(this.Db.Provider.MakeSprocCommand("uspSyncGetData").Set("KeySyncTableInfoId", server.KeySyncTableInfoId).Set("CultureCode", server.CultureCode).BufferExecuteReader().fetchSyncTable), false)));
                    // Only a single row is processed. Zero rows and more than one row both lead to
                    // the "No Sync Tables Found" message.
                    if ((task.Length == 1))
                    {
                        SyncTable t = task[0];
                        this.Info(("Sync Analyzing for " + server.LocalProcCenterName));
                        // The analysis window is widened by one day on each side, so a definition
                        // covering days 10 to 12 is analysed from day 9 to day 13. The condition
                        // XML and the search string are sent only when non-empty. A null result
                        // becomes an empty sequence, so the loop below then runs zero times.
                        IEnumerable<SyncTableAnalyseResult> syncTables = ((IEnumerable<SyncTableAnalyseResult>)(DatabaseUtility.ProcessSingleRow(new Func<System.Data.Common.DbCommand, object>(this.Db.Provider.MakeSprocCommand("uspSyncAnalyseData").Set("KeySyncTableInfoId", server.KeySyncTableInfoId).Set("DateTo", t.DateTo.AddDays(1)).Set("DateFrom", t.DateFrom.AddDays(-1)).Set("KeySyncTableId", t.KeySyncTableId).Set("IsSelect", t.IsSelectAnalize).Set("IsInsert", t.IsInsertAnalize).Set("IsUpdate", t.IsUpdateAnalize).Set("IsDelete", t.IsDeleteAnalize).Set("QueryTimeOutSec", t.AnalyzeQueryTimeOutSec).Set("CultureCode", server.CultureCode).SetIf("UserDefinedConditionXml", !(string.IsNullOrEmpty(t.UserDefinedConditionXml)), t.UserDefinedConditionXml).SetIf("SearchString", !(string.IsNullOrEmpty(t.SearchString)), t.SearchString).BufferExecuteReader().fetchSyncTableAnalyseResult), true)) ?? Enumerable.Empty<SyncTableAnalyseResult>());
                        // context targets the data center. clientContext targets the common
                        // center, carries context as its inner context and is reused for every
                        // analysed table of this server.
                        ClientContext context = new ClientContext(DataProcessingCenterName);
                        ClientContext clientContext = new ClientContext(CommonProcessingCenterName, ClientContextClientType, ClientContextCallbackType, context);
                        // Properties of SyncTableInfo and SyncColInfo are gathered once per
                        // server. tableProperties also supplies the entity ordering used later
                        // through ToTable.
                        PropertyInfo[] tableProperties = Torsalin.Common.Sys.Reflection.GetProperties(type => ((type == typeof(SyncTableInfo)))).ToArray();
                        PropertyInfo[] columnProperties = Torsalin.Common.Sys.Reflection.GetProperties(type => ((type == typeof(SyncColInfo)))).ToArray();
                        foreach (SyncTableAnalyseResult at in syncTables)
                        {
                            // The shared clientContext is reset at the start of every table,
                            // before any import setting is made for it. The session entry below is
                            // still checked explicitly before it is added.
                            clientContext.Reset();
                            SyncTableAnalyseResult changedTable = at;
                            // The insert and update counts in this message add the key-based sets
                            // to the object-based sets.
                            this.Info(((string.Concat("Analyzed!!!", changedTable.NameOfTable, ". Started Change Analyzing: Delete ", Convert.ToString(changedTable.KeysSetToDelete.Count()), ", Insert ", Convert.ToString((changedTable.KeysSetToInsert.Count() + changedTable.ObjectsSetToInsert.Count())), ", Update ", Convert.ToString((changedTable.KeysSetToUpdate.Count() + changedTable.ObjectsSetToUpdate.Count())), ", TransferFrom ", Convert.ToString(changedTable.KeysSetToTransferFrom.Count()), ", TransferTo ", Convert.ToString(changedTable.KeysSetToTransferTo.Count())))));
                            EntityInfo lEntity = this.GetLocalEntityInfo(changedTable.NameOfTable, server.LocalProcCenterName, true);
                            // A table whose name has no local entity, found by exact name, is
                            // logged and skipped; the remaining tables are still processed.
                            if ((lEntity == null))
                            {
                                this.Error(("Could not find local entity for table " + changedTable.NameOfTable + " for remote server " + server.LocalProcCenterName));
                            }
                            else
                            {
                                this.Info(((lEntity.Name + "-> isRoot=" + lEntity.IsRoot) + lEntity.AscendantInfo + lEntity.RootEntity));
                                SyncTableInfo dati = t.ToDataObject();
                                // The session holds the definition as a SyncTableInfo under a
                                // fixed key. An existing entry is removed first so that Add never
                                // meets a duplicate key.
                                if (clientContext.Session.ContainsKey("SyncTableInfo"))
                                {
                                    clientContext.Session.Remove("SyncTableInfo");
                                }
                                clientContext.Session.Add("SyncTableInfo", dati);
                                // The remote entity is resolved with RemoteRootWcf as the server
                                // name. Its XML fills slot 2 of DataImportXml by default.
                                EntityInfo rEntity = this.GetLocalEntityInfo(changedTable.NameOfTable, this.RemoteRootWcf, true);
                                bool sendEntity = false;
                                // Import settings for this table. Slots 0 and 1 of DataImportXml
                                // are filled by the branches below. Import type 1 holds unless the
                                // transfer-from branch switches it to 3.
                                clientContext.IsSkipXsdImportTypes = true;
                                clientContext.IsDataImportOnly = true;
                                clientContext.DataImportXml = new string[] {
                                                null,
                                                null,
                                                rEntity.ToXml()};
                                clientContext.DataImportType = 1;
                                // A key delete puts the local entity's XML into slot 0 and sets
                                // sendEntity. sendEntity later lets the post-import block run even
                                // when Add returns 0.
                                if ((changedTable.KeysSetToDelete.Count() > 0))
                                {
                                    clientContext.DataImportXml[0] = lEntity.ToXml();
                                    sendEntity = true;
                                    // Deletes run against a copy of context on the data center,
                                    // using the SyncTableInfo and SyncColInfo properties gathered
                                    // above.
                                    this.DeleteServerObjectsByKeys(new ClientContext(context), changedTable.NameOfTable, changedTable.KeysSetToDelete, DataProcessingCenterName, tableProperties, columnProperties);
                                    this.Info(((lEntity.Name + "-> isRoot=" + lEntity.IsRoot) + changedTable.KeysSetToDelete.Count()));
                                }
                                else
                                {
                                    this.Info(("remote server try Query from remote server (delete) " + RemoteClientContextWcfAddress));
                                    this.GetRemoteServerObjectsByKeys(new ClientContext(context), changedTable.NameOfTable, changedTable.KeysSetToDelete, RemoteClientContextWcfAddress, tableProperties, columnProperties);
                                }
                                // Insert keys are fetched from the remote address with the local,
                                // import and remote entity infos, in that order. The fetched
                                // result becomes DataImportObjectXml, and both entity XMLs are
                                // set.
                                if ((changedTable.KeysSetToInsert.Count() > 0))
                                {
                                    sendEntity = true;
                                    EntityInfo impEntity = this.GetLocalEntityInfo("ForImportSyncData", server.LocalProcCenterName, false);
                                    object tr = this.GetRemoteServerObjectsByKeysAll(new ClientContext(context), changedTable.NameOfTable, changedTable.KeysSetToInsert, RemoteClientContextWcfAddress, new EntityInfo[] {
                                                lEntity,
                                                impEntity,
                                                rEntity});
                                    clientContext.DataImportXml[0] = lEntity.ToXml();
                                    clientContext.DataImportXml[1] = rEntity.ToXml();
                                    clientContext.DataImportObjectXml = tr;
                                    this.Info(("remote server try Query from remote server (insert) " + RemoteClientContextWcfAddress));
                                }
                                // relations is shared by the update branch and the transfer-from
                                // branch; when both run, the later branch overwrites it.
                                List<EntityRelationKeys> relations = null;
                                if ((changedTable.KeysSetToUpdate.Count() > 0))
                                {
                                    EntityInfo impEntity = this.GetLocalEntityInfo("ForImportSyncData", server.LocalProcCenterName, false);
                                    List<EntityKey> relationKeys = (from x in changedTable.KeysSetToUpdate
                                                                    select x.Key as EntityKey).ToList();
                                    object tr = this.GetRemoteServerObjectsByKeysAll(new ClientContext(context), changedTable.NameOfTable, relationKeys, RemoteClientContextWcfAddress, new EntityInfo[] {
                                                lEntity,
                                                impEntity,
                                                rEntity});
                                    // An update entry's SubKey becomes LocalId and its Key becomes
                                    // RemoteKey, which is the reverse of the transfer-from mapping
                                    // below.
                                    relations = changedTable.KeysSetToUpdate.Select(x => new EntityRelationKeys {
                                        LocalId = x.SubKey,
                                        RemoteKey = x.Key
                                    }).ToList();
                                    // If an earlier delete or insert set sendEntity, slots 0 and 1
                                    // carry the local and remote XML. Otherwise only slot 2 is
                                    // rewritten and slots 0 and 1 stay as they were.
                                    if (sendEntity)
                                    {
                                        clientContext.DataImportXml[0] = lEntity.ToXml();
                                        clientContext.DataImportXml[1] = rEntity.ToXml();
                                    }
                                    else
                                    {
                                        clientContext.DataImportXml[2] = rEntity.ToXml();
                                    }
                                    // The pair of fetched objects and relations replaces any
                                    // DataImportObjectXml that the insert branch set.
                                    clientContext.DataImportObjectXml = new object[] {
                                                    tr,
                                                    relations};
                                    this.Info(("remote server try Query from remote server (update) " + RemoteClientContextWcfAddress));
                                }
                                // Object-based deletes go by id and object type rather than by
                                // key, and unlike key deletes they do not set sendEntity.
                                if ((changedTable.ObjectsSetToDelete.Count > 0))
                                {
                                    this.DeleteServerObjectsByIdAndObjectType(new ClientContext(context), changedTable.NameOfTable, changedTable.ObjectsSetToDelete, DataProcessingCenterName, tableProperties, columnProperties);
                                    this.Info((lEntity.Name + "-> isRoot=" + lEntity.IsRoot + changedTable.ObjectsSetToDelete.Count()));
                                }
                                // Transfer-from uses the ForImportExtendSyncData entity and maps
                                // Key to LocalId and SubKey to RemoteKey. It replaces
                                // DataImportXml with a two-slot array, DataImportObjectXml with
                                // its own pair, and the import type with 3, so it overrides what
                                // the earlier branches prepared.
                                if ((changedTable.KeysSetToTransferFrom.Count() > 0))
                                {
                                    EntityInfo importExEntity = this.GetLocalEntityInfo("ForImportExtendSyncData", server.LocalProcCenterName, false);
                                    List<EntityKey> relationKeys = changedTable.KeysSetToTransferFrom.Select(x => x.Key as EntityKey).ToList();
                                    object tr = this.GetRemoteServerObjectsByKeysAll(new ClientContext(context), changedTable.NameOfTable, relationKeys, RemoteClientContextWcfAddress, new EntityInfo[] {
                                                lEntity,
                                                importExEntity});
                                    relations = changedTable.KeysSetToTransferFrom.Select(x => new EntityRelationKeys {
                                        LocalId = x.Key,
                                        RemoteKey = x.SubKey
                                    }).ToList();
                                    clientContext.DataImportXml = new string[] {
                                                    lEntity.ToXml(),
                                                    importExEntity.ToXml()};
                                    clientContext.DataImportObjectXml = new object[] {
                                                    tr,
                                                    relations};
                                    clientContext.DataImportType = 3;
                                    this.Info(("remote server try Query from remote server (transferFrom) " + RemoteClientContextWcfAddress));
                                }
                                clientContext.Set("ForImportSyncData.ChangingExtendedCondition", "ForImportSyncData.IsSyncImported = 0");
                                try
                                {
                                    // Add always runs. The block continues when Add returns
                                    // non-zero or sendEntity is set, and only if the context
                                    // reports no error. Example: Add returns 0 after a key delete,
                                    // but sendEntity is true, so post-processing still runs.
                                    if ((((this.ObjectRetriever.Add(clientContext, "ForImportSyncData") != 0) | sendEntity) && !(clientContext.IsErrorOccured)))
                                    {
                                        // The log session is opened at most once per server, on
                                        // the first table that reaches this point, and its id is
                                        // reused by the uspSyncLog calls of later tables.
                                        if ((logSessionId == null))
                                        {
                                            logSessionId = (string)(DatabaseUtility.ProcessSingleRow(new Func<System.Data.Common.DbCommand, object>(this.Db.Provider.MakeSprocCommand("uspSyncLogSessionOpen").Set("KeySyncTableInfoId", server.KeySyncTableInfoId).BufferExecuteReader().fetchSyncLogPacket), false));
                                        }
                                        // For each entity type in ToTable order except
                                        // SyncTableInfo, the imported objects that the session
                                        // holds under the type's name receive a KeyUid.
                                        foreach (EntityWithPriority ewp in tableProperties.ToTable())
                                        {
                                            if ((ewp.Entity != typeof(SyncTableInfo)))
                                            {
                                                PropertyInfo[] pis = Torsalin.Common.Sys.Reflection.GetProperties(type => ((type == ewp.Entity))).ToArray();
                                                EntityInfo ei = this.GetLocalEntityInfo(ewp.Entity.Name, DataProcessingCenterName, true);
                                                // The Deleted property, when the type has one,
                                                // decides which KeyUid value the objects receive.
                                                PropertyInfo delProperty = pis.FirstOrDefault(x => x.DeclaringType.IsPublic && ((x.Name == "Deleted")));
                                                Torsalin.Common.Querying.ClientContext cntx = new Torsalin.Common.Querying.ClientContext(DataProcessingCenterName);
                                                // A session entry that is missing or is not an IList
                                                // skips the type.
                                                System.Collections.IList ls = clientContext.Session[ewp.Entity.Name] as System.Collections.IList;
                                                if (ls != null)
                                                {
                                                    foreach (var i in ls)
                                                    {
                                                        if (delProperty != null)
                                                        {
                                                            ExpressionBuilder<object> eb = Torsalin.Common.Sys.Reflection.MakePredef<object>();
                                                            // The predicate Deleted == true is applied to the
                                                            // whole list ls, not to the current item. So either
                                                            // every object in the list gets a new Guid, when
                                                            // none is deleted, or every object gets the fixed
                                                            // Guid, when at least one is deleted. Example: with
                                                            // three objects and one marked deleted, all three
                                                            // receive the fixed value.
                                                            Expression<Func<object, bool>> ex = eb.CreateBinary(eb.Parameter(0, ei.Name), delProperty.Name, eb.Constant(true, delProperty.PropertyType), ExpressionType.Equal);
                                                            if ((ls.AsQueryable().Where(ex.As<object, bool>())
                                                                        .Count() == 0))
                                                            {
                                                                // KeyUid is looked up on the entity's own type. If
                                                                // no such property exists, FirstOrDefault returns
                                                                // null and SetValue throws, and the per-table catch
                                                                // logs the failure.
                                                                pis.FirstOrDefault(x => ((x.DeclaringType == ei.Type) && x.DeclaringType.IsPublic && ((x.Name == "KeyUid")))).SetValue(i, Guid.NewGuid(), null);
                                                            }
                                                            else
                                                            {
                                                                pis.FirstOrDefault(x => ((x.DeclaringType == ei.Type) && x.DeclaringType.IsPublic && ((x.Name == "KeyUid")))).SetValue(i, new Guid("0CD082E2-12E7-4FA1-8111-A77BC8D11D9E"), null);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Types without a Deleted property give each object
                                                            // its own fresh Guid.
                                                            pis.FirstOrDefault(x => ((x.DeclaringType == ei.Type) && x.DeclaringType.IsPublic && ((x.Name == "KeyUid")))).SetValue(i, Guid.NewGuid(), null);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // When the task's culture differs from the server's,
                                        // inserted and updated objects are stamped with the
                                        // server's culture. ToList forces the Select to run,
                                        // because its lambda only sets the property as a side
                                        // effect.
                                        if ((this.CultureCode != server.CultureCode))
                                        {
                                            changedTable.ObjectsSetToInsert.Select(x => {
                                                x.CultureCode = server.CultureCode;
                                                return x;
                                            }).ToList();
                                            changedTable.ObjectsSetToUpdate.ForEach(x => x.CultureCode = server.CultureCode);
                                        }
                                        // Saving, marking as processed and logging happen only
                                        // when there are inserted or updated objects. Key-only
                                        // changes end after the KeyUid pass.
                                        if (((changedTable.ObjectsSetToInsert.Count() > 0) | changedTable.ObjectsSetToUpdate.Count() > 0))
                                        {
                                            EntityInfo ei = this.GetLocalEntityInfo(changedTable.NameOfTable, server.LocalProcCenterName, true);
                                            // pc supplies the metadata and the object space for
                                            // the save. cntx on the common center is the context
                                            // that CheckInits writes into.
                                            ProcessingCenter pc = (ProcessingCenter)(clientContext.CreateDefaultProcessingCenter());
                                            Torsalin.Common.Querying.ClientContext cntx = new Torsalin.Common.Querying.ClientContext(CommonProcessingCenterName);
                                            // The keyed path is taken only when the first inserted
                                            // object implements IEntityWithKey. Update-only
                                            // changes always take the other path.
                                            if (((changedTable.ObjectsSetToInsert.Count() > 0) && (changedTable.ObjectsSetToInsert[0] is System.Data.Objects.DataClasses.IEntityWithKey)))
                                            {
                                                ehContext oldContext = new ehContext(CallContextModeEnum.System);
                                                oldContext.ModifyUsedAppInstance = true;
                                                // StoreDefaultValuesAsItIs is switched off for the
                                                // save and restored after the using block.
                                                bool aStoreDefaultValuesAsItIs = pc.MetaData.StoreDefaultValuesAsItIs;
                                                pc.MetaData.StoreDefaultValuesAsItIs = false;
                                                // A List of the entity's runtime type is built by
                                                // reflection so that the bulk add receives a typed
                                                // list. Adding an object of another type through
                                                // IList.Add throws.
                                                System.Collections.IList objects = (System.Collections.IList)(Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType((((Type)(ei.Type))))));
                                                foreach (var i in changedTable.ObjectsSetToInsert)
                                                {
                                                    if (i is System.Data.Objects.DataClasses.IEntityWithKey)
                                                    {
                                                        System.Data.EntityKey key = ((System.Data.Objects.DataClasses.IEntityWithKey)(i)).EntityKey;
                                                        // Only objects without a key get one, and only when
                                                        // the schema returns a server key for them.
                                                        if ((key == null))
                                                        {
                                                            key = pc.MetaData.Schema.GetServerKey(i);
                                                            if ((key != null))
                                                            {
                                                                ((System.Data.Objects.DataClasses.IEntityWithKey)(i)).EntityKey = key;
                                                            }
                                                        }
                                                    }
                                                    // Inserts come first in the list, followed by
                                                    // updates.
                                                    objects.Add(i);
                                                }
                                                foreach (var i in changedTable.ObjectsSetToUpdate)
                                                {
                                                    objects.Add(i);
                                                }
                                                // Initialisation runs over inserts and updates
                                                // together, after the keys are assigned, so that
                                                // CheckInits can read those keys for global-key
                                                // initialisation.
                                                this.CheckInits(ei.Init, objects, cntx, ei.Type);
                                                // The save runs inside a system-mode call context
                                                // built from oldContext.
                                                using (CallContext ctx = new CallContext(oldContext))
                                                {
                                                    ObjectContext ocntx = null;
                                                    IObjectSpaceRetriever oSpace = pc.ObjectSpace;
                                                    // A caching object space supplies its context inside
                                                    // a save scope; any other object space supplies its
                                                    // own context without one.
                                                    if ((oSpace is ObjectSpaceCacheRetriever))
                                                    {
                                                        ObjectContext octx = ((ObjectSpaceCacheRetriever)(oSpace)).GetContext();
                                                        using (octx.BeginSaveScope())
                                                        {
                                                            octx.AddBulkObjects(objects);
                                                            // Related entities are attached after the bulk add
                                                            // and before SaveChanges.
                                                            this.SetEntityStates(objects, ei.RelationNames, octx, pc);
                                                            // The provider's DisableTriggers flag is the
                                                            // default, and the task's exact "true" or "false"
                                                            // overrides it. SaveChanges then receives 6 when
                                                            // triggers are disabled and 0 otherwise.
                                                            var disTriggers = this.Db.Provider.Mode.GetProvider<IDatabaseProvider>().DisableTriggers;
                                                            if (DisableTriggers == "true")
                                                            {
                                                                disTriggers = true;
                                                            }
                                                            else if (DisableTriggers == "false")
                                                            {
                                                                disTriggers = false;
                                                            }
                                                            octx.SaveChanges(disTriggers ? 6 : 0);
                                                            ocntx = octx;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Same sequence as the cached branch, but on the
                                                        // object space's own context.
                                                        ocntx = oSpace.GetContext();
                                                        ocntx.AddBulkObjects(objects);
                                                        this.SetEntityStates(objects, ei.RelationNames, ocntx, pc);
                                                        var disTriggers = this.Db.Provider.Mode.GetProvider<IDatabaseProvider>().DisableTriggers;
                                                        if (DisableTriggers == "true")
                                                        {
                                                            disTriggers = true;
                                                        }
                                                        else if (DisableTriggers == "false")
                                                        {
                                                            disTriggers = false;
                                                        }
                                                        ocntx.SaveChanges(disTriggers ? 6 : 0);
                                                    }
                                                }
                                                pc.MetaData.StoreDefaultValuesAsItIs = aStoreDefaultValuesAsItIs;
                                            }
                                            else
                                            {
                                                // Same save sequence as above, except that no
                                                // EntityKeys are assigned.
                                                ehContext oldContext = new ehContext(CallContextModeEnum.System);
                                                oldContext.ModifyUsedAppInstance = true;
                                                bool aStoreDefaultValuesAsItIs = pc.MetaData.StoreDefaultValuesAsItIs;
                                                pc.MetaData.StoreDefaultValuesAsItIs = false;
                                                System.Collections.IList objects = (System.Collections.IList)(Activator.CreateInstance(typeof(List<>).MakeGenericType((((Type)(ei.Type))))));
                                                foreach (var i in changedTable.ObjectsSetToInsert)
                                                {
                                                    objects.Add(i);
                                                }
                                                foreach (var i in changedTable.ObjectsSetToUpdate)
                                                {
                                                    objects.Add(i);
                                                }
                                                this.CheckInits(ei.Init, objects, cntx, ei.Type);
                                                using (CallContext ctx = new CallContext(oldContext))
                                                {
                                                    ObjectContext ocntx = null;
                                                    IObjectSpaceRetriever oSpace = pc.ObjectSpace;
                                                    if ((oSpace is ObjectSpaceCacheRetriever))
                                                    {
                                                        ObjectContext octx = ((ObjectSpaceCacheRetriever)(oSpace)).GetContext();
                                                        using (octx.BeginSaveScope())
                                                        {
                                                            octx.AddBulkObjects(objects);
                                                            this.SetEntityStates(objects, ei.RelationNames, octx, pc);
                                                            var disTriggers = this.Db.Provider.Mode.GetProvider<IDatabaseProvider>().DisableTriggers;
                                                            if (DisableTriggers == "true")
                                                            {
                                                                disTriggers = true;
                                                            }
                                                            else if (DisableTriggers == "false")
                                                            {
                                                                disTriggers = false;
                                                            }
                                                            octx.SaveChanges(disTriggers ? 6 : 0);
                                                            ocntx = octx;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ocntx = oSpace.GetContext();
                                                        ocntx.AddBulkObjects(objects);
                                                        this.SetEntityStates(objects, ei.RelationNames, ocntx, pc);
                                                        var disTriggers = this.Db.Provider.Mode.GetProvider<IDatabaseProvider>().DisableTriggers;
                                                        if (DisableTriggers == "true")
                                                        {
                                                            disTriggers = true;
                                                        }
                                                        else if (DisableTriggers == "false")
                                                        {
                                                            disTriggers = false;
                                                        }
                                                        ocntx.SaveChanges(disTriggers ? 6 : 0);
                                                    }
                                                }
                                                pc.MetaData.StoreDefaultValuesAsItIs = aStoreDefaultValuesAsItIs;
                                            }
                                            // The keys of the key-based deletes are joined with
                                            // commas and sent as Keys only when NameOfColumn is
                                            // "Id" or "Uid"; for keys 5 and 7 the parameter
                                            // becomes "5,7".
                                            long[] keysToDelete = changedTable.KeysSetToDelete.Select(x => x.Key).ToArray();
                                            DatabaseUtility.ProcessSingleRow(new Func<System.Data.Common.DbCommand, object>(this.Db.Provider.MakeSprocCommand("uspSyncMarkProcessed").Set("KeySyncTableId", changedTable.KeySyncTableId).Set("KeyId", changedTable.NameOfColumn).Set("SyncType", changedTable.SyncType).Set("KeySyncTableInfoId", server.KeySyncTableInfoId).Set("SearchString", t.SearchString).SetIf("Keys", ((changedTable.NameOfColumn == "Id") | (changedTable.NameOfColumn == "Uid")), string.Join(",", keysToDelete)).BufferExecuteReader().MarkProcessed), false);
                                            // The log row, written under the open session id,
                                            // records the count for each operation. The insert,
                                            // update and delete counts each combine the key set
                                            // and the object set.
                                            DatabaseUtility.ProcessSingleRow(new Func<System.Data.Common.DbCommand, object>(this.Db.Provider.MakeSprocCommand("uspSyncLog").Set("KeySyncLogPacketId", logSessionId).Set("KeySyncTableInfoId", server.KeySyncTableInfoId).Set("SearchString", t.SearchString).Set("NameOfColumn", changedTable.NameOfColumn).Set("NameOfTable", changedTable.NameOfTable).Set("KeyId", changedTable.KeyId).Set("keyUid", changedTable.KeyUid).Set("EntityName", changedTable.EntityName).Set("HotChangedId", changedTable.HotChangedId).Set("SaveDate", changedTable.SaveDate).Set("SyncInsert", (changedTable.KeysSetToInsert.Count() + changedTable.ObjectsSetToInsert.Count())).Set("SyncDelete", (changedTable.KeysSetToDelete.Count() + changedTable.ObjectsSetToDelete.Count())).Set("SyncUpdate", (changedTable.KeysSetToUpdate.Count() + changedTable.ObjectsSetToUpdate.Count())).Set("SyncTransferTo", changedTable.KeysSetToTransferTo.Count()).Set("SyncTransferFrom", changedTable.KeysSetToTransferFrom.Count()).Set("SyncType", changedTable.SyncType).BufferExecuteReader().SyncLogPacket), false);
                                        }
                                    }
                                    else
                                    {
                                        // A reported error is logged with the context's
                                        // description. When Add returns 0 without sendEntity and
                                        // without an error, the table produces no message here.
                                        if (clientContext.IsErrorOccured)
                                        {
                                            this.Error(("Import error on server " + server.LocalProcCenterName + ": " + clientContext.ErrorDescription));
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failure in one table is logged, and the loop goes on with
                                    // the next analysed table.
                                    this.Error((("Sync error on table(" + changedTable.NameOfTable + ") Message: ") + e.Message));
                                }
                            }
                        }
                    }
                    else
                    {
                        this.Info(("No Sync Tables Found for " + server.LocalProcCenterName));
                    }
                }
                catch (Exception e)
                {
                    // Any failure for this server, including one in the data or analysis
                    // procedures, is logged with its stack trace, and the next server is then
                    // processed.
                    this.Error((("Sync with error Message: " + server.LocalProcCenterName + " ") + e.Message + e.StackTrace));
                }
                finally
                {
                    // The session is closed even after an error. Any exception from closing is
                    // swallowed, so it cannot stop the remaining servers.
                    try
                    {
                        DatabaseUtility.ProcessSingleRow(new Func<System.Data.Common.DbCommand, object>(this.Db.Provider.MakeSprocCommand("uspSyncLogSessionClose").Set("KeySyncLogPacketId", logSessionId).BufferExecuteReader().SyncLogPacketClose), false);
                    }
                    catch (Exception)
                    {
                    }
                }
                this.Info(("Finished Sync with " + server.LocalProcCenterName));
            }
        }
        finally {
        }
    }
    // ---------------------------------------------------------------------------
    private object Merge(Torsalin.Server.Services.Processing.IProcessingCenter pc, object oldObject, object newObject) {
        // Ensures that oldObject is registered in the object space, then captures newObject into
        // the registered objects through a memento. It returns the same oldObject instance it was
        // given.
        IObjectMemento om = pc.ObjectSpace.GetObjectMemento();
        pc.ObjectSpace.EnsureRegistration(oldObject);
        om.CaptureIntoRegistered(newObject, true, true);
        return oldObject;
    }
    // ---------------------------------------------------------------------------
    private void CheckInits(Torsalin.MetaData.Configuration.DOD.ObjectDefinitionProperty init, System.Collections.IList objects, Torsalin.Common.Querying.ClientContext cc, Type type) {
        // A null init leaves the objects untouched. Otherwise every object is initialised once per
        // init definition, so two definitions and three objects make six AssignWithInitialization
        // calls.
        if (init != null)
        {
            foreach (var idefinit in init.Init)
            {
                foreach (object i in objects)
                {
                    if (i is System.Data.Objects.DataClasses.IEntityWithKey)
                    {
                        System.Data.EntityKey k = ((System.Data.Objects.DataClasses.IEntityWithKey)(i)).EntityKey;
                        // For definitions with UseGlobalKey, the first key value of a keyed object
                        // is stored in cc as "KeyId" before its initialisation. The value is
                        // unboxed as long, so a key of another type throws InvalidCastException.
                        // cc is not cleared between objects, so an object without a key keeps the
                        // KeyId set for the previous one.
                        if (((idefinit.UseGlobalKey && (k != null)) && (k.EntityKeyValues[0].Value != null)))
                        {
                            cc.Set("KeyId", ((long)(k.EntityKeyValues[0].Value)));
                        }
                    }
                    cc.AssignWithInitialization(i, type);
                }
            }
        }
    }
    // ---------------------------------------------------------------------------
    private void SetEntityStates(System.Collections.IEnumerable objects, System.Collections.Generic.IEnumerable<string> includes, System.Data.Objects.ObjectContext cntx, Torsalin.Server.Services.Processing.IProcessingCenter pc) {
        // For every object and every relation name, the related entities reached through the path
        // "." plus the name are attached to the context. A null result for a path is skipped.
        foreach (object parent in objects)
        {
            foreach (string include in includes)
            {
                var varentities = Torsalin.Common.Sys.Evaluation.Next(parent, "." + include);
                if (varentities != null)
                {
                    foreach (var entity in varentities)
                    {
                        if (entity is System.Data.Objects.DataClasses.IEntityWithKey)
                        {
                            bool hasKey = ((System.Data.Objects.DataClasses.IEntityWithKey)(entity)).EntityKey != null;
                            // The double negation means this runs only for entities that already
                            // have a key. It attaches the entity, swaps in the schema's server key
                            // and attaches it again, ignoring any exception.
                            if (!(!hasKey))
                            {
                                System.Data.EntityKey sk = pc.MetaData.Schema.GetServerKey(entity);
                                if (sk != null)
                                {
                                    try
                                    {
                                        cntx.AttachWithoutChanging(((System.Data.Objects.DataClasses.IEntityWithKey)(entity)));
                                        ((System.Data.Objects.DataClasses.IEntityWithKey)(entity)).EntityKey = sk;
                                        cntx.AttachWithoutChanging(((System.Data.Objects.DataClasses.IEntityWithKey)(entity)));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        // A key known to the context decides the attach call: a single-value key
                        // uses AttachWithoutChanging, which casts the entity to IEntityWithKey,
                        // and a composite key uses Attach.
                        System.Data.EntityKey ck = cntx.GetEntityKey(entity);
                        if (ck != null)
                        {
                            if ((ck.EntityKeyValues.Length == 1))
                            {
                                cntx.AttachWithoutChanging(((System.Data.Objects.DataClasses.IEntityWithKey)(entity)));
                            }
                            else
                            {
                                cntx.Attach(entity);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
    // ---------------------------------------------------------------------------
    #region Task Main Section
    // ---------------------------------------------------------------------------
    protected override object ProcessRequest(object request) {
        // Exceptions from SyncTables are logged as text. The end message and a TaskResult of the
        // configured result type are still returned after a failure.
        this.Info(this.LOC_RUN_PROCESS_MESSAGE);
        try
        {
            this.SyncTables();
        }
        catch (Exception e)
        {
            this.Error(e.ToString());
        }
        this.Info(this.LOC_END_PROCESS_MESSAGE);
        return new TaskResult(this.TaskResultType);
    }
    #endregion
    // ---------------------------------------------------------------------------
}
}
