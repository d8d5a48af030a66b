namespace Edm_EntityMappingGeneratedViews
{
    using System.Data.Mapping;
    using System.Data.Metadata.Edm;
    using System.Collections.Generic;
    
    #region Views
    
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        private KeyValuePair<string, string> GetView146()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_AbonentRouting", @"
    SELECT VALUE -- Constructing C_AbonentRouting
        [YasenModelOld.C_AbonentRouting](T1.[C_AbonentRouting.cMyMaskVip], T1.[C_AbonentRouting.cMaskVip], T1.[C_AbonentRouting.cRetranslateVip], T1.[C_AbonentRouting.nChannelSub], T1.[C_AbonentRouting.lRetranslate], T1.[C_AbonentRouting.nOrder], T1.[C_AbonentRouting.cDescription])
    FROM (
        SELECT 
            T.cMyMaskVip AS [C_AbonentRouting.cMyMaskVip], 
            T.cMaskVip AS [C_AbonentRouting.cMaskVip], 
            T.cRetranslateVip AS [C_AbonentRouting.cRetranslateVip], 
            T.nChannelSub AS [C_AbonentRouting.nChannelSub], 
            T.lRetranslate AS [C_AbonentRouting.lRetranslate], 
            T.nOrder AS [C_AbonentRouting.nOrder], 
            T.cDescription AS [C_AbonentRouting.cDescription], 
            True AS _from0
        FROM YasenModelOldStoreContainer._AbonentRouting AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView147()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_Channel", @"
    SELECT VALUE -- Constructing C_Channel
        [YasenModelOld.C_Channel](T1.[C_Channel.id], T1.[C_Channel.cName], T1.[C_Channel.cShortName], T1.[C_Channel.bOnlineTestingAllowed], T1.[C_Channel.bUsing], T1.[C_Channel.cOptColumnType], T1.[C_Channel.bShowColumn], T1.[C_Channel.bShowToUser])
    FROM (
        SELECT 
            T.id AS [C_Channel.id], 
            T.cName AS [C_Channel.cName], 
            T.cShortName AS [C_Channel.cShortName], 
            T.bOnlineTestingAllowed AS [C_Channel.bOnlineTestingAllowed], 
            T.bUsing AS [C_Channel.bUsing], 
            T.cOptColumnType AS [C_Channel.cOptColumnType], 
            T.bShowColumn AS [C_Channel.bShowColumn], 
            T.bShowToUser AS [C_Channel.bShowToUser], 
            True AS _from0
        FROM YasenModelOldStoreContainer._Channel AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView148()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_ChannelSub", @"
    SELECT VALUE -- Constructing C_ChannelSub
        [YasenModelOld.C_ChannelSub](T1.[C_ChannelSub.id], T1.[C_ChannelSub.idChannel], T1.[C_ChannelSub.cName], T1.[C_ChannelSub.cDeviceNum], T1.[C_ChannelSub.idSubChannel], T1.[C_ChannelSub.lActive], T1.[C_ChannelSub.cLocalComPort], T1.[C_ChannelSub.xmlSets])
    FROM (
        SELECT 
            T.id AS [C_ChannelSub.id], 
            T.idChannel AS [C_ChannelSub.idChannel], 
            T.cName AS [C_ChannelSub.cName], 
            T.cDeviceNum AS [C_ChannelSub.cDeviceNum], 
            T.idSubChannel AS [C_ChannelSub.idSubChannel], 
            T.lActive AS [C_ChannelSub.lActive], 
            T.cLocalComPort AS [C_ChannelSub.cLocalComPort], 
            T.xmlSets AS [C_ChannelSub.xmlSets], 
            True AS _from0
        FROM YasenModelOldStoreContainer._ChannelSub AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView149()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_DataOwner", @"
    SELECT VALUE -- Constructing C_DataOwner
        [YasenModelOld.C_DataOwner](T1.[C_DataOwner.id], T1.[C_DataOwner.nMessageType], T1.[C_DataOwner.cColumnName1], T1.[C_DataOwner.cColumnName2])
    FROM (
        SELECT 
            T.id AS [C_DataOwner.id], 
            T.nMessageType AS [C_DataOwner.nMessageType], 
            T.cColumnName1 AS [C_DataOwner.cColumnName1], 
            T.cColumnName2 AS [C_DataOwner.cColumnName2], 
            True AS _from0
        FROM YasenModelOldStoreContainer._DataOwner AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView150()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_MessageType", @"
    SELECT VALUE -- Constructing C_MessageType
        [YasenModelOld.C_MessageType](T1.[C_MessageType.id], T1.[C_MessageType.cName], T1.[C_MessageType.cTable], T1.[C_MessageType.lShowInQueue], T1.[C_MessageType.sDataField], T1.[C_MessageType.nVipType], T1.[C_MessageType.cOrderByClause], T1.[C_MessageType.lUseTempTable])
    FROM (
        SELECT 
            T.id AS [C_MessageType.id], 
            T.cName AS [C_MessageType.cName], 
            T.cTable AS [C_MessageType.cTable], 
            T.lShowInQueue AS [C_MessageType.lShowInQueue], 
            T.sDataField AS [C_MessageType.sDataField], 
            T.nVipType AS [C_MessageType.nVipType], 
            T.cOrderByClause AS [C_MessageType.cOrderByClause], 
            T.lUseTempTable AS [C_MessageType.lUseTempTable], 
            True AS _from0
        FROM YasenModelOldStoreContainer._MessageType AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView151()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_MessageTypeAbonent", @"
    SELECT VALUE -- Constructing C_MessageTypeAbonent
        [YasenModelOld.C_MessageTypeAbonent](T1.[C_MessageTypeAbonent.nMsgType], T1.[C_MessageTypeAbonent.nAbonentGroup], T1.[C_MessageTypeAbonent.cSendParent], T1.[C_MessageTypeAbonent.id])
    FROM (
        SELECT 
            T.nMsgType AS [C_MessageTypeAbonent.nMsgType], 
            T.nAbonentGroup AS [C_MessageTypeAbonent.nAbonentGroup], 
            T.cSendParent AS [C_MessageTypeAbonent.cSendParent], 
            T.id AS [C_MessageTypeAbonent.id], 
            True AS _from0
        FROM YasenModelOldStoreContainer._MessageTypeAbonent AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView152()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_Queue", @"
    SELECT VALUE -- Constructing C_Queue
        [YasenModelOld.C_Queue](T1.[C_Queue.id], T1.[C_Queue.dDateAdd], T1.[C_Queue.cKeyID], T1.[C_Queue.nMessageType], T1.[C_Queue.cAbonent], T1.[C_Queue.cUserID], T1.[C_Queue.bIncoming], T1.[C_Queue.cServerLogin], T1.[C_Queue.cSourceAbonent], T1.[C_Queue.KeyId2])
    FROM (
        SELECT 
            T.id AS [C_Queue.id], 
            T.dDateAdd AS [C_Queue.dDateAdd], 
            T.cKeyID AS [C_Queue.cKeyID], 
            T.nMessageType AS [C_Queue.nMessageType], 
            T.cAbonent AS [C_Queue.cAbonent], 
            T.cUserID AS [C_Queue.cUserID], 
            T.bIncoming AS [C_Queue.bIncoming], 
            T.cServerLogin AS [C_Queue.cServerLogin], 
            T.cSourceAbonent AS [C_Queue.cSourceAbonent], 
            T.KeyId2 AS [C_Queue.KeyId2], 
            True AS _from0
        FROM YasenModelOldStoreContainer._Queue AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView153()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_QueueChannel", @"
    SELECT VALUE -- Constructing C_QueueChannel
        [YasenModelOld.C_QueueChannel](T1.[C_QueueChannel.id], T1.[C_QueueChannel.QueueID], T1.[C_QueueChannel.nChannelSubID], T1.[C_QueueChannel.nTryNumber], T1.[C_QueueChannel.dDate], T1.[C_QueueChannel.nSendCount], T1.[C_QueueChannel.nStatus], T1.[C_QueueChannel.ChangedFields])
    FROM (
        SELECT 
            T.id AS [C_QueueChannel.id], 
            T.QueueID AS [C_QueueChannel.QueueID], 
            T.nChannelSubID AS [C_QueueChannel.nChannelSubID], 
            T.nTryNumber AS [C_QueueChannel.nTryNumber], 
            T.dDate AS [C_QueueChannel.dDate], 
            T.nSendCount AS [C_QueueChannel.nSendCount], 
            T.nStatus AS [C_QueueChannel.nStatus], 
            T.ChangedFields AS [C_QueueChannel.ChangedFields], 
            True AS _from0
        FROM YasenModelOldStoreContainer._QueueChannel AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView154()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_QueueInPart", @"
    SELECT VALUE -- Constructing C_QueueInPart
        [YasenModelOld.C_QueueInPart](T1.[C_QueueInPart.PacketID], T1.[C_QueueInPart.nPartNumber], T1.[C_QueueInPart.cAbonent], T1.[C_QueueInPart.PacketData], T1.[C_QueueInPart.nChannelSubID], T1.[C_QueueInPart.dDate])
    FROM (
        SELECT 
            T.PacketID AS [C_QueueInPart.PacketID], 
            T.nPartNumber AS [C_QueueInPart.nPartNumber], 
            T.cAbonent AS [C_QueueInPart.cAbonent], 
            T.PacketData AS [C_QueueInPart.PacketData], 
            T.nChannelSubID AS [C_QueueInPart.nChannelSubID], 
            T.dDate AS [C_QueueInPart.dDate], 
            True AS _from0
        FROM YasenModelOldStoreContainer._QueueInPart AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView155()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_QueuePart", @"
    SELECT VALUE -- Constructing C_QueuePart
        [YasenModelOld.C_QueuePart](T1.[C_QueuePart.QueueID], T1.[C_QueuePart.cAbonent], T1.[C_QueuePart.nPartNumber], T1.[C_QueuePart.nChannelSubID], T1.[C_QueuePart.lSent], T1.[C_QueuePart.id], T1.[C_QueuePart.nPacketID], T1.[C_QueuePart.PacketData])
    FROM (
        SELECT 
            T.QueueID AS [C_QueuePart.QueueID], 
            T.cAbonent AS [C_QueuePart.cAbonent], 
            T.nPartNumber AS [C_QueuePart.nPartNumber], 
            T.nChannelSubID AS [C_QueuePart.nChannelSubID], 
            T.lSent AS [C_QueuePart.lSent], 
            T.id AS [C_QueuePart.id], 
            T.nPacketID AS [C_QueuePart.nPacketID], 
            T.PacketData AS [C_QueuePart.PacketData], 
            True AS _from0
        FROM YasenModelOldStoreContainer._QueuePart AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView156()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_RecievedDataCopy", @"
    SELECT VALUE -- Constructing C_RecievedDataCopy
        [YasenModelOld.C_RecievedDataCopy](T1.[C_RecievedDataCopy.id], T1.[C_RecievedDataCopy.cName], T1.[C_RecievedDataCopy.nMessageType], T1.[C_RecievedDataCopy.cAbonent], T1.[C_RecievedDataCopy.lAct], T1.[C_RecievedDataCopy.cServerLogin], T1.[C_RecievedDataCopy.lOnlyOneSend], T1.[C_RecievedDataCopy.Parameter])
    FROM (
        SELECT 
            T.id AS [C_RecievedDataCopy.id], 
            T.cName AS [C_RecievedDataCopy.cName], 
            T.nMessageType AS [C_RecievedDataCopy.nMessageType], 
            T.cAbonent AS [C_RecievedDataCopy.cAbonent], 
            T.lAct AS [C_RecievedDataCopy.lAct], 
            T.cServerLogin AS [C_RecievedDataCopy.cServerLogin], 
            T.lOnlyOneSend AS [C_RecievedDataCopy.lOnlyOneSend], 
            T.Parameter AS [C_RecievedDataCopy.Parameter], 
            True AS _from0
        FROM YasenModelOldStoreContainer._RecievedDataCopy AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView157()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_ServerLogin", @"
    SELECT VALUE -- Constructing C_ServerLogin
        [YasenModelOld.C_ServerLogin](T1.[C_ServerLogin.id], T1.[C_ServerLogin.dDateCreated], T1.[C_ServerLogin.cAbonentID], T1.[C_ServerLogin.nTypeOfSend], T1.[C_ServerLogin.nTypeOfSendLimit], T1.[C_ServerLogin.nSendCount], T1.[C_ServerLogin.nMaxSendTime], T1.[C_ServerLogin.cHost], T1.[C_ServerLogin.dLastLogin], T1.[C_ServerLogin.lSendWhenBecomePossible], T1.[C_ServerLogin.lMain], T1.[C_ServerLogin.cUserID])
    FROM (
        SELECT 
            T.id AS [C_ServerLogin.id], 
            T.dDateCreated AS [C_ServerLogin.dDateCreated], 
            T.cAbonentID AS [C_ServerLogin.cAbonentID], 
            T.nTypeOfSend AS [C_ServerLogin.nTypeOfSend], 
            T.nTypeOfSendLimit AS [C_ServerLogin.nTypeOfSendLimit], 
            T.nSendCount AS [C_ServerLogin.nSendCount], 
            T.nMaxSendTime AS [C_ServerLogin.nMaxSendTime], 
            T.cHost AS [C_ServerLogin.cHost], 
            T.dLastLogin AS [C_ServerLogin.dLastLogin], 
            T.lSendWhenBecomePossible AS [C_ServerLogin.lSendWhenBecomePossible], 
            T.lMain AS [C_ServerLogin.lMain], 
            T.cUserID AS [C_ServerLogin.cUserID], 
            True AS _from0
        FROM YasenModelOldStoreContainer._ServerLogin AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView158()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_ServerLoginAbonent", @"
    SELECT VALUE -- Constructing C_ServerLoginAbonent
        [YasenModelOld.C_ServerLoginAbonent](T1.[C_ServerLoginAbonent.cServerLoginID], T1.[C_ServerLoginAbonent.idAbonent], T1.[C_ServerLoginAbonent.lState], T1.[C_ServerLoginAbonent.id], T1.[C_ServerLoginAbonent.nSortOrder], T1.[C_ServerLoginAbonent.lSelected])
    FROM (
        SELECT 
            T.cServerLoginID AS [C_ServerLoginAbonent.cServerLoginID], 
            T.idAbonent AS [C_ServerLoginAbonent.idAbonent], 
            T.lState AS [C_ServerLoginAbonent.lState], 
            T.id AS [C_ServerLoginAbonent.id], 
            T.nSortOrder AS [C_ServerLoginAbonent.nSortOrder], 
            T.lSelected AS [C_ServerLoginAbonent.lSelected], 
            True AS _from0
        FROM YasenModelOldStoreContainer._ServerLoginAbonent AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView159()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.C_ServerLoginChannel", @"
    SELECT VALUE -- Constructing C_ServerLoginChannel
        [YasenModelOld.C_ServerLoginChannel](T1.[C_ServerLoginChannel.cServerLoginID], T1.[C_ServerLoginChannel.nChannelSubID], T1.[C_ServerLoginChannel.lState], T1.[C_ServerLoginChannel.id])
    FROM (
        SELECT 
            T.cServerLoginID AS [C_ServerLoginChannel.cServerLoginID], 
            T.nChannelSubID AS [C_ServerLoginChannel.nChannelSubID], 
            T.lState AS [C_ServerLoginChannel.lState], 
            T.id AS [C_ServerLoginChannel.id], 
            True AS _from0
        FROM YasenModelOldStoreContainer._ServerLoginChannel AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView160()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.BKPOFlight", @"
    SELECT VALUE -- Constructing BKPOFlight
        [YasenModelOld.BKPOFlight](T1.BKPOFlight_id, T1.BKPOFlight_dDate, T1.[BKPOFlight.id_plane], T1.[BKPOFlight.id_pilot], T1.BKPOFlight_cComment, T1.[BKPOFlight.id_fplan], T1.BKPOFlight_nLength, T1.BKPOFlight_nTime, T1.BKPOFlight_lAct, T1.[BKPOFlight.id_evbegin], T1.[BKPOFlight.id_evend])
    FROM (
        SELECT 
            T.id AS BKPOFlight_id, 
            T.dDate AS BKPOFlight_dDate, 
            T.id_plane AS [BKPOFlight.id_plane], 
            T.id_pilot AS [BKPOFlight.id_pilot], 
            T.cComment AS BKPOFlight_cComment, 
            T.id_fplan AS [BKPOFlight.id_fplan], 
            T.nLength AS BKPOFlight_nLength, 
            T.nTime AS BKPOFlight_nTime, 
            T.lAct AS BKPOFlight_lAct, 
            T.id_evbegin AS [BKPOFlight.id_evbegin], 
            T.id_evend AS [BKPOFlight.id_evend], 
            True AS _from0
        FROM YasenModelOldStoreContainer.BKPOFlight AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView161()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.DinLS", @"
    SELECT VALUE -- Constructing DinLS
        [YasenModelOld.DinLS](T1.DinLS_id, T1.DinLS_dDate, T1.[DinLS.id_dolg], T1.[DinLS.id_ls], T1.DinLS_nKlass, T1.DinLS_nNadbavka, T1.DinLS_nTypeNadbavka, T1.DinLS_nSevern, T1.DinLS_nDopolnit, T1.DinLS_nTypeDopolnit, T1.DinLS_dEdit, T1.[DinLS.alo_bzo])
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
        FROM YasenModelOldStoreContainer.DinLS AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView162()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.Dolg", @"
    SELECT VALUE -- Constructing Dolg
        [YasenModelOld.Dolg](T1.Dolg_id, T1.Dolg_cName, T1.[Dolg.id_katdolg], T1.Dolg_nKod1C, T1.Dolg_act)
    FROM (
        SELECT 
            T.id AS Dolg_id, 
            T.cName AS Dolg_cName, 
            T.id_katdolg AS [Dolg.id_katdolg], 
            T.nKod1C AS Dolg_nKod1C, 
            T.act AS Dolg_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Dolg AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView163()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.FiresLog", @"
    SELECT VALUE -- Constructing FiresLog
        [YasenModelOld.FiresLog](T1.[FiresLog.id_fires], T1.FiresLog_dDateBecomeBig, T1.FiresLog_dDateBecomeSmall, T1.FiresLog_nNumber, T1.FiresLog_ter, T1.FiresLog_dDate, T1.[FiresLog.pri_kpri], T1.FiresLog_lCreate5, T1.FiresLog_nNumberKrup)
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
        FROM YasenModelOldStoreContainer.FiresLog AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView164()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.gpsEvent", @"
    SELECT VALUE -- Constructing gpsEvent
        [YasenModelOld.gpsEvent](T1.gpsEvent_id, T1.gpsEvent_cGpsPointId, T1.gpsEvent_nType, T1.gpsEvent_cSensorGraphId, T1.gpsEvent_nValue, T1.gpsEvent_TextValue, T1.gpsEvent_IdGpsGRE)
    FROM (
        SELECT 
            T.id AS gpsEvent_id, 
            T.cGpsPointId AS gpsEvent_cGpsPointId, 
            T.nType AS gpsEvent_nType, 
            T.cSensorGraphId AS gpsEvent_cSensorGraphId, 
            T.nValue AS gpsEvent_nValue, 
            T.TextValue AS gpsEvent_TextValue, 
            T.IdGpsGRE AS gpsEvent_IdGpsGRE, 
            True AS _from0
        FROM YasenModelOldStoreContainer.gpsEvent AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView165()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.gpsPoint", @"
    SELECT VALUE -- Constructing gpsPoint
        [YasenModelOld.gpsPoint](T1.gpsPoint_id, T1.gpsPoint_cAbonentID, T1.gpsPoint_nLat, T1.gpsPoint_nLon, T1.gpsPoint_nAlt, T1.gpsPoint_dDate, T1.gpsPoint_nDirection, T1.gpsPoint_nSpeed, T1.gpsPoint_nGpsSat, T1.gpsPoint_lGpsAct, T1.gpsPoint_nVoltBort, T1.gpsPoint_nVoltAccum, T1.gpsPoint_Mileage, T1.gpsPoint_dEdit)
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
        FROM YasenModelOldStoreContainer.gpsPoint AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView166()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.Intensity", @"
    SELECT VALUE -- Constructing Intensity
        [YasenModelOld.Intensity](T1.Intensity_IntensityId, T1.Intensity_Name, T1.Intensity_Code, T1.Intensity_Act)
    FROM (
        SELECT 
            T.IntensityId AS Intensity_IntensityId, 
            T.Name AS Intensity_Name, 
            T.Code AS Intensity_Code, 
            T.Act AS Intensity_Act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Intensity AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView167()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.ISDMFireState", @"
    SELECT VALUE -- Constructing ISDMFireState
        [YasenModelOld.ISDMFireState](T1.ISDMFireState_cod, T1.ISDMFireState_name)
    FROM (
        SELECT 
            T.cod AS ISDMFireState_cod, 
            T.name AS ISDMFireState_name, 
            True AS _from0
        FROM YasenModelOldStoreContainer.ISDMFireState AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView168()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.KatDolg", @"
    SELECT VALUE -- Constructing KatDolg
        [YasenModelOld.KatDolg](T1.KatDolg_id, T1.KatDolg_cName, T1.KatDolg_act)
    FROM (
        SELECT 
            T.id AS KatDolg_id, 
            T.cName AS KatDolg_cName, 
            T.act AS KatDolg_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.KatDolg AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView169()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.Les", @"
    SELECT VALUE -- Constructing Les
        [YasenModelOld.Les](T1.[Les.les_kod], T1.[Les.les_name], T1.[Les.les_sokr], T1.Les_act)
    FROM (
        SELECT 
            T.les_kod AS [Les.les_kod], 
            T.les_name AS [Les.les_name], 
            T.les_sokr AS [Les.les_sokr], 
            T.act AS Les_act, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Les AS T
    ) AS T1");
        }
        
        private KeyValuePair<string, string> GetView170()
        {
            return new KeyValuePair<string, string>("YasenOldEntities.LS", @"
    SELECT VALUE -- Constructing LS
        [YasenModelOld.LS](T1.LS_id, T1.LS_cNomer, T1.LS_cName, T1.LS_dEdit, T1.LS_lAct, T1.LS_DateModify)
    FROM (
        SELECT 
            T.id AS LS_id, 
            T.cNomer AS LS_cNomer, 
            T.cName AS LS_cName, 
            T.dEdit AS LS_dEdit, 
            T.lAct AS LS_lAct, 
            T.DateModify AS LS_DateModify, 
            True AS _from0
        FROM YasenModelOldStoreContainer.LS AS T
    ) AS T1");
        }
    }
    #endregion
}
