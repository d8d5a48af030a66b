/*
 * Declares the contract for an association record: a set of code strings, a branch type, a dongle
 * number typed as object, settable flags for mobile abonents and an aviation base, and read-only
 * mobile and center flags. A second contract lets a wrapper hand back the object it wraps.
 */
namespace Priravo.Common.Interfaces
{
    public interface IPriravoAssociation
    {
        string SubjectCode { get; set; }
        string OkrugCode { get; set; }
        Model.PriravoBranchType BranchType { get; set; }
        string AviabaseCode { get; set; }
        string LhCode { get; set; }
        string LoCode { get; set; }
        string AbonentNumber { get; set; }
        /// <summary>
        /// Typed as object, so an implementer may store any value and callers must cast it.
        /// </summary>
        object DongleUniqueNumber { get; set; }
        string SubSystemName { get; set; }
        string TerritoryChangedEventName { get; }
        bool IsMobile { get; }
        bool IsCenter { get; }
        bool HaveMobileAbonents { get; set; }
        bool HasAviaBase { get; set; }
    }
    public interface IWrappedObject
    {
        object GetRealObject();
    }
}
