using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Data.Galretia.Model.Old;
using Torsalin.Common.Adjustment;
using Torsalin.Common.Collections;
using JetBrains.Annotations;

namespace Priravo.Common.Model.Adjustments
{
    [Adjustment("FireAdjustmentModel", AdjustmentType.Public)]
    public class FireAdjustmentModel : INotifyPropertyChanged
    {
        private bool _autoSetFireNumberOnForester;
        private bool _autoSetFireNumberOnAo;
        private bool _autoSetBigFire;
        private bool _takeIntoAccountDecisionOfCommissionForEmergencySituations;
        private bool _showAirBase;
        private int _fireAreaTemplateType;
        private TypeCalculation _typeCalculationFireByNp;
        private SquareView _squareViewType;
        private bool _autoSetKpo;
        private bool _markBigFire;
        private bool _showCulpritFire;
        private FireNumberOutput _fireNumberOutputType;
        private int _nextNumberRegion;

        public const string CONSTFireAdjustmentModel = "FireAdjustmentModel";

        #region PUBLIC
        /// <summary>
        /// Every setting below returns a fixed value and its setter discards the assigned value, so
        /// a saved or edited setting never changes what is read back.
        /// </summary>
        [Adjustment("AutoSetFireNumberOnForester", AdjustmentType.Private)]
        public bool AutoSetFireNumberOnForester { get => true; set { } }
        [Adjustment("AutoSetFireNumberOnAo", AdjustmentType.Private)]
        public bool AutoSetFireNumberOnAo { get => true; set { } }
        [Adjustment("AutoSetBigFire", AdjustmentType.Private)]
        public bool AutoSetBigFire { get => true; set { } }
        [Adjustment("TakeIntoAccountDecisionOfCommissionForEmergencySituations", AdjustmentType.Private)]
        public bool TakeIntoAccountDecisionOfCommissionForEmergencySituations { get => true; set { } }
        [Adjustment("ShowAirBase", AdjustmentType.Private)]
        public bool ShowAirBase { get => true; set { } }
        [Adjustment("FireAreaTemplateType", AdjustmentType.Private)]
        public int FireAreaTemplateType { get => 0; set { } }
        [Adjustment("TypeCalculationFireByNp")]
        public TypeCalculation TypeCalculationFireByNp { get => default; set { } }
        [Adjustment("SquareViewType")]
        public SquareView SquareViewType { get => default; set { } }
        /// <summary>
        /// Stored under the key "AutoSetFireKPO", not the property name AutoSetKpo.
        /// </summary>
        [Adjustment("AutoSetFireKPO", AdjustmentType.Private)]
        public bool AutoSetKpo { get => true; set { } }
        [Adjustment("ShowCulpritFire")]
        public bool ShowCulpritFire { get => true; set { } }
        [Adjustment("FireNumberOutputType")]
        public FireNumberOutput FireNumberOutputType { get => default; set { } }
        [Adjustment("NextNumberRegion", AdjustmentType.Private)]
        public int NextNumberRegion { get => 0; set { } }
        /// <summary>
        /// The stored key "HighlightBigFires" differs from the property name MarkBigFire, so
        /// lookups by key must use the attribute string.
        /// </summary>
        [Adjustment("HighlightBigFires")]
        public bool MarkBigFire { get => true; set { } }
        [Adjustment("LastFireBigNumbers")]
        public SerializableDictionary<decimal, decimal> LastFireBigNumbers { get => default; set { } }

        #endregion

        private SerializableDictionary<decimal, decimal> _lastFireBigNumbers;


        /// <summary>
        /// Always returns null, never an empty list, so callers must check for null before
        /// iterating.
        /// </summary>
        public List<LastBigFireNumber> GetMinimumLastBigNumbers()
        {
            return null;
        }

        /// <summary>
        /// Returns null like GetMinimumLastBigNumbers; no user corrections are ever applied to a
        /// list here.
        /// </summary>
        public List<LastBigFireNumber> GetLastBigNumbersWithUserCorrect()
        {
            return null;
        }


        //Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Has an empty body, so PropertyChanged is never raised and bound views never see updates.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged(string propName)
        {
        }
    }

    public class LastBigFireNumber
    {
        private Data.Galretia.Model.Old.Prinad _prinad;
        private decimal _lastBigNumber;
        private decimal _minimumLastBigNumber;

        /// <summary>
        /// Fixed at zero regardless of Prinad, which itself always reads as null.
        /// </summary>
        public decimal PrinadCode => 0;
        public Data.Galretia.Model.Old.Prinad Prinad { get => null; set { } }
        public decimal LastBigNumber { get => 0; set { } }
        public decimal MinimumLastBigNumber { get => 0; set { } }
    }
}
