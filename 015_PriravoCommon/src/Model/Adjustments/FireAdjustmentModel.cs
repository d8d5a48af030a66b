/*
 * Holds the fire-related settings as observable properties and works out the next big-fire number
 * for each owner. Each property setter stores its field and raises PropertyChanged for its own
 * name. GetMinimumLastBigNumbers reads this year's fires and all owners from one data context and
 * builds one LastBigFireNumber per owner. GetLastBigNumbersWithUserCorrect calls it and then lifts
 * each entry to the user's number kept in LastFireBigNumbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Data.Galretia.Model.Old;
using Torsalin.Common.Adjustment;
using Torsalin.Common.Collections;
using Torsalin.ReferenceCollector;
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

        /// <summary>
        /// Same text as the name given in the class's Adjustment attribute.
        /// </summary>
        public const string CONSTFireAdjustmentModel = "FireAdjustmentModel";

        #region PUBLIC
        /// <summary>
        /// Each setting keeps the value assigned by the adjustment saver or the settings screen and
        /// tells bound views of the change.
        /// </summary>
        [Adjustment("AutoSetFireNumberOnForester", AdjustmentType.Private)]
        public bool AutoSetFireNumberOnForester { get => _autoSetFireNumberOnForester; set { _autoSetFireNumberOnForester = value; RaisePropertyChanged(nameof(AutoSetFireNumberOnForester)); } }
        /// <summary>
        /// Every setter here raises PropertyChanged on each assignment, even when the new value
        /// equals the old one.
        /// </summary>
        [Adjustment("AutoSetFireNumberOnAo", AdjustmentType.Private)]
        public bool AutoSetFireNumberOnAo { get => _autoSetFireNumberOnAo; set { _autoSetFireNumberOnAo = value; RaisePropertyChanged(nameof(AutoSetFireNumberOnAo)); } }
        [Adjustment("AutoSetBigFire", AdjustmentType.Private)]
        public bool AutoSetBigFire { get => _autoSetBigFire; set { _autoSetBigFire = value; RaisePropertyChanged(nameof(AutoSetBigFire)); } }
        [Adjustment("TakeIntoAccountDecisionOfCommissionForEmergencySituations", AdjustmentType.Private)]
        public bool TakeIntoAccountDecisionOfCommissionForEmergencySituations { get => _takeIntoAccountDecisionOfCommissionForEmergencySituations; set { _takeIntoAccountDecisionOfCommissionForEmergencySituations = value; RaisePropertyChanged(nameof(TakeIntoAccountDecisionOfCommissionForEmergencySituations)); } }
        [Adjustment("ShowAirBase", AdjustmentType.Private)]
        public bool ShowAirBase { get => _showAirBase; set { _showAirBase = value; RaisePropertyChanged(nameof(ShowAirBase)); } }
        [Adjustment("FireAreaTemplateType", AdjustmentType.Private)]
        public int FireAreaTemplateType { get => _fireAreaTemplateType; set { _fireAreaTemplateType = value; RaisePropertyChanged(nameof(FireAreaTemplateType)); } }
        [Adjustment("TypeCalculationFireByNp")]
        public TypeCalculation TypeCalculationFireByNp { get => _typeCalculationFireByNp; set { _typeCalculationFireByNp = value; RaisePropertyChanged(nameof(TypeCalculationFireByNp)); } }
        [Adjustment("SquareViewType")]
        public SquareView SquareViewType { get => _squareViewType; set { _squareViewType = value; RaisePropertyChanged(nameof(SquareViewType)); } }
        /// <summary>
        /// The attribute names this setting AutoSetFireKPO, which differs from the property name;
        /// the same holds for MarkBigFire and HighlightBigFires below.
        /// </summary>
        [Adjustment("AutoSetFireKPO", AdjustmentType.Private)]
        public bool AutoSetKpo { get => _autoSetKpo; set { _autoSetKpo = value; RaisePropertyChanged(nameof(AutoSetKpo)); } }
        [Adjustment("ShowCulpritFire")]
        public bool ShowCulpritFire { get => _showCulpritFire; set { _showCulpritFire = value; RaisePropertyChanged(nameof(ShowCulpritFire)); } }
        [Adjustment("FireNumberOutputType")]
        public FireNumberOutput FireNumberOutputType { get => _fireNumberOutputType; set { _fireNumberOutputType = value; RaisePropertyChanged(nameof(FireNumberOutputType)); } }
        [Adjustment("NextNumberRegion", AdjustmentType.Private)]
        public int NextNumberRegion { get => _nextNumberRegion; set { _nextNumberRegion = value; RaisePropertyChanged(nameof(NextNumberRegion)); } }
        [Adjustment("HighlightBigFires")]
        public bool MarkBigFire { get => _markBigFire; set { _markBigFire = value; RaisePropertyChanged(nameof(MarkBigFire)); } }
        /// <summary>
        /// Keys are owner codes (pri_kpri) and values are the numbers the user stored;
        /// GetLastBigNumbersWithUserCorrect looks them up by PrinadCode.
        /// </summary>
        [Adjustment("LastFireBigNumbers")]
        public SerializableDictionary<decimal, decimal> LastFireBigNumbers { get => _lastFireBigNumbers; set { _lastFireBigNumbers = value; RaisePropertyChanged(nameof(LastFireBigNumbers)); } }

        #endregion

        /// <summary>
        /// Null until assigned; GetLastBigNumbersWithUserCorrect checks for that before each
        /// lookup.
        /// </summary>
        private SerializableDictionary<decimal, decimal> _lastFireBigNumbers;


        /// <summary>
        /// For each owner (Prinad) the next big-fire number: one above the largest number given
        /// to this year's fires of that owner.
        /// </summary>
        public List<LastBigFireNumber> GetMinimumLastBigNumbers()
        {
            var cc = RC.GetContext<YasenOldEntities>();
            // The current local year is compared with nYear, so fires of earlier years do not
            // count toward the next number.
            decimal year = DateTime.Now.Year;
            // Fires without nNumberKrup are filtered out first, which makes .Value below safe.
            // Grouping by owner code gives one maximum per owner, so ToDictionary sees no
            // duplicate keys. Example: an owner whose fires this year carry 3 and 7 maps to 7.
            var used = cc.GetList<Fires>(q => q.Where(x => x.nYear == year && x.nNumberKrup != null))
                .GroupBy(x => x.pri_kpri).ToDictionary(g => g.Key, g => g.Max(x => x.nNumberKrup.Value));
            // Every owner row yields an entry, including owners with no numbered fires this year.
            return cc.GetList<Prinad>(q => q).Select(p =>
            {
                decimal last;
                // On a miss TryGetValue leaves last at 0, so such an owner starts at 1; the owner
                // from the example above gets 8.
                used.TryGetValue(p.pri_kpri, out last);
                // Both numbers start equal; MinimumLastBigNumber keeps the computed floor while
                // LastBigNumber may later be raised by the user's stored value.
                return new LastBigFireNumber { Prinad = p, MinimumLastBigNumber = last + 1, LastBigNumber = last + 1 };
            }).ToList();
        }

        /// <summary>
        /// The numbers of GetMinimumLastBigNumbers, raised to the user's stored number
        /// (LastFireBigNumbers) where that one is higher.
        /// </summary>
        public List<LastBigFireNumber> GetLastBigNumbersWithUserCorrect()
        {
            // Each call runs the queries again; no result is cached in this object.
            var list = GetMinimumLastBigNumbers();
            decimal stored;
            foreach (var item in list)
                if (LastFireBigNumbers != null && LastFireBigNumbers.TryGetValue(item.PrinadCode, out stored) && stored > item.LastBigNumber)
                    item.LastBigNumber = stored;
            return list;
        }


        //Events
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged(string propName)
        {
            // The null-conditional call skips raising when nobody has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }

    /// <summary>
    /// One owner's numbering state: MinimumLastBigNumber is one above the highest number used this
    /// year, and LastBigNumber is the number after any user correction, never below the minimum
    /// when built by GetLastBigNumbersWithUserCorrect.
    /// </summary>
    public class LastBigFireNumber
    {
        private Data.Galretia.Model.Old.Prinad _prinad;
        private decimal _lastBigNumber;
        private decimal _minimumLastBigNumber;

        /// <summary>
        /// Code of the owner (pri_kpri); zero while no Prinad is set.
        /// </summary>
        public decimal PrinadCode => _prinad == null ? 0 : _prinad.pri_kpri;
        public Data.Galretia.Model.Old.Prinad Prinad { get => _prinad; set => _prinad = value; }
        public decimal LastBigNumber { get => _lastBigNumber; set => _lastBigNumber = value; }
        public decimal MinimumLastBigNumber { get => _minimumLastBigNumber; set => _minimumLastBigNumber = value; }
    }
}
