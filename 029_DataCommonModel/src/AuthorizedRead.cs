/*
 * Narrows a read query over one entity set so that it returns only the rows the given user may
 * read. AuthorizedRead.PrepareRead applies the caller's query expression to the set, then appends
 * a filter that keeps a row only when an AccessList entry with action id 2 exists for that row's
 * key and entity type name, and that entry's user group contains the user. The branch is chosen by
 * the short name of the set's element type. The result is null when the context is not Entities or
 * the type name is not listed.
 */
using System;
using System.Linq;
using Torsalin.Interfaces.Environment;
using System.Data.Objects;
using Torsalin.Common.Querying;
using System.Linq.Expressions;


namespace Data.Common.Model
{
    /*This class incorporates the logic that builds the linq query for reading
     * taking into consideration the access control (Security)
     */
    public class AuthorizedRead : IAuthorizedRead
    {
        /// <summary>
        /// The returned query is deferred, so nothing reaches the database here. baseExpression
        /// must be an Expression&lt;Func&lt;ObjectQuery&lt;T&gt;, IQueryable&lt;T&gt;&gt;&gt; for
        /// the same T as the set. Otherwise the as-cast gives null, and Compile throws a
        /// NullReferenceException. A null objectSetPropertyValue throws on GetType.
        /// </summary>
        public void PrepareRead(System.Data.Objects.ObjectContext objectContext, object objectSetPropertyValue, Torsalin.Interfaces.Environment.IUser user, Torsalin.Common.Querying.AccesssContext pattern, System.Linq.Expressions.Expression baseExpression, out System.Linq.IQueryable modifyedExpression)
        {
            // The filters below read AccessList and UserGroup from this same context, so any other
            // ObjectContext type is turned away.
            var entities = objectContext as Entities;
            

            // An out parameter must be assigned before the early return, and null tells the caller
            // that no filtered query was produced.
            modifyedExpression = null;
            if (null == entities)
                return;

            //Generated Code Begin
            Type t = objectSetPropertyValue.GetType().GetGenericArguments()[0];
            // GetGenericArguments()[0] on an ObjectQuery<User> gives User, and Name drops the
            // namespace, giving "User". A non-generic value would throw IndexOutOfRangeException.
            // This name is also captured by every filter and compared with AccessList.ObjectType,
            // so grants must store the bare type name.
            string objectType = t.Name;
        
            // Each case follows the same steps: compile the caller's expression, run it on the
            // typed set, and then add the access filter keyed on that entity's identifier column.
            switch (objectType)
            {
                case "AuditConfiguration":
                    
                    
                    // Compiling and invoking the delegate only composes the caller's operators
                    // onto the ObjectQuery. The result is still an IQueryable, so the Where below
                    // joins the same store query.
                    var originalQuery = (baseExpression as Expression<Func<ObjectQuery<AuditConfiguration>, IQueryable<AuditConfiguration>>>).Compile();

                    var query = originalQuery(objectSetPropertyValue as ObjectQuery<AuditConfiguration>);
                    // A row is kept when some AccessList entry has action id 2, an ObjectGuid
                    // equal to the row's key, and type "AuditConfiguration", and some UserGroup
                    // with that entry's group id contains user.Id. Example: the user is in group
                    // G. An entry (2, X, "AuditConfiguration", G) admits row X, but the same entry
                    // with a group H that lacks the user does not. The key is cast to Guid? to
                    // match ObjectGuid.
                    modifyedExpression = query.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.AuditConfigurationId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    // Without a break the section would fall through, which C# rejects. Each
                    // section sets modifyedExpression once.
                    break;

				case "AccessList":
                    
                    
                    // All switch sections share one variable scope, so each case needs its own
                    // numbered names for the delegate and the query.
                    var originalQuery1 = (baseExpression as Expression<Func<ObjectQuery<AccessList>, IQueryable<AccessList>>>).Compile();

                    var query1 = originalQuery1(objectSetPropertyValue as ObjectQuery<AccessList>);
                    // For AccessList rows, the grant check queries AccessList itself. The outer
                    // obj and the inner a are separate rows: a is the entry that permits reading
                    // obj.
                    modifyedExpression = query1.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.AccessListId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "AccessListPattern":
                    
                    
                    var originalQuery2 = (baseExpression as Expression<Func<ObjectQuery<AccessListPattern>, IQueryable<AccessListPattern>>>).Compile();

                    var query2 = originalQuery2(objectSetPropertyValue as ObjectQuery<AccessListPattern>);
                    modifyedExpression = query2.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.AccessListPatternId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "AccessListType":
                    
                    
                    var originalQuery3 = (baseExpression as Expression<Func<ObjectQuery<AccessListType>, IQueryable<AccessListType>>>).Compile();

                    var query3 = originalQuery3(objectSetPropertyValue as ObjectQuery<AccessListType>);
                    modifyedExpression = query3.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.AccessListTypeId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "DongleData":
                    
                    
                    var originalQuery4 = (baseExpression as Expression<Func<ObjectQuery<DongleData>, IQueryable<DongleData>>>).Compile();

                    var query4 = originalQuery4(objectSetPropertyValue as ObjectQuery<DongleData>);
                    // DongleData is matched through ObjectId rather than ObjectGuid, with no cast.
                    // Grants for this type must put its key in the ObjectId column, and an entry
                    // that fills only ObjectGuid never admits a DongleData row.
                    modifyedExpression = query4.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectId == obj.DongleDataId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "User":
                    
                    
                    var originalQuery5 = (baseExpression as Expression<Func<ObjectQuery<User>, IQueryable<User>>>).Compile();

                    var query5 = originalQuery5(objectSetPropertyValue as ObjectQuery<User>);
                    // Here obj.UserId is the key of the user record being read, while user.Id is
                    // the reader. A user can see their own record only if an entry grants it, like
                    // any other row.
                    modifyedExpression = query5.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.UserId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "UserGroup":
                    
                    
                    var originalQuery6 = (baseExpression as Expression<Func<ObjectQuery<UserGroup>, IQueryable<UserGroup>>>).Compile();

                    var query6 = originalQuery6(objectSetPropertyValue as ObjectQuery<UserGroup>);
                    // The outer filter runs over UserGroup, and the membership test queries
                    // entities.UserGroup again. The group being read and the group granting access
                    // may differ.
                    modifyedExpression = query6.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.UserGroupId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "Notification":
                    
                    
                    var originalQuery7 = (baseExpression as Expression<Func<ObjectQuery<Notification>, IQueryable<Notification>>>).Compile();

                    var query7 = originalQuery7(objectSetPropertyValue as ObjectQuery<Notification>);
                    // Notification rows are keyed by NotificationId through ObjectGuid, in the
                    // same way as the Guid-keyed cases above.
                    modifyedExpression = query7.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.NotificationId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "Notification2User":
                    
                    
                    var originalQuery8 = (baseExpression as Expression<Func<ObjectQuery<Notification2User>, IQueryable<Notification2User>>>).Compile();

                    var query8 = originalQuery8(objectSetPropertyValue as ObjectQuery<Notification2User>);
                    modifyedExpression = query8.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.Notification2UserId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "NotificationGroup":
                    
                    
                    var originalQuery9 = (baseExpression as Expression<Func<ObjectQuery<NotificationGroup>, IQueryable<NotificationGroup>>>).Compile();

                    var query9 = originalQuery9(objectSetPropertyValue as ObjectQuery<NotificationGroup>);
                    // Entries must carry ObjectType "NotificationGroup" exactly, because the
                    // comparison uses the captured short type name.
                    modifyedExpression = query9.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.NotificationGroupId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "EntityInfo":
                    
                    
                    var originalQuery10 = (baseExpression as Expression<Func<ObjectQuery<EntityInfo>, IQueryable<EntityInfo>>>).Compile();

                    var query10 = originalQuery10(objectSetPropertyValue as ObjectQuery<EntityInfo>);
                    // EntityInfo rows are matched by their EntityName against ObjectId, so grants
                    // for them store that name in ObjectId rather than a key in ObjectGuid.
                    modifyedExpression = query10.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectId == obj.EntityName && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "Adjustment":
                    
                    
                    var originalQuery11 = (baseExpression as Expression<Func<ObjectQuery<Adjustment>, IQueryable<Adjustment>>>).Compile();

                    var query11 = originalQuery11(objectSetPropertyValue as ObjectQuery<Adjustment>);
                    // user.Id is captured by the closure, so it is read when the query is
                    // translated and run, not at this point.
                    modifyedExpression = query11.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.AdjustmentId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

				case "Audit":
                    
                    
                    var originalQuery12 = (baseExpression as Expression<Func<ObjectQuery<Audit>, IQueryable<Audit>>>).Compile();

                    var query12 = originalQuery12(objectSetPropertyValue as ObjectQuery<Audit>);
                    // Audit rows follow the Guid-keyed pattern. A user with no group membership
                    // gets an empty result, not an error.
                    modifyedExpression = query12.Where(obj =>

                    entities.AccessList
					.Any(a => a.AccessActionId == 2 && 
								a.ObjectGuid == (Guid?)obj.AuditId && 
								a.ObjectType == objectType &&
                                 entities.UserGroup.Any(ug => ug.User.Any(u => u.UserId == user.Id) && 
                                    ug.UserGroupId == a.UserGroupId)));
        
                    break;

                    // Any entity type not named above falls here, so a new entity set returns null
                    // until it gets its own case.
                    default:
                    modifyedExpression = null;
                    break;
            }
            //Generated Code End

        }
    }
}
