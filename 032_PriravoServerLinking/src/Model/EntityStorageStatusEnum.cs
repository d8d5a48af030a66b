using System.Collections.Generic;

namespace Priravo.Server.Linking.Model
{
    /// <summary>
    /// Tells where an entity type's data lives, so it can be sent and saved in the right way.
    /// </summary>
    public enum EntityStorageStatusEnum
    {
        /// <summary>
        /// Default state. Data that changed all the time and does not specified 
        /// in dictionaries 
        /// </summary>
        Data, 
        /// <summary>
        /// Dictionary State. Data wich stores in local source state tables
        /// </summary>
        LocalDictionary, 
        /// <summary>
        /// Dictionary State. Data wich stores in global source state table. 
        /// </summary>
        GlobalDictionary
    }
}
