/*
 * Copies an RNK entity's columns into read-only properties for display. It keeps the entity itself
 * in the RNK field. The territory name comes from the caller and is linked to TerCode through
 * ModelDod.
 */
using System;
using Torsalin.Common.Attributes;

namespace Priravo.Client.ViewModel
{
    /// <summary>
    /// ViewModel для RNK
    /// </summary>
    [ModelDod("RNK")]
    public class RNKViewModel
    {
        public readonly Data.Galretia.Model.Old.RNK RNK;

        #region Db columns
        public string rn_kod { get; private set; }
        public string rn_name { get; private set; }
        public Decimal? act { get; private set; }

        public DateTime DateModify { get; private set; }

        public String TerCode { get; private set; }

        public Guid RnkId { get; private set; }

        public string Oktmo { get; private set; }
        
        [ModelDod(null, "TerCode")]
        public string TerName { get; private set; }
        #endregion

        public RNKViewModel(Data.Galretia.Model.Old.RNK rnk, string terName)
        {
            rn_kod = rnk.rn_kod;
            rn_name = rnk.rn_name;
            act = rnk.act;
            DateModify = rnk.DateModify;
            TerCode = rnk.TerCode;
            TerName = terName;
            RnkId = rnk.RnkId;
            // Keeps the source row, so callers can reach the entity behind a displayed item.
            RNK = rnk;
            Oktmo = rnk.Oktmo;
        }
    }
}
