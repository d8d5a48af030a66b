/*
 * Holds the result of comparing two collections as three lists: items found only in the new
 * collection, items found only in the old one, and items at matching positions whose contents
 * differ, each of those nested as an ObjectDifference.
 */
using System.Collections.Generic;
using System.Linq;


namespace Torsalin.Processing
{
    /// <summary>
    /// DTO Class holding differences in two collections (list, set, etc.)
    /// Each collection is compared by index.
    /// </summary>
    public class CollectionPropertyDifference : PropertyChangeBase
    {
        IList<AddedOrDeletedObject> addedObjs;
        IList<AddedOrDeletedObject> deletedObjs;
        IList<ObjectDifference> modifiedObjs;

        public CollectionPropertyDifference()
        {
        }

        public IList<AddedOrDeletedObject> AddedObjects { get { return addedObjs; } private set { addedObjs = value; } }
        public IList<AddedOrDeletedObject> DeletedObjects { get { return deletedObjs; } private set { deletedObjs = value; } }
        /// <summary>
        /// ObjectDifference.ExcludeFields walks into this list when hiding entries, but it does not
        /// visit AddedObjects or DeletedObjects.
        /// </summary>
        public IList<ObjectDifference> ModifiedObjects { get { return modifiedObjs; } private set { modifiedObjs = value; } }
        public override string ToString()
        {
            return "Items Added: " + string.Join(" ", AddedObjects.Select(x => x.ToString())) + "\r\n" +
                "Items Deleted: " + string.Join(" ", DeletedObjects.Select(x => x.ToString())) + "\r\n" +
                "Items Modified: " + string.Join(" ", ModifiedObjects.Select(x => x.ToString())) + "\r\n";
        }
    }
}
