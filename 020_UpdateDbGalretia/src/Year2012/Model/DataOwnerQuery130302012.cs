/*
 * Record that names an entity type in EntityType and three property-name slots, identified by
 * DataOwnerQueryId; DataOwnerQueryValue130302012 rows refer back to it through that same Guid.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class DataOwnerQuery130302012
    {
        [
        DataMemberAttribute()]
        public Guid DataOwnerQueryId { get; set; }
        
        [
        DataMemberAttribute()]
        public string EntityType { get; set; }
        
        [
        DataMemberAttribute()]
        public string Property1Name { get; set; }
        
        [
        DataMemberAttribute()]
        public string Property2Name { get; set; }
        
        [
        DataMemberAttribute()]
        public string Property3Name { get; set; }
    }
}
