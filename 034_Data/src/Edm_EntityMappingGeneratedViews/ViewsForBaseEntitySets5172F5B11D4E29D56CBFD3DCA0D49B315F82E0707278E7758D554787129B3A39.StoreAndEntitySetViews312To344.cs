/*
 * Supplies the Entity Framework mapping views for the YasenOldEntities model and its store
 * container. Each method returns a pair: the key is the qualified name of one extent, and the
 * value is an Entity SQL SELECT VALUE query that builds that extent's type from the other side of
 * the mapping. Keys under YasenModelOldStoreContainer are store extents filled from the conceptual
 * sets in YasenOldEntities. Keys under YasenOldEntities are conceptual extents filled from the
 * store container, so many tables here appear twice, once in each direction, as near mirror
 * images. The methods share no state, can be called in any order, and each builds a new pair from
 * string literals.
 */
namespace Edm_EntityMappingGeneratedViews
{
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        /// <summary>
        /// Store-side view of the UserUserGroup link table, built from the conceptual association
        /// set of the same name. Key(T.User) gives the key row of the entity that the User end
        /// points to, and .UserId reads its only member. So an association instance whose ends
        /// refer to User 7 and UserGroup 3 becomes the store row (7, 3). This is the inverse of the
        /// CreateRef layering in the conceptual UserUserGroup view, and the two must change
        /// together.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView312()
        {
            // The bracketed aliases contain a dot, so they must stay escaped both where they are
            // declared and where the outer constructor reads them. The constructor is positional,
            // so its arguments follow the store type's declared property order: the user key
            // first, then the group key.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.UserUserGroup", @"
    SELECT VALUE -- Constructing UserUserGroup
        [YasenModelOld.Store.UserUserGroup](T1.[UserUserGroup.Users_UserId], T1.[UserUserGroup.UserGroups_UserGroupId])
    FROM (
        SELECT 
            Key(T.User).UserId AS [UserUserGroup.Users_UserId], 
            Key(T.UserGroup).UserGroupId AS [UserUserGroup.UserGroups_UserGroupId], 
            True AS _from0
        FROM YasenOldEntities.UserUserGroup AS T
    ) AS T1");
        }
        /// <summary>
        /// Same flattening as the UserUserGroup store view, applied to NotificationGroup2User. Each
        /// conceptual association instance is reduced to the keys of its two ends,
        /// NotificationGroupId first and UserId second. These aliases contain no dot, so they are
        /// not bracketed. This view and the conceptual NotificationGroup2User view must keep the
        /// same column pairing.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView313()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.NotificationGroup2User", @"
    SELECT VALUE -- Constructing NotificationGroup2User
        [YasenModelOld.Store.NotificationGroup2User](T1.NotificationGroup2User_NotificationGroupId, T1.NotificationGroup2User_UserId)
    FROM (
        SELECT 
            Key(T.NotificationGroup).NotificationGroupId AS NotificationGroup2User_NotificationGroupId, 
            Key(T.User).UserId AS NotificationGroup2User_UserId, 
            True AS _from0
        FROM YasenOldEntities.NotificationGroup2User AS T
    ) AS T1");
        }
        /// <summary>
        /// Query view for the conceptual AccessList set. Each store row is read column by column
        /// into an aliased column, and the six values are passed to the AccessList type constructor
        /// in the order that type declares its properties. If a store column is renamed, the
        /// T.column reference must change. If an alias changes, the matching T1 argument must
        /// change too, or the Entity SQL no longer resolves.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView314()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.AccessList", @"
    SELECT VALUE -- Constructing AccessList
        [YasenModelOld.AccessList](T1.AccessList_AccessListId, T1.AccessList_ObjectId, T1.AccessList_ObjectType, T1.AccessList_AccessActionId, T1.AccessList_UserGroupId, T1.AccessList_ObjectGuid)
    FROM (
        SELECT 
            T.AccessListId AS AccessList_AccessListId, 
            T.ObjectId AS AccessList_ObjectId, 
            T.ObjectType AS AccessList_ObjectType, 
            T.AccessActionId AS AccessList_AccessActionId, 
            T.UserGroupId AS AccessList_UserGroupId, 
            T.ObjectGuid AS AccessList_ObjectGuid, 
            True AS _from0
        FROM YasenModelOldStoreContainer.AccessList AS T
    ) AS T1");
        }
        /// <summary>
        /// Builds AccessListType entities from the store table by copying eight columns one to one.
        /// The eight inner aliases and the eight constructor arguments must stay in step: a dropped
        /// alias leaves a constructor argument with nothing to bind to, and reordering the
        /// arguments would put values into the wrong properties.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView315()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.AccessListType", @"
    SELECT VALUE -- Constructing AccessListType
        [YasenModelOld.AccessListType](T1.AccessListType_AccessListTypeId, T1.AccessListType_AccessActionId, T1.AccessListType_UserGroupId, T1.AccessListType_ACLTypeId, T1.AccessListType_ObjectType, T1.AccessListType_PatternObjectType, T1.AccessListType_PatternObjectId, T1.AccessListType_PatternObjectGuid)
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
        FROM YasenModelOldStoreContainer.AccessListType AS T
    ) AS T1");
        }
        /// <summary>
        /// Query view for User. The inner SELECT projects eleven aliased columns plus the constant
        /// _from0, twelve in all. The outer constructor consumes the eleven aliased ones in User's
        /// declared order. Tracing one column: store Login is aliased User_Login and becomes the
        /// second constructor argument, right after User_UserId.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView316()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.User", @"
    SELECT VALUE -- Constructing User
        [YasenModelOld.User](T1.User_UserId, T1.User_Login, T1.User_Description, T1.User_Password, T1.User_Active, T1.User_UserRoleId, T1.User_PersonId, T1.User_FirstName, T1.User_MiddleName, T1.User_LastName, T1.User_Email)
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
        FROM YasenModelOldStoreContainer.User AS T
    ) AS T1");
        }
        /// <summary>
        /// Query view for UserGroup, copying its four store columns directly. The key UserGroupId
        /// comes first, matching the declared order that the positional constructor relies on.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView317()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.UserGroup", @"
    SELECT VALUE -- Constructing UserGroup
        [YasenModelOld.UserGroup](T1.UserGroup_UserGroupId, T1.UserGroup_Name, T1.UserGroup_Active, T1.UserGroup_Description)
    FROM (
        SELECT 
            T.UserGroupId AS UserGroup_UserGroupId, 
            T.Name AS UserGroup_Name, 
            T.Active AS UserGroup_Active, 
            T.Description AS UserGroup_Description, 
            True AS _from0
        FROM YasenModelOldStoreContainer.UserGroup AS T
    ) AS T1");
        }
        /// <summary>
        /// Query view for Audit with eleven scalar columns. ObjectType, ObjectId and ObjectGuid are
        /// copied as plain values, not turned into references, so nothing in this view ties an
        /// audit row to another entity set.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView318()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Audit", @"
    SELECT VALUE -- Constructing Audit
        [YasenModelOld.Audit](T1.Audit_AuditId, T1.Audit_ObjectType, T1.Audit_ObjectId, T1.Audit_ObjectGuid, T1.Audit_UserId, T1.Audit_Date, T1.Audit_ActionId, T1.Audit_Remark, T1.Audit_Changes, T1.Audit_EntityName, T1.Audit_SourceId)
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
        FROM YasenModelOldStoreContainer.Audit AS T
    ) AS T1");
        }
        /// <summary>
        /// Query view for Notification. NotificationGroupId and AuditId are copied as scalar
        /// columns alongside the message fields, eight in all, in the order the Notification type
        /// declares them.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView319()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Notification", @"
    SELECT VALUE -- Constructing Notification
        [YasenModelOld.Notification](T1.Notification_NotificationId, T1.Notification_NotificationGroupId, T1.Notification_Message, T1.Notification_IsMass, T1.Notification_Level, T1.Notification_Date, T1.Notification_MetaData, T1.Notification_AuditId)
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
        FROM YasenModelOldStoreContainer.Notification AS T
    ) AS T1");
        }
        /// <summary>
        /// Query view for Notification2User. Unlike the NotificationGroup2User views, this link is
        /// an entity with its own key, Notification2UserId. Its NotificationId and UserId are
        /// therefore copied as plain scalars rather than wrapped with CreateRef.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView320()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Notification2User", @"
    SELECT VALUE -- Constructing Notification2User
        [YasenModelOld.Notification2User](T1.Notification2User_Notification2UserId, T1.Notification2User_NotificationId, T1.Notification2User_UserId, T1.Notification2User_DateRead, T1.Notification2User_IsRealRead)
    FROM (
        SELECT 
            T.Notification2UserId AS Notification2User_Notification2UserId, 
            T.NotificationId AS Notification2User_NotificationId, 
            T.UserId AS Notification2User_UserId, 
            T.DateRead AS Notification2User_DateRead, 
            T.IsRealRead AS Notification2User_IsRealRead, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Notification2User AS T
    ) AS T1");
        }
        /// <summary>
        /// Query view for NotificationGroup, copying five store columns one to one into the
        /// NotificationGroup constructor.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView321()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.NotificationGroup", @"
    SELECT VALUE -- Constructing NotificationGroup
        [YasenModelOld.NotificationGroup](T1.NotificationGroup_NotificationGroupId, T1.NotificationGroup_Name, T1.NotificationGroup_DefaultMessage, T1.NotificationGroup_IsMass, T1.NotificationGroup_Level)
    FROM (
        SELECT 
            T.NotificationGroupId AS NotificationGroup_NotificationGroupId, 
            T.Name AS NotificationGroup_Name, 
            T.DefaultMessage AS NotificationGroup_DefaultMessage, 
            T.IsMass AS NotificationGroup_IsMass, 
            T.Level AS NotificationGroup_Level, 
            True AS _from0
        FROM YasenModelOldStoreContainer.NotificationGroup AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of the UserUserGroup association, built from the store link table in
        /// three layers. T1 renames the two key columns. T2 keeps the user key and wraps the group
        /// key in a reference with CreateRef. T3 wraps the user key the same way. The outer
        /// constructor then receives two references. Example: the store row (Users_UserId 7,
        /// UserGroups_UserGroupId 3) becomes (7, ref UserGroup 3), then (ref User 7, ref UserGroup
        /// 3).
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView322()
        {
            // Each CreateRef names the target entity set and its entity type. The row(...) passed
            // to it must list that type's key members in key order, so a type with a composite key
            // would need every key column here.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.UserUserGroup", @"
    SELECT VALUE -- Constructing UserUserGroup
        [YasenModelOld.UserUserGroup](T3.UserUserGroup_User, T3.UserUserGroup_UserGroup)
    FROM (
        SELECT -- Constructing User
            CreateRef(YasenOldEntities.User, row(T2.UserUserGroup_User_UserId), [YasenModelOld.User]) AS UserUserGroup_User, 
            T2.UserUserGroup_UserGroup
        FROM (
            SELECT -- Constructing UserGroup
                T1.UserUserGroup_User_UserId, 
                CreateRef(YasenOldEntities.UserGroup, row(T1.UserUserGroup_UserGroup_UserGroupId), [YasenModelOld.UserGroup]) AS UserUserGroup_UserGroup
            FROM (
                SELECT 
                    T.Users_UserId AS UserUserGroup_User_UserId, 
                    T.UserGroups_UserGroupId AS UserUserGroup_UserGroup_UserGroupId, 
                    True AS _from0
                FROM YasenModelOldStoreContainer.UserUserGroup AS T
            ) AS T1
        ) AS T2
    ) AS T3");
        }
        /// <summary>
        /// Conceptual view of NotificationGroup2User, layered like the UserUserGroup view but with
        /// the group reference built in the outer layer and the user reference in the middle one.
        /// The store columns read here are NotificationGroupId and UserId. The order of the two
        /// references in the final constructor matches the association's declared end order,
        /// NotificationGroup first.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView323()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.NotificationGroup2User", @"
    SELECT VALUE -- Constructing NotificationGroup2User
        [YasenModelOld.NotificationGroup2User](T3.NotificationGroup2User_NotificationGroup, T3.NotificationGroup2User_User)
    FROM (
        SELECT -- Constructing NotificationGroup
            CreateRef(YasenOldEntities.NotificationGroup, row(T2.NotificationGroup2User_NotificationGroup_NotificationGroupId), [YasenModelOld.NotificationGroup]) AS NotificationGroup2User_NotificationGroup, 
            T2.NotificationGroup2User_User
        FROM (
            SELECT -- Constructing User
                T1.NotificationGroup2User_NotificationGroup_NotificationGroupId, 
                CreateRef(YasenOldEntities.User, row(T1.NotificationGroup2User_User_UserId), [YasenModelOld.User]) AS NotificationGroup2User_User
            FROM (
                SELECT 
                    T.NotificationGroupId AS NotificationGroup2User_NotificationGroup_NotificationGroupId, 
                    T.UserId AS NotificationGroup2User_User_UserId, 
                    True AS _from0
                FROM YasenModelOldStoreContainer.NotificationGroup2User AS T
            ) AS T1
        ) AS T2
    ) AS T3");
        }
        /// <summary>
        /// Store-side view of AccessListPattern, filled from the conceptual set by copying four
        /// columns unchanged. Together with the matching conceptual view it round-trips: a row
        /// written through this view and read back yields the same four values in the same
        /// positions.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView324()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.AccessListPattern", @"
    SELECT VALUE -- Constructing AccessListPattern
        [YasenModelOld.Store.AccessListPattern](T1.AccessListPattern_AccessListPatternId, T1.AccessListPattern_Name, T1.AccessListPattern_Description, T1.AccessListPattern_ObjectType)
    FROM (
        SELECT 
            T.AccessListPatternId AS AccessListPattern_AccessListPatternId, 
            T.Name AS AccessListPattern_Name, 
            T.Description AS AccessListPattern_Description, 
            T.ObjectType AS AccessListPattern_ObjectType, 
            True AS _from0
        FROM YasenOldEntities.AccessListPattern AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of AccessListPattern, the exact mirror of the store view above, with the
        /// source and target extents swapped and the column order kept.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView325()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.AccessListPattern", @"
    SELECT VALUE -- Constructing AccessListPattern
        [YasenModelOld.AccessListPattern](T1.AccessListPattern_AccessListPatternId, T1.AccessListPattern_Name, T1.AccessListPattern_Description, T1.AccessListPattern_ObjectType)
    FROM (
        SELECT 
            T.AccessListPatternId AS AccessListPattern_AccessListPatternId, 
            T.Name AS AccessListPattern_Name, 
            T.Description AS AccessListPattern_Description, 
            T.ObjectType AS AccessListPattern_ObjectType, 
            True AS _from0
        FROM YasenModelOldStoreContainer.AccessListPattern AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of DinRadiogram. Two of its aliases contain a dot and stay bracketed.
        /// The outer constructor must read them with the same escaped spelling, or the column
        /// reference fails to resolve.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView326()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.DinRadiogram", @"
    SELECT VALUE -- Constructing DinRadiogram
        [YasenModelOld.Store.DinRadiogram](T1.DinRadiogram_id, T1.[DinRadiogram.id_radiogram], T1.[DinRadiogram.id_meteoKPO], T1.DinRadiogram_dEdit)
    FROM (
        SELECT 
            T.id AS DinRadiogram_id, 
            T.id_radiogram AS [DinRadiogram.id_radiogram], 
            T.id_meteoKPO AS [DinRadiogram.id_meteoKPO], 
            T.dEdit AS DinRadiogram_dEdit, 
            True AS _from0
        FROM YasenOldEntities.DinRadiogram AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of Radiogram, copying its three columns from the conceptual set
        /// unchanged.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView327()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Radiogram", @"
    SELECT VALUE -- Constructing Radiogram
        [YasenModelOld.Store.Radiogram](T1.Radiogram_id, T1.Radiogram_cName, T1.Radiogram_lAct)
    FROM (
        SELECT 
            T.id AS Radiogram_id, 
            T.cName AS Radiogram_cName, 
            T.lAct AS Radiogram_lAct, 
            True AS _from0
        FROM YasenOldEntities.Radiogram AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of DinRadiogram, mirroring the store view. The id_radiogram and
        /// id_meteoKPO columns are copied as scalars, so no reference to Radiogram is built here.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView328()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.DinRadiogram", @"
    SELECT VALUE -- Constructing DinRadiogram
        [YasenModelOld.DinRadiogram](T1.DinRadiogram_id, T1.[DinRadiogram.id_radiogram], T1.[DinRadiogram.id_meteoKPO], T1.DinRadiogram_dEdit)
    FROM (
        SELECT 
            T.id AS DinRadiogram_id, 
            T.id_radiogram AS [DinRadiogram.id_radiogram], 
            T.id_meteoKPO AS [DinRadiogram.id_meteoKPO], 
            T.dEdit AS DinRadiogram_dEdit, 
            True AS _from0
        FROM YasenModelOldStoreContainer.DinRadiogram AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of Radiogram, the mirror of its store view with the same three columns
        /// in the same order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView329()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Radiogram", @"
    SELECT VALUE -- Constructing Radiogram
        [YasenModelOld.Radiogram](T1.Radiogram_id, T1.Radiogram_cName, T1.Radiogram_lAct)
    FROM (
        SELECT 
            T.id AS Radiogram_id, 
            T.cName AS Radiogram_cName, 
            T.lAct AS Radiogram_lAct, 
            True AS _from0
        FROM YasenModelOldStoreContainer.Radiogram AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of DongleData, copying the key and the Data column from the conceptual
        /// set.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView330()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.DongleData", @"
    SELECT VALUE -- Constructing DongleData
        [YasenModelOld.Store.DongleData](T1.DongleData_DongleDataId, T1.DongleData_Data)
    FROM (
        SELECT 
            T.DongleDataId AS DongleData_DongleDataId, 
            T.Data AS DongleData_Data, 
            True AS _from0
        FROM YasenOldEntities.DongleData AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of DongleData, the mirror of the store view above. Both views must list
        /// DongleDataId before Data.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView331()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.DongleData", @"
    SELECT VALUE -- Constructing DongleData
        [YasenModelOld.DongleData](T1.DongleData_DongleDataId, T1.DongleData_Data)
    FROM (
        SELECT 
            T.DongleDataId AS DongleData_DongleDataId, 
            T.Data AS DongleData_Data, 
            True AS _from0
        FROM YasenModelOldStoreContainer.DongleData AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of dtproperties. The value column is written as T.[value] because VALUE
        /// is an Entity SQL keyword, as in SELECT VALUE. Without the brackets the query would not
        /// parse. The other six columns need no escaping.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView332()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.dtproperties", @"
    SELECT VALUE -- Constructing dtproperties
        [YasenModelOld.Store.dtproperties](T1.dtproperties_id, T1.dtproperties_objectid, T1.dtproperties_property, T1.dtproperties_value, T1.dtproperties_uvalue, T1.dtproperties_lvalue, T1.dtproperties_version)
    FROM (
        SELECT 
            T.id AS dtproperties_id, 
            T.objectid AS dtproperties_objectid, 
            T.property AS dtproperties_property, 
            T.[value] AS dtproperties_value, 
            T.uvalue AS dtproperties_uvalue, 
            T.lvalue AS dtproperties_lvalue, 
            T.version AS dtproperties_version, 
            True AS _from0
        FROM YasenOldEntities.dtproperties AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of dtproperties, the mirror of the store view. The same bracketing of
        /// [value] applies, and the seven constructor arguments keep the order id, objectid,
        /// property, value, uvalue, lvalue, version.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView333()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.dtproperties", @"
    SELECT VALUE -- Constructing dtproperties
        [YasenModelOld.dtproperties](T1.dtproperties_id, T1.dtproperties_objectid, T1.dtproperties_property, T1.dtproperties_value, T1.dtproperties_uvalue, T1.dtproperties_lvalue, T1.dtproperties_version)
    FROM (
        SELECT 
            T.id AS dtproperties_id, 
            T.objectid AS dtproperties_objectid, 
            T.property AS dtproperties_property, 
            T.[value] AS dtproperties_value, 
            T.uvalue AS dtproperties_uvalue, 
            T.lvalue AS dtproperties_lvalue, 
            T.version AS dtproperties_version, 
            True AS _from0
        FROM YasenModelOldStoreContainer.dtproperties AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of gpsLogicalEventType. The id_in_mobis alias contains a dot and is
        /// bracketed at both its declaration and its use, while the other three aliases use the
        /// underscore form.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView334()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.gpsLogicalEventType", @"
    SELECT VALUE -- Constructing gpsLogicalEventType
        [YasenModelOld.Store.gpsLogicalEventType](T1.gpsLogicalEventType_id, T1.[gpsLogicalEventType.id_in_mobis], T1.gpsLogicalEventType_cName, T1.gpsLogicalEventType_lAct)
    FROM (
        SELECT 
            T.id AS gpsLogicalEventType_id, 
            T.id_in_mobis AS [gpsLogicalEventType.id_in_mobis], 
            T.cName AS gpsLogicalEventType_cName, 
            T.lAct AS gpsLogicalEventType_lAct, 
            True AS _from0
        FROM YasenOldEntities.gpsLogicalEventType AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of gpsLogicalEventType, mirroring the store view with the same four
        /// columns and the same escaped alias.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView335()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.gpsLogicalEventType", @"
    SELECT VALUE -- Constructing gpsLogicalEventType
        [YasenModelOld.gpsLogicalEventType](T1.gpsLogicalEventType_id, T1.[gpsLogicalEventType.id_in_mobis], T1.gpsLogicalEventType_cName, T1.gpsLogicalEventType_lAct)
    FROM (
        SELECT 
            T.id AS gpsLogicalEventType_id, 
            T.id_in_mobis AS [gpsLogicalEventType.id_in_mobis], 
            T.cName AS gpsLogicalEventType_cName, 
            T.lAct AS gpsLogicalEventType_lAct, 
            True AS _from0
        FROM YasenModelOldStoreContainer.gpsLogicalEventType AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of Type_burning. All four aliases take the dotted, bracketed form, so
        /// every constructor argument must keep its brackets to match.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView336()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Type_burning", @"
    SELECT VALUE -- Constructing Type_burning
        [YasenModelOld.Store.Type_burning](T1.[Type_burning.id], T1.[Type_burning.cod], T1.[Type_burning.name], T1.[Type_burning.year])
    FROM (
        SELECT 
            T.id AS [Type_burning.id], 
            T.cod AS [Type_burning.cod], 
            T.name AS [Type_burning.name], 
            T.year AS [Type_burning.year], 
            True AS _from0
        FROM YasenOldEntities.Type_burning AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of Type_burning, the mirror of the store view with identical column
        /// order and escaping.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView337()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.Type_burning", @"
    SELECT VALUE -- Constructing Type_burning
        [YasenModelOld.Type_burning](T1.[Type_burning.id], T1.[Type_burning.cod], T1.[Type_burning.name], T1.[Type_burning.year])
    FROM (
        SELECT 
            T.id AS [Type_burning.id], 
            T.cod AS [Type_burning.cod], 
            T.name AS [Type_burning.name], 
            T.year AS [Type_burning.year], 
            True AS _from0
        FROM YasenModelOldStoreContainer.Type_burning AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of People, copying ten columns. Two of them, tip_kod and id_dinamika,
        /// use dotted, bracketed aliases. The inner projection has eleven columns counting _from0,
        /// and the constructor takes the ten aliased ones.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView338()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.People", @"
    SELECT VALUE -- Constructing People
        [YasenModelOld.Store.People](T1.People_id, T1.[People.tip_kod], T1.[People.id_dinamika], T1.People_nDost, T1.People_nRab, T1.People_nTreb, T1.People_nVyvez, T1.People_dEdit, T1.People_nDostAvia, T1.People_lDostAB)
    FROM (
        SELECT 
            T.id AS People_id, 
            T.tip_kod AS [People.tip_kod], 
            T.id_dinamika AS [People.id_dinamika], 
            T.nDost AS People_nDost, 
            T.nRab AS People_nRab, 
            T.nTreb AS People_nTreb, 
            T.nVyvez AS People_nVyvez, 
            T.dEdit AS People_dEdit, 
            T.nDostAvia AS People_nDostAvia, 
            T.lDostAB AS People_lDostAB, 
            True AS _from0
        FROM YasenOldEntities.People AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of People, the mirror of the store view. The ten arguments keep the same
        /// order, so a value read from store column nDost lands in the fourth constructor position
        /// on both sides.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView339()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.People", @"
    SELECT VALUE -- Constructing People
        [YasenModelOld.People](T1.People_id, T1.[People.tip_kod], T1.[People.id_dinamika], T1.People_nDost, T1.People_nRab, T1.People_nTreb, T1.People_nVyvez, T1.People_dEdit, T1.People_nDostAvia, T1.People_lDostAB)
    FROM (
        SELECT 
            T.id AS People_id, 
            T.tip_kod AS [People.tip_kod], 
            T.id_dinamika AS [People.id_dinamika], 
            T.nDost AS People_nDost, 
            T.nRab AS People_nRab, 
            T.nTreb AS People_nTreb, 
            T.nVyvez AS People_nVyvez, 
            T.dEdit AS People_dEdit, 
            T.nDostAvia AS People_nDostAvia, 
            T.lDostAB AS People_lDostAB, 
            True AS _from0
        FROM YasenModelOldStoreContainer.People AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of LeshozPartRNK. Its constructor takes Kvartal before RnkId, the order
        /// the store type declares.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView340()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.LeshozPartRNK", @"
    SELECT VALUE -- Constructing LeshozPartRNK
        [YasenModelOld.Store.LeshozPartRNK](T1.LeshozPartRNK_LeshozPartRnkId, T1.LeshozPartRNK_Kvartal, T1.LeshozPartRNK_RnkId)
    FROM (
        SELECT 
            T.LeshozPartRnkId AS LeshozPartRNK_LeshozPartRnkId, 
            T.Kvartal AS LeshozPartRNK_Kvartal, 
            T.RnkId AS LeshozPartRNK_RnkId, 
            True AS _from0
        FROM YasenOldEntities.LeshozPartRNK AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of LeshozPartRNK. Here the constructor takes RnkId before Kvartal,
        /// because the conceptual type declares them in that order. The arguments are positional,
        /// so copying the store view's order into this view would swap the two values without any
        /// error if their types are compatible.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView341()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.LeshozPartRNK", @"
    SELECT VALUE -- Constructing LeshozPartRNK
        [YasenModelOld.LeshozPartRNK](T1.LeshozPartRNK_LeshozPartRnkId, T1.LeshozPartRNK_RnkId, T1.LeshozPartRNK_Kvartal)
    FROM (
        SELECT 
            T.LeshozPartRnkId AS LeshozPartRNK_LeshozPartRnkId, 
            T.RnkId AS LeshozPartRNK_RnkId, 
            T.Kvartal AS LeshozPartRNK_Kvartal, 
            True AS _from0
        FROM YasenModelOldStoreContainer.LeshozPartRNK AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of MarkEventType, copying MarkId, Name and HotKey from the conceptual
        /// set.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView342()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.MarkEventType", @"
    SELECT VALUE -- Constructing MarkEventType
        [YasenModelOld.Store.MarkEventType](T1.MarkEventType_MarkId, T1.MarkEventType_Name, T1.MarkEventType_HotKey)
    FROM (
        SELECT 
            T.MarkId AS MarkEventType_MarkId, 
            T.Name AS MarkEventType_Name, 
            T.HotKey AS MarkEventType_HotKey, 
            True AS _from0
        FROM YasenOldEntities.MarkEventType AS T
    ) AS T1");
        }
        /// <summary>
        /// Conceptual view of MarkEventType, the mirror of the store view with the same three
        /// columns in the same order.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView343()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenOldEntities.MarkEventType", @"
    SELECT VALUE -- Constructing MarkEventType
        [YasenModelOld.MarkEventType](T1.MarkEventType_MarkId, T1.MarkEventType_Name, T1.MarkEventType_HotKey)
    FROM (
        SELECT 
            T.MarkId AS MarkEventType_MarkId, 
            T.Name AS MarkEventType_Name, 
            T.HotKey AS MarkEventType_HotKey, 
            True AS _from0
        FROM YasenModelOldStoreContainer.MarkEventType AS T
    ) AS T1");
        }
        /// <summary>
        /// Store-side view of Adjustment, built from the conceptual set. The Value column is
        /// bracketed as T.[Value] because VALUE is an Entity SQL keyword, which is matched
        /// regardless of case. UserId and HardwareId are copied as scalars, with no reference built
        /// to User.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView344()
        {
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer.Adjustment", @"
    SELECT VALUE -- Constructing Adjustment
        [YasenModelOld.Store.Adjustment](T1.Adjustment_AdjustmentId, T1.Adjustment_SubSystem, T1.Adjustment_KeyName, T1.Adjustment_Value, T1.Adjustment_TypeName, T1.Adjustment_UserId, T1.Adjustment_HardwareId)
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
        FROM YasenOldEntities.Adjustment AS T
    ) AS T1");
        }
    }
}
