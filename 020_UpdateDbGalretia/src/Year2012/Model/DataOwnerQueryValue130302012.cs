/*
 * One set of values for the three property slots of a DataOwnerQuery130302012, found through
 * DataOwnerQueryId. Property1Value to Property3Value are numbered to match Property1Name to
 * Property3Name on that record.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class DataOwnerQueryValue130302012
    {
        [
        DataMemberAttribute()]
        public Guid DataOwnerQueryValueId { get; set; }
        
        [
        DataMemberAttribute()]
        public Guid DataOwnerQueryId { get; set; }
        
        [
        DataMemberAttribute()]
        public string Property1Value { get; set; }
        
        [
        DataMemberAttribute()]
        public string Property2Value { get; set; }
        
        [
        DataMemberAttribute()]
        public string Property3Value { get; set; }
    }
}
