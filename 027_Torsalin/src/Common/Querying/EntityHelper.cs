/*
 * Walks an object graph by reflection to gather every object reachable from a root, and reports
 * the Entity Framework state of objects derived from EntityObject. GetAllForestEntities seeds one
 * HashSet that GetAllEntities fills depth-first; an object already in the set is not visited
 * again, which removes duplicates and stops cycles.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Objects.DataClasses;

namespace Torsalin.Common.Querying
{
    public static class EntityHelper
    {
        public enum ObjectState
        {
            Unchanged = 1,
            Added = 2,
            Modified = 4,
            Deleted = 8
        }

        public static EntityState? GetEntityState(object obj)
        {
            var en = obj as EntityObject;

            if (en != null)
                return en.EntityState;
            else
                return null;
        }

        public static List<object> GetAllForestEntities(object obj)
        {
            var hashSet = new HashSet<object>();
            GetAllEntities(obj, ref hashSet);
            return hashSet.ToList();
        }


        private static void GetAllEntities(object obj, ref HashSet<object> entities)
        {
            if (entities.Contains(obj))
                return;

            entities.Add(obj);

            dynamic entity = obj;

            // Only properties with a public setter are followed, so objects reachable only through
            // read-only properties are never collected.
            var props = ((object)entity).GetType().GetProperties().Where(p => p.GetSetMethod() != null).ToList();

            foreach (var prop in props)
            {
                object sub = prop.GetValue(entity, null);
                var collection = sub as IEnumerable<Object>;

                // Items of a sequence of reference types are walked one by one, and the collection
                // object itself is not added.
                if (collection != null)
                {
                    foreach (var item in collection)
                        GetAllEntities(item, ref entities);
                }
                else
                {
                    if (sub != null)
                        GetAllEntities(sub, ref entities);
                }
            }
        }
    }
}
