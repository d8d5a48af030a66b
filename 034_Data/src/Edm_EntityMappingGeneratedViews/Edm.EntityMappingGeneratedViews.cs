/*
 * Supplies the Entity Framework with ready-made Entity SQL views, one per store entity set,
 * linking the conceptual container GalretiaOldEntities to the store container
 * GalretiaModelOldStoreContainer. Each method builds a new key-value pair from two constant
 * strings: the store set's full name and a query text. The query reads one conceptual entity set
 * and copies each property under an alias in an inner SELECT. An outer SELECT VALUE then passes
 * those aliases to the store type's constructor. The methods share no fields and depend on no call
 * order, so repeated calls give equal pairs.
 */
namespace Edm_EntityMappingGeneratedViews {
    using System.Data.Metadata.Edm;
    using System.Data.Mapping;
    using System.Data.EntityClient;
    using System.Data.Objects;
    
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer {
        
        /// <summary>
        /// Each GetViewN pairs a store entity-set name with the Entity SQL view that rebuilds its
        /// rows from the conceptual container GalretiaOldEntities. The number in the method name is
        /// the slot the container asks for, so renumbering or swapping bodies hands back the wrong
        /// view for an index. The key string must equal the store set's full name, because the view
        /// is looked up by that name.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView9() {
            // The inner SELECT names each property of C_Queue with an alias such as [_Queue.id],
            // and the outer constructor reads those same aliases back. The brackets are required
            // because the alias contains a dot. If an alias is renamed in one SELECT but not the
            // other, the constructor refers to a name the query no longer defines.
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer._Queue", @"
    SELECT VALUE -- Constructing _Queue
        [GalretiaModelOld.Store._Queue](T1.[_Queue.id], T1.[_Queue.dDateAdd], T1.[_Queue.cKeyID], T1.[_Queue.nMessageType], T1.[_Queue.cAbonent], T1.[_Queue.cUserID], T1.[_Queue.bIncoming], T1.[_Queue.cServerLogin], T1.[_Queue.cSourceAbonent], T1.[_Queue.KeyId2])
    FROM (
        SELECT 
            T.id AS [_Queue.id], 
            T.dDateAdd AS [_Queue.dDateAdd], 
            T.cKeyID AS [_Queue.cKeyID], 
            T.nMessageType AS [_Queue.nMessageType], 
            T.cAbonent AS [_Queue.cAbonent], 
            T.cUserID AS [_Queue.cUserID], 
            T.bIncoming AS [_Queue.bIncoming], 
            T.cServerLogin AS [_Queue.cServerLogin], 
            T.cSourceAbonent AS [_Queue.cSourceAbonent], 
            T.KeyId2 AS [_Queue.KeyId2], 
            True AS _from0
        FROM GalretiaOldEntities.C_Queue AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the _QueueChannel view from the conceptual set C_QueueChannel. It copies eight
        /// properties, id through ChangedFields, unchanged under aliases and passes them to the
        /// store type's constructor in that order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView10() {
            // Everything after -- up to the end of the line is an Entity SQL comment. That makes
            // the line break after "Constructing _QueueChannel" essential: joining this verbatim
            // string into one line would turn the constructor call and the FROM clause into
            // comment text.
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer._QueueChannel", @"
    SELECT VALUE -- Constructing _QueueChannel
        [GalretiaModelOld.Store._QueueChannel](T1.[_QueueChannel.id], T1.[_QueueChannel.QueueID], T1.[_QueueChannel.nChannelSubID], T1.[_QueueChannel.nTryNumber], T1.[_QueueChannel.dDate], T1.[_QueueChannel.nSendCount], T1.[_QueueChannel.nStatus], T1.[_QueueChannel.ChangedFields])
    FROM (
        SELECT 
            T.id AS [_QueueChannel.id], 
            T.QueueID AS [_QueueChannel.QueueID], 
            T.nChannelSubID AS [_QueueChannel.nChannelSubID], 
            T.nTryNumber AS [_QueueChannel.nTryNumber], 
            T.dDate AS [_QueueChannel.dDate], 
            T.nSendCount AS [_QueueChannel.nSendCount], 
            T.nStatus AS [_QueueChannel.nStatus], 
            T.ChangedFields AS [_QueueChannel.ChangedFields], 
            True AS _from0
        FROM GalretiaOldEntities.C_QueueChannel AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the _QueueInPart view from C_QueueInPart, and this store type has no id member.
        /// The Entity SQL type constructor takes its values by position. So PacketID must come
        /// first here because of the member order of GalretiaModelOld.Store._QueueInPart, not
        /// because of any naming pattern.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView11() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer._QueueInPart", @"
    SELECT VALUE -- Constructing _QueueInPart
        [GalretiaModelOld.Store._QueueInPart](T1.[_QueueInPart.PacketID], T1.[_QueueInPart.nPartNumber], T1.[_QueueInPart.cAbonent], T1.[_QueueInPart.PacketData], T1.[_QueueInPart.nChannelSubID], T1.[_QueueInPart.dDate])
    FROM (
        SELECT 
            T.PacketID AS [_QueueInPart.PacketID], 
            T.nPartNumber AS [_QueueInPart.nPartNumber], 
            T.cAbonent AS [_QueueInPart.cAbonent], 
            T.PacketData AS [_QueueInPart.PacketData], 
            T.nChannelSubID AS [_QueueInPart.nChannelSubID], 
            T.dDate AS [_QueueInPart.dDate], 
            True AS _from0
        FROM GalretiaOldEntities.C_QueueInPart AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the _QueuePart view, which shows the positional rule at work. Here id is the
        /// sixth of eight arguments: QueueID, cAbonent, nPartNumber, nChannelSubID, lSent, id,
        /// nPacketID, PacketData. Moving id to the front to match the other views would put its
        /// value into the QueueID member.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView12() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer._QueuePart", @"
    SELECT VALUE -- Constructing _QueuePart
        [GalretiaModelOld.Store._QueuePart](T1.[_QueuePart.QueueID], T1.[_QueuePart.cAbonent], T1.[_QueuePart.nPartNumber], T1.[_QueuePart.nChannelSubID], T1.[_QueuePart.lSent], T1.[_QueuePart.id], T1.[_QueuePart.nPacketID], T1.[_QueuePart.PacketData])
    FROM (
        SELECT 
            T.QueueID AS [_QueuePart.QueueID], 
            T.cAbonent AS [_QueuePart.cAbonent], 
            T.nPartNumber AS [_QueuePart.nPartNumber], 
            T.nChannelSubID AS [_QueuePart.nChannelSubID], 
            T.lSent AS [_QueuePart.lSent], 
            T.id AS [_QueuePart.id], 
            T.nPacketID AS [_QueuePart.nPacketID], 
            T.PacketData AS [_QueuePart.PacketData], 
            True AS _from0
        FROM GalretiaOldEntities.C_QueuePart AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the _RecievedDataCopy view from C_RecievedDataCopy. The spelling is repeated in
        /// the key, the type name GalretiaModelOld.Store._RecievedDataCopy and the conceptual set
        /// name. Changing it in only one of these places leaves a name that resolves to nothing.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView13() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer._RecievedDataCopy", @"
    SELECT VALUE -- Constructing _RecievedDataCopy
        [GalretiaModelOld.Store._RecievedDataCopy](T1.[_RecievedDataCopy.id], T1.[_RecievedDataCopy.cName], T1.[_RecievedDataCopy.nMessageType], T1.[_RecievedDataCopy.cAbonent], T1.[_RecievedDataCopy.lAct], T1.[_RecievedDataCopy.cServerLogin], T1.[_RecievedDataCopy.lOnlyOneSend], T1.[_RecievedDataCopy.Parameter])
    FROM (
        SELECT 
            T.id AS [_RecievedDataCopy.id], 
            T.cName AS [_RecievedDataCopy.cName], 
            T.nMessageType AS [_RecievedDataCopy.nMessageType], 
            T.cAbonent AS [_RecievedDataCopy.cAbonent], 
            T.lAct AS [_RecievedDataCopy.lAct], 
            T.cServerLogin AS [_RecievedDataCopy.cServerLogin], 
            T.lOnlyOneSend AS [_RecievedDataCopy.lOnlyOneSend], 
            T.Parameter AS [_RecievedDataCopy.Parameter], 
            True AS _from0
        FROM GalretiaOldEntities.C_RecievedDataCopy AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the _ServerLogin view with twelve members, from id and dDateCreated through lMain
        /// and cUserID.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView14() {
            // Adding a store column to this view takes two matching edits. Add one aliased line to
            // the inner SELECT, then add one constructor argument at the position the store type
            // gives that member.
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer._ServerLogin", @"
    SELECT VALUE -- Constructing _ServerLogin
        [GalretiaModelOld.Store._ServerLogin](T1.[_ServerLogin.id], T1.[_ServerLogin.dDateCreated], T1.[_ServerLogin.cAbonentID], T1.[_ServerLogin.nTypeOfSend], T1.[_ServerLogin.nTypeOfSendLimit], T1.[_ServerLogin.nSendCount], T1.[_ServerLogin.nMaxSendTime], T1.[_ServerLogin.cHost], T1.[_ServerLogin.dLastLogin], T1.[_ServerLogin.lSendWhenBecomePossible], T1.[_ServerLogin.lMain], T1.[_ServerLogin.cUserID])
    FROM (
        SELECT 
            T.id AS [_ServerLogin.id], 
            T.dDateCreated AS [_ServerLogin.dDateCreated], 
            T.cAbonentID AS [_ServerLogin.cAbonentID], 
            T.nTypeOfSend AS [_ServerLogin.nTypeOfSend], 
            T.nTypeOfSendLimit AS [_ServerLogin.nTypeOfSendLimit], 
            T.nSendCount AS [_ServerLogin.nSendCount], 
            T.nMaxSendTime AS [_ServerLogin.nMaxSendTime], 
            T.cHost AS [_ServerLogin.cHost], 
            T.dLastLogin AS [_ServerLogin.dLastLogin], 
            T.lSendWhenBecomePossible AS [_ServerLogin.lSendWhenBecomePossible], 
            T.lMain AS [_ServerLogin.lMain], 
            T.cUserID AS [_ServerLogin.cUserID], 
            True AS _from0
        FROM GalretiaOldEntities.C_ServerLogin AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the _ServerLoginAbonent view. Its key column id is the fourth argument, after
        /// cServerLoginID, idAbonent and lState, which again follows the store type's member order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView15() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer._ServerLoginAbonent", @"
    SELECT VALUE -- Constructing _ServerLoginAbonent
        [GalretiaModelOld.Store._ServerLoginAbonent](T1.[_ServerLoginAbonent.cServerLoginID], T1.[_ServerLoginAbonent.idAbonent], T1.[_ServerLoginAbonent.lState], T1.[_ServerLoginAbonent.id], T1.[_ServerLoginAbonent.nSortOrder], T1.[_ServerLoginAbonent.lSelected])
    FROM (
        SELECT 
            T.cServerLoginID AS [_ServerLoginAbonent.cServerLoginID], 
            T.idAbonent AS [_ServerLoginAbonent.idAbonent], 
            T.lState AS [_ServerLoginAbonent.lState], 
            T.id AS [_ServerLoginAbonent.id], 
            T.nSortOrder AS [_ServerLoginAbonent.nSortOrder], 
            T.lSelected AS [_ServerLoginAbonent.lSelected], 
            True AS _from0
        FROM GalretiaOldEntities.C_ServerLoginAbonent AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the _ServerLoginChannel view from four members: cServerLoginID, nChannelSubID,
        /// lState and id. Like every view here, it reads the whole conceptual set with no WHERE
        /// clause or join, so each conceptual row yields exactly one store row.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView16() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer._ServerLoginChannel", @"
    SELECT VALUE -- Constructing _ServerLoginChannel
        [GalretiaModelOld.Store._ServerLoginChannel](T1.[_ServerLoginChannel.cServerLoginID], T1.[_ServerLoginChannel.nChannelSubID], T1.[_ServerLoginChannel.lState], T1.[_ServerLoginChannel.id])
    FROM (
        SELECT 
            T.cServerLoginID AS [_ServerLoginChannel.cServerLoginID], 
            T.nChannelSubID AS [_ServerLoginChannel.nChannelSubID], 
            T.lState AS [_ServerLoginChannel.lState], 
            T.id AS [_ServerLoginChannel.id], 
            True AS _from0
        FROM GalretiaOldEntities.C_ServerLoginChannel AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the BKPOFlight view. In this and all later views, the conceptual set and the
        /// store set share one name, with no C_ or underscore prefix. The aliases also mix two
        /// styles: plain names such as BKPOFlight_id and bracketed dotted names such as
        /// [BKPOFlight.id_plane]. Both styles are only local names inside the query.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView17() {
            // Of the eleven arguments, id_plane, id_pilot, id_fplan, id_evbegin and id_evend use
            // the bracketed style and the rest use the underscore style. Each argument must keep
            // the exact spelling its alias has in the inner SELECT.
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.BKPOFlight", @"
    SELECT VALUE -- Constructing BKPOFlight
        [GalretiaModelOld.Store.BKPOFlight](T1.BKPOFlight_id, T1.BKPOFlight_dDate, T1.[BKPOFlight.id_plane], T1.[BKPOFlight.id_pilot], T1.[BKPOFlight.id_fplan], T1.BKPOFlight_nLength, T1.BKPOFlight_nTime, T1.BKPOFlight_lAct, T1.[BKPOFlight.id_evbegin], T1.[BKPOFlight.id_evend], T1.BKPOFlight_cComment)
    FROM (
        SELECT 
            T.id AS BKPOFlight_id, 
            T.dDate AS BKPOFlight_dDate, 
            T.id_plane AS [BKPOFlight.id_plane], 
            T.id_pilot AS [BKPOFlight.id_pilot], 
            T.id_fplan AS [BKPOFlight.id_fplan], 
            T.nLength AS BKPOFlight_nLength, 
            T.nTime AS BKPOFlight_nTime, 
            T.lAct AS BKPOFlight_lAct, 
            T.id_evbegin AS [BKPOFlight.id_evbegin], 
            T.id_evend AS [BKPOFlight.id_evend], 
            T.cComment AS BKPOFlight_cComment, 
            True AS _from0
        FROM GalretiaOldEntities.BKPOFlight AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the DinLS view with twelve members, from id through alo_bzo. The id_dolg, id_ls
        /// and alo_bzo values travel under bracketed aliases, and alo_bzo fills the last
        /// constructor slot.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView18() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.DinLS", @"
    SELECT VALUE -- Constructing DinLS
        [GalretiaModelOld.Store.DinLS](T1.DinLS_id, T1.DinLS_dDate, T1.[DinLS.id_dolg], T1.[DinLS.id_ls], T1.DinLS_nKlass, T1.DinLS_nNadbavka, T1.DinLS_nTypeNadbavka, T1.DinLS_nSevern, T1.DinLS_nDopolnit, T1.DinLS_nTypeDopolnit, T1.DinLS_dEdit, T1.[DinLS.alo_bzo])
    FROM (
        SELECT 
            T.id AS DinLS_id, 
            T.dDate AS DinLS_dDate, 
            T.id_dolg AS [DinLS.id_dolg], 
            T.id_ls AS [DinLS.id_ls], 
            T.nKlass AS DinLS_nKlass, 
            T.nNadbavka AS DinLS_nNadbavka, 
            T.nTypeNadbavka AS DinLS_nTypeNadbavka, 
            T.nSevern AS DinLS_nSevern, 
            T.nDopolnit AS DinLS_nDopolnit, 
            T.nTypeDopolnit AS DinLS_nTypeDopolnit, 
            T.dEdit AS DinLS_dEdit, 
            T.alo_bzo AS [DinLS.alo_bzo], 
            True AS _from0
        FROM GalretiaOldEntities.DinLS AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the Dolg view. It copies id, cName, id_katdolg, nKod1C and act one to one from
        /// GalretiaOldEntities.Dolg, in that order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView19() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.Dolg", @"
    SELECT VALUE -- Constructing Dolg
        [GalretiaModelOld.Store.Dolg](T1.Dolg_id, T1.Dolg_cName, T1.[Dolg.id_katdolg], T1.Dolg_nKod1C, T1.Dolg_act)
    FROM (
        SELECT 
            T.id AS Dolg_id, 
            T.cName AS Dolg_cName, 
            T.id_katdolg AS [Dolg.id_katdolg], 
            T.nKod1C AS Dolg_nKod1C, 
            T.act AS Dolg_act, 
            True AS _from0
        FROM GalretiaOldEntities.Dolg AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the FiresLog view, which has no id column. Its nine arguments start with
        /// [FiresLog.id_fires] and end with nNumberKrup, and pri_kpri is the only other bracketed
        /// alias.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView20() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.FiresLog", @"
    SELECT VALUE -- Constructing FiresLog
        [GalretiaModelOld.Store.FiresLog](T1.[FiresLog.id_fires], T1.FiresLog_dDateBecomeBig, T1.FiresLog_dDateBecomeSmall, T1.FiresLog_nNumber, T1.FiresLog_ter, T1.FiresLog_dDate, T1.[FiresLog.pri_kpri], T1.FiresLog_lCreate5, T1.FiresLog_nNumberKrup)
    FROM (
        SELECT 
            T.id_fires AS [FiresLog.id_fires], 
            T.dDateBecomeBig AS FiresLog_dDateBecomeBig, 
            T.dDateBecomeSmall AS FiresLog_dDateBecomeSmall, 
            T.nNumber AS FiresLog_nNumber, 
            T.ter AS FiresLog_ter, 
            T.dDate AS FiresLog_dDate, 
            T.pri_kpri AS [FiresLog.pri_kpri], 
            T.lCreate5 AS FiresLog_lCreate5, 
            T.nNumberKrup AS FiresLog_nNumberKrup, 
            True AS _from0
        FROM GalretiaOldEntities.FiresLog AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the gpsEvent view with seven members, all using underscore-style aliases. Values
        /// such as cGpsPointId and cSensorGraphId pass through as plain columns; the query does not
        /// join to another set to check them.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView21() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.gpsEvent", @"
    SELECT VALUE -- Constructing gpsEvent
        [GalretiaModelOld.Store.gpsEvent](T1.gpsEvent_id, T1.gpsEvent_cGpsPointId, T1.gpsEvent_nType, T1.gpsEvent_cSensorGraphId, T1.gpsEvent_nValue, T1.gpsEvent_IdGpsGRE, T1.gpsEvent_TextValue)
    FROM (
        SELECT 
            T.id AS gpsEvent_id, 
            T.cGpsPointId AS gpsEvent_cGpsPointId, 
            T.nType AS gpsEvent_nType, 
            T.cSensorGraphId AS gpsEvent_cSensorGraphId, 
            T.nValue AS gpsEvent_nValue, 
            T.IdGpsGRE AS gpsEvent_IdGpsGRE, 
            T.TextValue AS gpsEvent_TextValue, 
            True AS _from0
        FROM GalretiaOldEntities.gpsEvent AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the gpsPoint view with fourteen members, from id and cAbonentID through Mileage
        /// and dEdit. Because arguments are matched by position, swapping two members of the same
        /// type, such as a pair of numeric readings, would pass type checking and quietly exchange
        /// their values.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView22() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.gpsPoint", @"
    SELECT VALUE -- Constructing gpsPoint
        [GalretiaModelOld.Store.gpsPoint](T1.gpsPoint_id, T1.gpsPoint_cAbonentID, T1.gpsPoint_nLat, T1.gpsPoint_nLon, T1.gpsPoint_nAlt, T1.gpsPoint_dDate, T1.gpsPoint_nDirection, T1.gpsPoint_nSpeed, T1.gpsPoint_nGpsSat, T1.gpsPoint_lGpsAct, T1.gpsPoint_nVoltBort, T1.gpsPoint_nVoltAccum, T1.gpsPoint_Mileage, T1.gpsPoint_dEdit)
    FROM (
        SELECT 
            T.id AS gpsPoint_id, 
            T.cAbonentID AS gpsPoint_cAbonentID, 
            T.nLat AS gpsPoint_nLat, 
            T.nLon AS gpsPoint_nLon, 
            T.nAlt AS gpsPoint_nAlt, 
            T.dDate AS gpsPoint_dDate, 
            T.nDirection AS gpsPoint_nDirection, 
            T.nSpeed AS gpsPoint_nSpeed, 
            T.nGpsSat AS gpsPoint_nGpsSat, 
            T.lGpsAct AS gpsPoint_lGpsAct, 
            T.nVoltBort AS gpsPoint_nVoltBort, 
            T.nVoltAccum AS gpsPoint_nVoltAccum, 
            T.Mileage AS gpsPoint_Mileage, 
            T.dEdit AS gpsPoint_dEdit, 
            True AS _from0
        FROM GalretiaOldEntities.gpsPoint AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the Intensity view. Its key is IntensityId rather than id, and it passes the four
        /// members IntensityId, Name, Code and Act in that order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView23() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.Intensity", @"
    SELECT VALUE -- Constructing Intensity
        [GalretiaModelOld.Store.Intensity](T1.Intensity_IntensityId, T1.Intensity_Name, T1.Intensity_Code, T1.Intensity_Act)
    FROM (
        SELECT 
            T.IntensityId AS Intensity_IntensityId, 
            T.Name AS Intensity_Name, 
            T.Code AS Intensity_Code, 
            T.Act AS Intensity_Act, 
            True AS _from0
        FROM GalretiaOldEntities.Intensity AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the ISDMFireState view, the smallest here with two members, cod and name. It
        /// still keeps the same two-level shape as every other view: an inner aliased SELECT, then
        /// an outer constructor.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView24() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.ISDMFireState", @"
    SELECT VALUE -- Constructing ISDMFireState
        [GalretiaModelOld.Store.ISDMFireState](T1.ISDMFireState_cod, T1.ISDMFireState_name)
    FROM (
        SELECT 
            T.cod AS ISDMFireState_cod, 
            T.name AS ISDMFireState_name, 
            True AS _from0
        FROM GalretiaOldEntities.ISDMFireState AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the KatDolg view from three members: id, cName and act.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView25() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.KatDolg", @"
    SELECT VALUE -- Constructing KatDolg
        [GalretiaModelOld.Store.KatDolg](T1.KatDolg_id, T1.KatDolg_cName, T1.KatDolg_act)
    FROM (
        SELECT 
            T.id AS KatDolg_id, 
            T.cName AS KatDolg_cName, 
            T.act AS KatDolg_act, 
            True AS _from0
        FROM GalretiaOldEntities.KatDolg AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the Les view. Its members les_kod, les_name and les_sokr use bracketed aliases,
        /// while act becomes Les_act. So the constructor reads [Les.les_kod] next to Les_act, and
        /// each spelling must match its definition in the inner SELECT.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView26() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.Les", @"
    SELECT VALUE -- Constructing Les
        [GalretiaModelOld.Store.Les](T1.[Les.les_kod], T1.[Les.les_name], T1.[Les.les_sokr], T1.Les_act)
    FROM (
        SELECT 
            T.les_kod AS [Les.les_kod], 
            T.les_name AS [Les.les_name], 
            T.les_sokr AS [Les.les_sokr], 
            T.act AS Les_act, 
            True AS _from0
        FROM GalretiaOldEntities.Les AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the LS view from six members: id, cNomer, cName, dEdit, lAct and DateModify.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView27() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.LS", @"
    SELECT VALUE -- Constructing LS
        [GalretiaModelOld.Store.LS](T1.LS_id, T1.LS_cNomer, T1.LS_cName, T1.LS_dEdit, T1.LS_lAct, T1.LS_DateModify)
    FROM (
        SELECT 
            T.id AS LS_id, 
            T.cNomer AS LS_cNomer, 
            T.cName AS LS_cName, 
            T.dEdit AS LS_dEdit, 
            T.lAct AS LS_lAct, 
            T.DateModify AS LS_DateModify, 
            True AS _from0
        FROM GalretiaOldEntities.LS AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the Marka view, the widest here at fifteen members. The conceptual property
        /// Marka1 is the one whose name differs from its alias stem. It is aliased Marka_Marka and
        /// fills the second constructor slot, so renaming Marka1 in the conceptual model means
        /// changing T.Marka1 in this query too.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView28() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.Marka", @"
    SELECT VALUE -- Constructing Marka
        [GalretiaModelOld.Store.Marka](T1.[Marka.id_marka], T1.Marka_Marka, T1.Marka_gruppa, T1.Marka_act, T1.Marka_MarkaCode, T1.Marka_DateModify, T1.Marka_Class, T1.Marka_Speed, T1.Marka_FuelConsumption, T1.Marka_FuelCapacity, T1.Marka_AirstripLenght, T1.Marka_AeroTimeShift, T1.Marka_AircraftKindId, T1.[Marka.id_Parent], T1.Marka_IsFederal)
    FROM (
        SELECT 
            T.id_marka AS [Marka.id_marka], 
            T.Marka1 AS Marka_Marka, 
            T.gruppa AS Marka_gruppa, 
            T.act AS Marka_act, 
            T.MarkaCode AS Marka_MarkaCode, 
            T.DateModify AS Marka_DateModify, 
            T.Class AS Marka_Class, 
            T.Speed AS Marka_Speed, 
            T.FuelConsumption AS Marka_FuelConsumption, 
            T.FuelCapacity AS Marka_FuelCapacity, 
            T.AirstripLenght AS Marka_AirstripLenght, 
            T.AeroTimeShift AS Marka_AeroTimeShift, 
            T.AircraftKindId AS Marka_AircraftKindId, 
            T.id_Parent AS [Marka.id_Parent], 
            T.IsFederal AS Marka_IsFederal, 
            True AS _from0
        FROM GalretiaOldEntities.Marka AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the Nalet view with eight members. Id_VS uses a bracketed alias, while AloId, the
        /// last argument, uses the underscore style.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView29() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.Nalet", @"
    SELECT VALUE -- Constructing Nalet
        [GalretiaModelOld.Store.Nalet](T1.Nalet_id, T1.Nalet_cZayavka, T1.Nalet_dZayavka, T1.Nalet_dPolet, T1.[Nalet.Id_VS], T1.Nalet_dEdit, T1.Nalet_DateEnd, T1.Nalet_AloId)
    FROM (
        SELECT 
            T.id AS Nalet_id, 
            T.cZayavka AS Nalet_cZayavka, 
            T.dZayavka AS Nalet_dZayavka, 
            T.dPolet AS Nalet_dPolet, 
            T.Id_VS AS [Nalet.Id_VS], 
            T.dEdit AS Nalet_dEdit, 
            T.DateEnd AS Nalet_DateEnd, 
            T.AloId AS Nalet_AloId, 
            True AS _from0
        FROM GalretiaOldEntities.Nalet AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the NaletGruppa view with thirteen members. The numbered members sit in a block:
        /// after id, id_nalet, id_naletlich and id_naletwork, n1 fills the fifth slot and n6 the
        /// tenth. Reordering that block would shift every numbered value into a neighbouring
        /// member.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView30() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.NaletGruppa", @"
    SELECT VALUE -- Constructing NaletGruppa
        [GalretiaModelOld.Store.NaletGruppa](T1.NaletGruppa_id, T1.[NaletGruppa.id_nalet], T1.[NaletGruppa.id_naletlich], T1.[NaletGruppa.id_naletwork], T1.NaletGruppa_n1, T1.NaletGruppa_n2, T1.NaletGruppa_n3, T1.NaletGruppa_n4, T1.NaletGruppa_n5, T1.NaletGruppa_n6, T1.NaletGruppa_nVoznag, T1.NaletGruppa_dEdit, T1.NaletGruppa_ConsiderInReport)
    FROM (
        SELECT 
            T.id AS NaletGruppa_id, 
            T.id_nalet AS [NaletGruppa.id_nalet], 
            T.id_naletlich AS [NaletGruppa.id_naletlich], 
            T.id_naletwork AS [NaletGruppa.id_naletwork], 
            T.n1 AS NaletGruppa_n1, 
            T.n2 AS NaletGruppa_n2, 
            T.n3 AS NaletGruppa_n3, 
            T.n4 AS NaletGruppa_n4, 
            T.n5 AS NaletGruppa_n5, 
            T.n6 AS NaletGruppa_n6, 
            T.nVoznag AS NaletGruppa_nVoznag, 
            T.dEdit AS NaletGruppa_dEdit, 
            T.ConsiderInReport AS NaletGruppa_ConsiderInReport, 
            True AS _from0
        FROM GalretiaOldEntities.NaletGruppa AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the NaletLich view from six members: id, id_nalet, id_ls, lProv, lStag and dEdit.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView31() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.NaletLich", @"
    SELECT VALUE -- Constructing NaletLich
        [GalretiaModelOld.Store.NaletLich](T1.NaletLich_id, T1.[NaletLich.id_nalet], T1.[NaletLich.id_ls], T1.NaletLich_lProv, T1.NaletLich_lStag, T1.NaletLich_dEdit)
    FROM (
        SELECT 
            T.id AS NaletLich_id, 
            T.id_nalet AS [NaletLich.id_nalet], 
            T.id_ls AS [NaletLich.id_ls], 
            T.lProv AS NaletLich_lProv, 
            T.lStag AS NaletLich_lStag, 
            T.dEdit AS NaletLich_dEdit, 
            True AS _from0
        FROM GalretiaOldEntities.NaletLich AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the NaletOplata view with eight members. id_podr and id_vrem come right after id
        /// and before dDate, nPrice, cDoc, dDoc and dEdit.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView32() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.NaletOplata", @"
    SELECT VALUE -- Constructing NaletOplata
        [GalretiaModelOld.Store.NaletOplata](T1.NaletOplata_id, T1.[NaletOplata.id_podr], T1.[NaletOplata.id_vrem], T1.NaletOplata_dDate, T1.NaletOplata_nPrice, T1.NaletOplata_cDoc, T1.NaletOplata_dDoc, T1.NaletOplata_dEdit)
    FROM (
        SELECT 
            T.id AS NaletOplata_id, 
            T.id_podr AS [NaletOplata.id_podr], 
            T.id_vrem AS [NaletOplata.id_vrem], 
            T.dDate AS NaletOplata_dDate, 
            T.nPrice AS NaletOplata_nPrice, 
            T.cDoc AS NaletOplata_cDoc, 
            T.dDoc AS NaletOplata_dDoc, 
            T.dEdit AS NaletOplata_dEdit, 
            True AS _from0
        FROM GalretiaOldEntities.NaletOplata AS T
    ) AS T1");
        }
        
        /// <summary>
        /// Builds the NaletOsmotr view from five members: id, id_nalet, dEdit, KratFact and AloId.
        /// As in every view here, only id_nalet uses the bracketed alias style among these members.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView33() {
            return new System.Collections.Generic.KeyValuePair<string, string>("GalretiaModelOldStoreContainer.NaletOsmotr", @"
    SELECT VALUE -- Constructing NaletOsmotr
        [GalretiaModelOld.Store.NaletOsmotr](T1.NaletOsmotr_id, T1.[NaletOsmotr.id_nalet], T1.NaletOsmotr_dEdit, T1.NaletOsmotr_KratFact, T1.NaletOsmotr_AloId)
    FROM (
        SELECT 
            T.id AS NaletOsmotr_id, 
            T.id_nalet AS [NaletOsmotr.id_nalet], 
            T.dEdit AS NaletOsmotr_dEdit, 
            T.KratFact AS NaletOsmotr_KratFact, 
            T.AloId AS NaletOsmotr_AloId, 
            True AS _from0
        FROM GalretiaOldEntities.NaletOsmotr AS T
    ) AS T1");
        }
    }
}
