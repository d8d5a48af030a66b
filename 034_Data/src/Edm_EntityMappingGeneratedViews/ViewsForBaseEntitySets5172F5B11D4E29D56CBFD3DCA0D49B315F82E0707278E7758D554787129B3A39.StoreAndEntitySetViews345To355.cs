/*
 * Supplies the mapping views for eleven extents that move data between the
 * YasenModelOldStoreContainer store sets and the YasenOldEntities entity sets. Each method returns
 * a pair whose key names an extent and whose value is an Entity SQL query that builds that
 * extent's rows from the opposite side. The inner SELECT renames each source column to a prefixed
 * alias, and the outer SELECT VALUE passes those aliases to the target type's constructor.
 * MarkPoint, Org, AuditConfiguration, EntityInfo and FireHazard each have a store-side view
 * followed by an entity-side view, while GetView345 gives the entity-side view of Adjustment.
 */
namespace Edm_EntityMappingGeneratedViews
{
    using System.Data.Mapping;
    using System.Data.Metadata.Edm;
    using System.Data.Objects.DataClasses;
    
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : EntityViewContainer {
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView345() {
            // Builds the YasenOldEntities.Adjustment entity set from the store table of the same
            // name. Value is written in brackets because VALUE is a reserved word in Entity SQL,
            // as used in SELECT VALUE. The seven constructor arguments must follow the declared
            // property order of YasenModelOld.Adjustment.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.Adjustment", @"
    SELECT VALUE -- Constructing Adjustment
        [YasenModelOld.Adjustment](T1.Adjustment_AdjustmentId, T1.Adjustment_SubSystem, T1.Adjustment_KeyName, T1.Adjustment_Value, T1.Adjustment_TypeName, T1.Adjustment_UserId, T1.Adjustment_HardwareId)
    FROM (
        SELECT 
            T.AdjustmentId AS Adjustment_AdjustmentId, 
            T.SubSystem AS Adjustment_SubSystem, 
            T.KeyName AS Adjustment_KeyName, 
            T.[Value] AS Adjustment_Value, 
            T.TypeName AS Adjustment_TypeName, 
            T.UserId AS Adjustment_UserId, 
            T.HardwareId AS Adjustment_HardwareId, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Adjustment AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView346() {
            // Builds the store-side MarkPoint set from the entity set. Constructor arguments are
            // positional, so their order follows the store type: Id, Name, Date, Latitude,
            // Longitude.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.MarkPoint", @"
    SELECT VALUE -- Constructing MarkPoint
        [YasenModelOld.Store.MarkPoint](T1.MarkPoint_MarkPointId, T1.MarkPoint_Name, T1.MarkPoint_Date, T1.MarkPoint_Latitude, T1.MarkPoint_Longitude)
    FROM (
        SELECT 
            T.MarkPointId AS MarkPoint_MarkPointId, 
            T.Name AS MarkPoint_Name, 
            T.Date AS MarkPoint_Date, 
            T.Latitude AS MarkPoint_Latitude, 
            T.Longitude AS MarkPoint_Longitude, 
            True AS _from0
        FROM YasenOldEntities.MarkPoint AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView347() {
            // This is the reverse of the previous view, but the model type declares Date last. The
            // same five columns are therefore passed as Id, Name, Latitude, Longitude, Date.
            // Reusing the order from GetView346 would put Date into Latitude.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.MarkPoint", @"
    SELECT VALUE -- Constructing MarkPoint
        [YasenModelOld.MarkPoint](T1.MarkPoint_MarkPointId, T1.MarkPoint_Name, T1.MarkPoint_Latitude, T1.MarkPoint_Longitude, T1.MarkPoint_Date)
    FROM (
        SELECT 
            T.MarkPointId AS MarkPoint_MarkPointId, 
            T.Name AS MarkPoint_Name, 
            T.Latitude AS MarkPoint_Latitude, 
            T.Longitude AS MarkPoint_Longitude, 
            T.Date AS MarkPoint_Date, 
            True AS _from0
        FROM YasenModelOldStoreContainer.MarkPoint AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView348() {
            // Builds the store Org table from the entity set named Org1, so the two sides use
            // different set names. The aliases [Org.id_ter] and [Org.id_prinad] contain a dot and
            // must stay bracketed wherever they are referenced.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.Org", @"
    SELECT VALUE -- Constructing Org
        [YasenModelOld.Store.Org](T1.Org_id, T1.[Org.id_ter], T1.[Org.id_prinad], T1.Org_okpo, T1.Org_name, T1.Org_fio, T1.Org_phone, T1.Org_fax, T1.Org_email, T1.Org_teletype, T1.Org_prim, T1.Org_year)
    FROM (
        SELECT 
            T.id AS Org_id, 
            T.id_ter AS [Org.id_ter], 
            T.id_prinad AS [Org.id_prinad], 
            T.okpo AS Org_okpo, 
            T.name AS Org_name, 
            T.fio AS Org_fio, 
            T.phone AS Org_phone, 
            T.fax AS Org_fax, 
            T.email AS Org_email, 
            T.teletype AS Org_teletype, 
            T.prim AS Org_prim, 
            T.year AS Org_year, 
            True AS _from0
        FROM YasenOldEntities.Org1 AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView349() {
            // This is the reverse of GetView348, filling the YasenOldEntities.Org1 entity set from
            // the store table Org. The same twelve columns are passed in the same order, and the
            // aliases take the Org1 prefix. Renaming either side requires changing both views.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.Org1", @"
    SELECT VALUE -- Constructing Org1
        [YasenModelOld.Org1](T1.Org1_id, T1.[Org1.id_ter], T1.[Org1.id_prinad], T1.Org1_okpo, T1.Org1_name, T1.Org1_fio, T1.Org1_phone, T1.Org1_fax, T1.Org1_email, T1.Org1_teletype, T1.Org1_prim, T1.Org1_year)
    FROM (
        SELECT 
            T.id AS Org1_id, 
            T.id_ter AS [Org1.id_ter], 
            T.id_prinad AS [Org1.id_prinad], 
            T.okpo AS Org1_okpo, 
            T.name AS Org1_name, 
            T.fio AS Org1_fio, 
            T.phone AS Org1_phone, 
            T.fax AS Org1_fax, 
            T.email AS Org1_email, 
            T.teletype AS Org1_teletype, 
            T.prim AS Org1_prim, 
            T.year AS Org1_year, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Org AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView350() {
            // Copies AuditConfiguration from the entity set into the store table. The three
            // columns keep both their names and their order.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.AuditConfiguration", @"
    SELECT VALUE -- Constructing AuditConfiguration
        [YasenModelOld.Store.AuditConfiguration](T1.AuditConfiguration_AuditConfigurationId, T1.AuditConfiguration_ObjectType, T1.AuditConfiguration_Triggers)
    FROM (
        SELECT 
            T.AuditConfigurationId AS AuditConfiguration_AuditConfigurationId, 
            T.ObjectType AS AuditConfiguration_ObjectType, 
            T.Triggers AS AuditConfiguration_Triggers, 
            True AS _from0
        FROM YasenOldEntities.AuditConfiguration AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView351() {
            // This is the reverse of GetView350, with the same three columns in the same order,
            // now building the model type from the store table.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.AuditConfiguration", @"
    SELECT VALUE -- Constructing AuditConfiguration
        [YasenModelOld.AuditConfiguration](T1.AuditConfiguration_AuditConfigurationId, T1.AuditConfiguration_ObjectType, T1.AuditConfiguration_Triggers)
    FROM (
        SELECT 
            T.AuditConfigurationId AS AuditConfiguration_AuditConfigurationId, 
            T.ObjectType AS AuditConfiguration_ObjectType, 
            T.Triggers AS AuditConfiguration_Triggers, 
            True AS _from0
        FROM YasenModelOldStoreContainer.AuditConfiguration AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView352() {
            // Fills the store EntityInfo table from the entity set. The constructor receives
            // EntityName, LastSyncDate and MetaData, and this order must match the store type.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.EntityInfo", @"
    SELECT VALUE -- Constructing EntityInfo
        [YasenModelOld.Store.EntityInfo](T1.EntityInfo_EntityName, T1.EntityInfo_LastSyncDate, T1.EntityInfo_MetaData)
    FROM (
        SELECT 
            T.EntityName AS EntityInfo_EntityName, 
            T.LastSyncDate AS EntityInfo_LastSyncDate, 
            T.MetaData AS EntityInfo_MetaData, 
            True AS _from0
        FROM YasenOldEntities.EntityInfo AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView353() {
            // This is the reverse of GetView352, building the model EntityInfo from the store
            // table with the same three columns.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.EntityInfo", @"
    SELECT VALUE -- Constructing EntityInfo
        [YasenModelOld.EntityInfo](T1.EntityInfo_EntityName, T1.EntityInfo_LastSyncDate, T1.EntityInfo_MetaData)
    FROM (
        SELECT 
            T.EntityName AS EntityInfo_EntityName, 
            T.LastSyncDate AS EntityInfo_LastSyncDate, 
            T.MetaData AS EntityInfo_MetaData, 
            True AS _from0
        FROM YasenModelOldStoreContainer.EntityInfo AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView354() {
            // Copies all fourteen FireHazard columns from the entity set to the store table.
            // Adding a property means adding it to the inner SELECT and also placing it in this
            // constructor at its declared position.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenModelOldStoreContainer.FireHazard", @"
    SELECT VALUE -- Constructing FireHazard
        [YasenModelOld.Store.FireHazard](T1.FireHazard_Id, T1.FireHazard_ExternalId, T1.FireHazard_Latitude, T1.FireHazard_Longitude, T1.FireHazard_CreationDate, T1.FireHazard_TerCode, T1.FireHazard_TerId, T1.FireHazard_OkatokId, T1.FireHazard_Description, T1.FireHazard_IsImported, T1.FireHazard_SmallImageUrl, T1.FireHazard_ImageUrl, T1.FireHazard_VideoUrl, T1.FireHazard_IsItkOsGotMessage)
    FROM (
        SELECT 
            T.Id AS FireHazard_Id, 
            T.ExternalId AS FireHazard_ExternalId, 
            T.Latitude AS FireHazard_Latitude, 
            T.Longitude AS FireHazard_Longitude, 
            T.CreationDate AS FireHazard_CreationDate, 
            T.TerCode AS FireHazard_TerCode, 
            T.TerId AS FireHazard_TerId, 
            T.OkatokId AS FireHazard_OkatokId, 
            T.Description AS FireHazard_Description, 
            T.IsImported AS FireHazard_IsImported, 
            T.SmallImageUrl AS FireHazard_SmallImageUrl, 
            T.ImageUrl AS FireHazard_ImageUrl, 
            T.VideoUrl AS FireHazard_VideoUrl, 
            T.IsItkOsGotMessage AS FireHazard_IsItkOsGotMessage, 
            True AS _from0
        FROM YasenOldEntities.FireHazard AS T
    ) AS T1");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Collections.Generic.KeyValuePair<string, string> GetView355() {
            // This is the reverse of GetView354, filling the entity set from the store table with
            // the same fourteen columns in the same order. A column added to one view must also be
            // added here.
            return new global::System.Collections.Generic.KeyValuePair<string, string>(@"YasenOldEntities.FireHazard", @"
    SELECT VALUE -- Constructing FireHazard
        [YasenModelOld.FireHazard](T1.FireHazard_Id, T1.FireHazard_ExternalId, T1.FireHazard_Latitude, T1.FireHazard_Longitude, T1.FireHazard_CreationDate, T1.FireHazard_TerCode, T1.FireHazard_TerId, T1.FireHazard_OkatokId, T1.FireHazard_Description, T1.FireHazard_IsImported, T1.FireHazard_SmallImageUrl, T1.FireHazard_ImageUrl, T1.FireHazard_VideoUrl, T1.FireHazard_IsItkOsGotMessage)
    FROM (
        SELECT 
            T.Id AS FireHazard_Id, 
            T.ExternalId AS FireHazard_ExternalId, 
            T.Latitude AS FireHazard_Latitude, 
            T.Longitude AS FireHazard_Longitude, 
            T.CreationDate AS FireHazard_CreationDate, 
            T.TerCode AS FireHazard_TerCode, 
            T.TerId AS FireHazard_TerId, 
            T.OkatokId AS FireHazard_OkatokId, 
            T.Description AS FireHazard_Description, 
            T.IsImported AS FireHazard_IsImported, 
            T.SmallImageUrl AS FireHazard_SmallImageUrl, 
            T.ImageUrl AS FireHazard_ImageUrl, 
            T.VideoUrl AS FireHazard_VideoUrl, 
            T.IsItkOsGotMessage AS FireHazard_IsItkOsGotMessage, 
            True AS _from0
        FROM YasenModelOldStoreContainer.FireHazard AS T
    ) AS T1");
        }
    }

    #endregion
}
