namespace Edm_EntityMappingGeneratedViews
{
    /// <summary>
    /// A class representing the set of generated views for query and update mapping.
    /// </summary>
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView282()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TklStageAvia_23", @"
    SELECT VALUE -- Constructing TklStageAvia_23
        [YasenModelOld.TklStageAvia_23](T3.[TklStageAvia_23.Avia_23], T3.[TklStageAvia_23.TklStage])
    FROM (
        SELECT -- Constructing Avia_23
            CreateRef(YasenOldEntities.Avia_23, row(T2.[TklStageAvia_23.Avia_23.id]), [YasenModelOld.Avia_23]) AS [TklStageAvia_23.Avia_23], 
            T2.[TklStageAvia_23.TklStage]
        FROM (
            SELECT -- Constructing TklStage
                T1.[TklStageAvia_23.Avia_23.id], 
                CreateRef(YasenOldEntities.TklStage, row(T1.[TklStageAvia_23.TklStage.Id]), [YasenModelOld.TklStage]) AS [TklStageAvia_23.TklStage]
            FROM (
                SELECT 
                    T.Avia_23_Id AS [TklStageAvia_23.Avia_23.id], 
                    T.TklStage_Id AS [TklStageAvia_23.TklStage.Id], 
                    True AS _from0
                FROM YasenModelOldStoreContainer.TklStageAvia_23 AS T
            ) AS T1
        ) AS T2
    ) AS T3");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView283()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TklStageFires", @"
    SELECT VALUE -- Constructing TklStageFires
        [YasenModelOld.TklStageFires](T3.TklStageFires_Fires, T3.TklStageFires_TklStage)
    FROM (
        SELECT -- Constructing Fires
            CreateRef(YasenOldEntities.Fires, row(T2.TklStageFires_Fires_id), [YasenModelOld.Fires]) AS TklStageFires_Fires, 
            T2.TklStageFires_TklStage
        FROM (
            SELECT -- Constructing TklStage
                T1.TklStageFires_Fires_id, 
                CreateRef(YasenOldEntities.TklStage, row(T1.TklStageFires_TklStage_Id), [YasenModelOld.TklStage]) AS TklStageFires_TklStage
            FROM (
                SELECT 
                    T.Fires_Id AS TklStageFires_Fires_id, 
                    T.TklStage_Id AS TklStageFires_TklStage_Id, 
                    True AS _from0
                FROM YasenModelOldStoreContainer.TklStageFires AS T
            ) AS T1
        ) AS T2
    ) AS T3");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView284()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TklStageTklFlightArea", @"
    SELECT VALUE -- Constructing TklStageTklFlightArea
        [YasenModelOld.TklStageTklFlightArea](T3.TklStageTklFlightArea_TklFlightArea, T3.TklStageTklFlightArea_TklStage)
    FROM (
        SELECT -- Constructing TklFlightArea
            CreateRef(YasenOldEntities.TklFlightArea, row(T2.TklStageTklFlightArea_TklFlightArea_Id), [YasenModelOld.TklFlightArea]) AS TklStageTklFlightArea_TklFlightArea, 
            T2.TklStageTklFlightArea_TklStage
        FROM (
            SELECT -- Constructing TklStage
                T1.TklStageTklFlightArea_TklFlightArea_Id, 
                CreateRef(YasenOldEntities.TklStage, row(T1.TklStageTklFlightArea_TklStage_Id), [YasenModelOld.TklStage]) AS TklStageTklFlightArea_TklStage
            FROM (
                SELECT 
                    T.TklFlightArea_Id AS TklStageTklFlightArea_TklFlightArea_Id, 
                    T.TklStage_Id AS TklStageTklFlightArea_TklStage_Id, 
                    True AS _from0
                FROM YasenModelOldStoreContainer.TklStageTklFlightArea AS T
            ) AS T1
        ) AS T2
    ) AS T3");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView285()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.TklStageISDMFire", @"
    SELECT VALUE -- Constructing TklStageISDMFire
        [YasenModelOld.TklStageISDMFire](T3.TklStageISDMFire_ISDMFire, T3.TklStageISDMFire_TklStage)
    FROM (
        SELECT -- Constructing ISDMFire
            CreateRef(YasenOldEntities.ISDMFire, row(T2.TklStageISDMFire_ISDMFire_id), [YasenModelOld.ISDMFire]) AS TklStageISDMFire_ISDMFire, 
            T2.TklStageISDMFire_TklStage
        FROM (
            SELECT -- Constructing TklStage
                T1.TklStageISDMFire_ISDMFire_id, 
                CreateRef(YasenOldEntities.TklStage, row(T1.TklStageISDMFire_TklStage_Id), [YasenModelOld.TklStage]) AS TklStageISDMFire_TklStage
            FROM (
                SELECT 
                    T.ISDMFire_Id AS TklStageISDMFire_ISDMFire_id, 
                    T.TklStage_Id AS TklStageISDMFire_TklStage_Id, 
                    True AS _from0
                FROM YasenModelOldStoreContainer.TklStageISDMFire AS T
            ) AS T1
        ) AS T2
    ) AS T3");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView286()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._Constraints", @"
    SELECT VALUE -- Constructing _Constraints
        [YasenModelOld.Store._Constraints](T1.[_Constraints.name], T1.[_Constraints.value])
    FROM (
        SELECT 
            T.name AS [_Constraints.name], 
            T.[value] AS [_Constraints.value], 
            True AS _from0
        FROM YasenOldEntities.C_Constraints AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView287()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_Constraints", @"
    SELECT VALUE -- Constructing C_Constraints
        [YasenModelOld.C_Constraints](T1.[C_Constraints.name], T1.[C_Constraints.value])
    FROM (
        SELECT 
            T.name AS [C_Constraints.name], 
            T.[value] AS [C_Constraints.value], 
            True AS _from0
        FROM YasenModelOldStoreContainer._Constraints AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView288()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._DataEvent", @"
    SELECT VALUE -- Constructing _DataEvent
        [YasenModelOld.Store._DataEvent](T1.[_DataEvent.id], T1.[_DataEvent.object_id], T1.[_DataEvent.cKeyID], T1.[_DataEvent.nEventID], T1.[_DataEvent.cRcvr], T1.[_DataEvent.ExtraData], T1.[_DataEvent.Date])
    FROM (
        SELECT 
            T.id AS [_DataEvent.id], 
            T.object_id AS [_DataEvent.object_id], 
            T.cKeyID AS [_DataEvent.cKeyID], 
            T.nEventID AS [_DataEvent.nEventID], 
            T.cRcvr AS [_DataEvent.cRcvr], 
            T.ExtraData AS [_DataEvent.ExtraData], 
            T.Date AS [_DataEvent.Date], 
            True AS _from0
        FROM YasenOldEntities.C_DataEvent AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView289()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_DataEvent", @"
    SELECT VALUE -- Constructing C_DataEvent
        [YasenModelOld.C_DataEvent](T1.[C_DataEvent.id], T1.[C_DataEvent.object_id], T1.[C_DataEvent.cKeyID], T1.[C_DataEvent.nEventID], T1.[C_DataEvent.cRcvr], T1.[C_DataEvent.ExtraData], T1.[C_DataEvent.Date])
    FROM (
        SELECT 
            T.id AS [C_DataEvent.id], 
            T.object_id AS [C_DataEvent.object_id], 
            T.cKeyID AS [C_DataEvent.cKeyID], 
            T.nEventID AS [C_DataEvent.nEventID], 
            T.cRcvr AS [C_DataEvent.cRcvr], 
            T.ExtraData AS [C_DataEvent.ExtraData], 
            T.Date AS [C_DataEvent.Date], 
            True AS _from0
        FROM YasenModelOldStoreContainer._DataEvent AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView290()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._DataProtect", @"
    SELECT VALUE -- Constructing _DataProtect
        [YasenModelOld.Store._DataProtect](T1.[_DataProtect.id], T1.[_DataProtect.nAbonentGroup], T1.[_DataProtect.nMessageType], T1.[_DataProtect.cFieldName])
    FROM (
        SELECT 
            T.id AS [_DataProtect.id], 
            T.nAbonentGroup AS [_DataProtect.nAbonentGroup], 
            T.nMessageType AS [_DataProtect.nMessageType], 
            T.cFieldName AS [_DataProtect.cFieldName], 
            True AS _from0
        FROM YasenOldEntities.C_DataProtect AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView291()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_DataProtect", @"
    SELECT VALUE -- Constructing C_DataProtect
        [YasenModelOld.C_DataProtect](T1.[C_DataProtect.id], T1.[C_DataProtect.nAbonentGroup], T1.[C_DataProtect.nMessageType], T1.[C_DataProtect.cFieldName])
    FROM (
        SELECT 
            T.id AS [C_DataProtect.id], 
            T.nAbonentGroup AS [C_DataProtect.nAbonentGroup], 
            T.nMessageType AS [C_DataProtect.nMessageType], 
            T.cFieldName AS [C_DataProtect.cFieldName], 
            True AS _from0
        FROM YasenModelOldStoreContainer._DataProtect AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView292()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._FileContent", @"
    SELECT VALUE -- Constructing _FileContent
        [YasenModelOld.Store._FileContent](T1.[_FileContent.id], T1.[_FileContent.cFileName], T1.[_FileContent.bData], T1.[_FileContent.cHash], T1.[_FileContent.nSize])
    FROM (
        SELECT 
            T.id AS [_FileContent.id], 
            T.cFileName AS [_FileContent.cFileName], 
            T.bData AS [_FileContent.bData], 
            T.cHash AS [_FileContent.cHash], 
            T.nSize AS [_FileContent.nSize], 
            True AS _from0
        FROM YasenOldEntities.C_FileContent AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView293()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._Message", @"
    SELECT VALUE -- Constructing _Message
        [YasenModelOld.Store._Message](T1.[_Message.id], T1.[_Message.idMain], T1.[_Message.cText], T1.[_Message.dDate], T1.[_Message.cUserID], T1.[_Message.cVipSource], T1.[_Message.cVipDest], T1.[_Message.bIncoming])
    FROM (
        SELECT 
            T.id AS [_Message.id], 
            T.idMain AS [_Message.idMain], 
            T.cText AS [_Message.cText], 
            T.dDate AS [_Message.dDate], 
            T.cUserID AS [_Message.cUserID], 
            T.cVipSource AS [_Message.cVipSource], 
            T.cVipDest AS [_Message.cVipDest], 
            T.bIncoming AS [_Message.bIncoming], 
            True AS _from0
        FROM YasenOldEntities.C_Message AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView294()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._MessageFile", @"
    SELECT VALUE -- Constructing _MessageFile
        [YasenModelOld.Store._MessageFile](T1.[_MessageFile.MessageID], T1.[_MessageFile.FileContentID])
    FROM (
        SELECT 
            Key(T.C_Message).id AS [_MessageFile.MessageID], 
            Key(T.C_FileContent).id AS [_MessageFile.FileContentID], 
            True AS _from0
        FROM YasenOldEntities.C_MessageFile AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView295()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_FileContent", @"
    SELECT VALUE -- Constructing C_FileContent
        [YasenModelOld.C_FileContent](T1.[C_FileContent.id], T1.[C_FileContent.cFileName], T1.[C_FileContent.bData], T1.[C_FileContent.cHash], T1.[C_FileContent.nSize])
    FROM (
        SELECT 
            T.id AS [C_FileContent.id], 
            T.cFileName AS [C_FileContent.cFileName], 
            T.bData AS [C_FileContent.bData], 
            T.cHash AS [C_FileContent.cHash], 
            T.nSize AS [C_FileContent.nSize], 
            True AS _from0
        FROM YasenModelOldStoreContainer._FileContent AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView296()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_Message", @"
    SELECT VALUE -- Constructing C_Message
        [YasenModelOld.C_Message](T1.[C_Message.id], T1.[C_Message.idMain], T1.[C_Message.cText], T1.[C_Message.dDate], T1.[C_Message.cUserID], T1.[C_Message.cVipSource], T1.[C_Message.cVipDest], T1.[C_Message.bIncoming])
    FROM (
        SELECT 
            T.id AS [C_Message.id], 
            T.idMain AS [C_Message.idMain], 
            T.cText AS [C_Message.cText], 
            T.dDate AS [C_Message.dDate], 
            T.cUserID AS [C_Message.cUserID], 
            T.cVipSource AS [C_Message.cVipSource], 
            T.cVipDest AS [C_Message.cVipDest], 
            T.bIncoming AS [C_Message.bIncoming], 
            True AS _from0
        FROM YasenModelOldStoreContainer._Message AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView297()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_MessageFile", @"
    SELECT VALUE -- Constructing C_MessageFile
        [YasenModelOld.C_MessageFile](T3.[C_MessageFile.C_FileContent], T3.[C_MessageFile.C_Message])
    FROM (
        SELECT -- Constructing C_FileContent
            CreateRef(YasenOldEntities.C_FileContent, row(T2.[C_MessageFile.C_FileContent.id]), [YasenModelOld.C_FileContent]) AS [C_MessageFile.C_FileContent], 
            T2.[C_MessageFile.C_Message]
        FROM (
            SELECT -- Constructing C_Message
                T1.[C_MessageFile.C_FileContent.id], 
                CreateRef(YasenOldEntities.C_Message, row(T1.[C_MessageFile.C_Message.id]), [YasenModelOld.C_Message]) AS [C_MessageFile.C_Message]
            FROM (
                SELECT 
                    T.FileContentID AS [C_MessageFile.C_FileContent.id], 
                    T.MessageID AS [C_MessageFile.C_Message.id], 
                    True AS _from0
                FROM YasenModelOldStoreContainer._MessageFile AS T
            ) AS T1
        ) AS T2
    ) AS T3");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView298()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._SystemValues", @"
    SELECT VALUE -- Constructing _SystemValues
        [YasenModelOld.Store._SystemValues](T1.[_SystemValues.Name], T1.[_SystemValues.Value])
    FROM (
        SELECT 
            T.Name AS [_SystemValues.Name], 
            T.[Value] AS [_SystemValues.Value], 
            True AS _from0
        FROM YasenOldEntities.C_SystemValues AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView299()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_SystemValues", @"
    SELECT VALUE -- Constructing C_SystemValues
        [YasenModelOld.C_SystemValues](T1.[C_SystemValues.Name], T1.[C_SystemValues.Value])
    FROM (
        SELECT 
            T.Name AS [C_SystemValues.Name], 
            T.[Value] AS [C_SystemValues.Value], 
            True AS _from0
        FROM YasenModelOldStoreContainer._SystemValues AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView300()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._TempTable", @"
    SELECT VALUE -- Constructing _TempTable
        [YasenModelOld.Store._TempTable](T1.[_TempTable.cTempTableName], T1.[_TempTable.cChildTableName])
    FROM (
        SELECT 
            T.cTempTableName AS [_TempTable.cTempTableName], 
            T.cChildTableName AS [_TempTable.cChildTableName], 
            True AS _from0
        FROM YasenOldEntities.C_TempTable AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView301()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_TempTable", @"
    SELECT VALUE -- Constructing C_TempTable
        [YasenModelOld.C_TempTable](T1.[C_TempTable.cTempTableName], T1.[C_TempTable.cChildTableName])
    FROM (
        SELECT 
            T.cTempTableName AS [C_TempTable.cTempTableName], 
            T.cChildTableName AS [C_TempTable.cChildTableName], 
            True AS _from0
        FROM YasenModelOldStoreContainer._TempTable AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView302()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._UnstructuredData", @"
    SELECT VALUE -- Constructing _UnstructuredData
        [YasenModelOld.Store._UnstructuredData](T1.[_UnstructuredData.id], T1.[_UnstructuredData.nDataLen], T1.[_UnstructuredData.bData], T1.[_UnstructuredData.cTag], T1.[_UnstructuredData.id_parent])
    FROM (
        SELECT 
            T.id AS [_UnstructuredData.id], 
            T.nDataLen AS [_UnstructuredData.nDataLen], 
            T.bData AS [_UnstructuredData.bData], 
            T.cTag AS [_UnstructuredData.cTag], 
            T.id_parent AS [_UnstructuredData.id_parent], 
            True AS _from0
        FROM YasenOldEntities.C_UnstructuredData AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView303()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.C_UnstructuredData", @"
    SELECT VALUE -- Constructing C_UnstructuredData
        [YasenModelOld.C_UnstructuredData](T1.[C_UnstructuredData.id], T1.[C_UnstructuredData.nDataLen], T1.[C_UnstructuredData.bData], T1.[C_UnstructuredData.cTag], T1.[C_UnstructuredData.id_parent])
    FROM (
        SELECT 
            T.id AS [C_UnstructuredData.id], 
            T.nDataLen AS [C_UnstructuredData.nDataLen], 
            T.bData AS [C_UnstructuredData.bData], 
            T.cTag AS [C_UnstructuredData.cTag], 
            T.id_parent AS [C_UnstructuredData.id_parent], 
            True AS _from0
        FROM YasenModelOldStoreContainer._UnstructuredData AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView304()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.AccessList", @"
    SELECT VALUE -- Constructing AccessList
        [YasenModelOld.Store.AccessList](T1.AccessList_AccessListId, T1.AccessList_ObjectId, T1.AccessList_ObjectType, T1.AccessList_AccessActionId, T1.AccessList_UserGroupId, T1.AccessList_ObjectGuid)
    FROM (
        SELECT 
            T.AccessListId AS AccessList_AccessListId, 
            T.ObjectId AS AccessList_ObjectId, 
            T.ObjectType AS AccessList_ObjectType, 
            T.AccessActionId AS AccessList_AccessActionId, 
            T.UserGroupId AS AccessList_UserGroupId, 
            T.ObjectGuid AS AccessList_ObjectGuid, 
            True AS _from0
        FROM YasenOldEntities.AccessList AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView305()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.AccessListType", @"
    SELECT VALUE -- Constructing AccessListType
        [YasenModelOld.Store.AccessListType](T1.AccessListType_AccessListTypeId, T1.AccessListType_AccessActionId, T1.AccessListType_UserGroupId, T1.AccessListType_ACLTypeId, T1.AccessListType_ObjectType, T1.AccessListType_PatternObjectType, T1.AccessListType_PatternObjectId, T1.AccessListType_PatternObjectGuid)
    FROM (
        SELECT 
            T.AccessListTypeId AS AccessListType_AccessListTypeId, 
            T.AccessActionId AS AccessListType_AccessActionId, 
            T.UserGroupId AS AccessListType_UserGroupId, 
            T.ACLTypeId AS AccessListType_ACLTypeId, 
            T.ObjectType AS AccessListType_ObjectType, 
            T.PatternObjectType AS AccessListType_PatternObjectType, 
            T.PatternObjectId AS AccessListType_PatternObjectId, 
            T.PatternObjectGuid AS AccessListType_PatternObjectGuid, 
            True AS _from0
        FROM YasenOldEntities.AccessListType AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView306()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.User", @"
    SELECT VALUE -- Constructing User
        [YasenModelOld.Store.User](T1.User_UserId, T1.User_Login, T1.User_Description, T1.User_Password, T1.User_Active, T1.User_UserRoleId, T1.User_PersonId, T1.User_FirstName, T1.User_MiddleName, T1.User_LastName, T1.User_Email)
    FROM (
        SELECT 
            T.UserId AS User_UserId, 
            T.Login AS User_Login, 
            T.Description AS User_Description, 
            T.Password AS User_Password, 
            T.Active AS User_Active, 
            T.UserRoleId AS User_UserRoleId, 
            T.PersonId AS User_PersonId, 
            T.FirstName AS User_FirstName, 
            T.MiddleName AS User_MiddleName, 
            T.LastName AS User_LastName, 
            T.Email AS User_Email, 
            True AS _from0
        FROM YasenOldEntities.User AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView307()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.UserGroup", @"
    SELECT VALUE -- Constructing UserGroup
        [YasenModelOld.Store.UserGroup](T1.UserGroup_UserGroupId, T1.UserGroup_Name, T1.UserGroup_Active, T1.UserGroup_Description)
    FROM (
        SELECT 
            T.UserGroupId AS UserGroup_UserGroupId, 
            T.Name AS UserGroup_Name, 
            T.Active AS UserGroup_Active, 
            T.Description AS UserGroup_Description, 
            True AS _from0
        FROM YasenOldEntities.UserGroup AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView308()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Audit", @"
    SELECT VALUE -- Constructing Audit
        [YasenModelOld.Store.Audit](T1.Audit_AuditId, T1.Audit_ObjectType, T1.Audit_ObjectId, T1.Audit_ObjectGuid, T1.Audit_UserId, T1.Audit_Date, T1.Audit_ActionId, T1.Audit_Remark, T1.Audit_Changes, T1.Audit_EntityName, T1.Audit_SourceId)
    FROM (
        SELECT 
            T.AuditId AS Audit_AuditId, 
            T.ObjectType AS Audit_ObjectType, 
            T.ObjectId AS Audit_ObjectId, 
            T.ObjectGuid AS Audit_ObjectGuid, 
            T.UserId AS Audit_UserId, 
            T.Date AS Audit_Date, 
            T.ActionId AS Audit_ActionId, 
            T.Remark AS Audit_Remark, 
            T.Changes AS Audit_Changes, 
            T.EntityName AS Audit_EntityName, 
            T.SourceId AS Audit_SourceId, 
            True AS _from0
        FROM YasenOldEntities.Audit AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView309()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Notification", @"
    SELECT VALUE -- Constructing Notification
        [YasenModelOld.Store.Notification](T1.Notification_NotificationId, T1.Notification_NotificationGroupId, T1.Notification_Message, T1.Notification_IsMass, T1.Notification_Level, T1.Notification_Date, T1.Notification_MetaData, T1.Notification_AuditId)
    FROM (
        SELECT 
            T.NotificationId AS Notification_NotificationId, 
            T.NotificationGroupId AS Notification_NotificationGroupId, 
            T.Message AS Notification_Message, 
            T.IsMass AS Notification_IsMass, 
            T.Level AS Notification_Level, 
            T.Date AS Notification_Date, 
            T.MetaData AS Notification_MetaData, 
            T.AuditId AS Notification_AuditId, 
            True AS _from0
        FROM YasenOldEntities.Notification AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView310()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Notification2User", @"
    SELECT VALUE -- Constructing Notification2User
        [YasenModelOld.Store.Notification2User](T1.Notification2User_Notification2UserId, T1.Notification2User_NotificationId, T1.Notification2User_UserId, T1.Notification2User_DateRead, T1.Notification2User_IsRealRead)
    FROM (
        SELECT 
            T.Notification2UserId AS Notification2User_Notification2UserId, 
            T.NotificationId AS Notification2User_NotificationId, 
            T.UserId AS Notification2User_UserId, 
            T.DateRead AS Notification2User_DateRead, 
            T.IsRealRead AS Notification2User_IsRealRead, 
            True AS _from0
        FROM YasenOldEntities.Notification2User AS T
    ) AS T1");
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private System.Collections.Generic.KeyValuePair<string, string> GetView311()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.NotificationGroup", @"
    SELECT VALUE -- Constructing NotificationGroup
        [YasenModelOld.Store.NotificationGroup](T1.NotificationGroup_NotificationGroupId, T1.NotificationGroup_Name, T1.NotificationGroup_DefaultMessage, T1.NotificationGroup_IsMass, T1.NotificationGroup_Level)
    FROM (
        SELECT 
            T.NotificationGroupId AS NotificationGroup_NotificationGroupId, 
            T.Name AS NotificationGroup_Name, 
            T.DefaultMessage AS NotificationGroup_DefaultMessage, 
            T.IsMass AS NotificationGroup_IsMass, 
            T.Level AS NotificationGroup_Level, 
            True AS _from0
        FROM YasenOldEntities.NotificationGroup AS T
    ) AS T1");
        }
    }
}
