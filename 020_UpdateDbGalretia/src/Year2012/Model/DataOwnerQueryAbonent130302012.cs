/*
 * Link record with its own Guid key that ties an abonent, given by its string AbonentId, to one
 * DataOwnerQueryValue130302012 through DataOwnerQueryValueId.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class DataOwnerQueryAbonent130302012
    {
        [
        DataMemberAttribute()]
        public Guid DataOwnerQueryAbonentId { get; set; }
        
        [
        DataMemberAttribute()]
        public Guid DataOwnerQueryValueId { get; set; }
        
        [
        DataMemberAttribute()]
        public string AbonentId { get; set; }
    }
}
