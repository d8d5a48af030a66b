/*
 * Extends the base fire view model with two tables keyed by string with nullable counts, one for
 * personnel and one for equipment. The constructor passes the fire record and both output formats
 * to the base, then creates both tables empty. The static members hold no state: Initialize and
 * ApplyOutputSettings have empty bodies, and both checks return true.
 */
using Priravo.Calculation;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.ViewModel;
using Torsalin.Enums;
using System.Collections.Generic;
using System.Windows;

namespace Priravo.Report.Logic
{
    public class ReportFireViewModel : FireViewModel
    {
        /// <summary>
        /// Backing store for PeopleCount; a null value lets a key exist without a number.
        /// </summary>
        private Dictionary<string, int?> _peopleCount;

        private Dictionary<string, int?> _technicCount;

        /// <summary>
        /// Численность личного состава
        /// </summary>
        public Dictionary<string, int?> PeopleCount
        {
            get
            {
                return _peopleCount;
            }
            // Private setter: callers can edit entries but cannot replace the dictionary or set it
            // to null.
            private set
            {
                _peopleCount = value;
            }
        }

        /// <summary>
        /// Численность техники
        /// </summary>
        public Dictionary<string, int?> TechnicCount
        {
            get
            {
                return _technicCount;
            }
            private set
            {
                _technicCount = value;
            }
        }

        /// <summary>
        /// The report form of a fire in the given coordinate and fire number formats.
        /// </summary>
        public ReportFireViewModel(Data.Galretia.Model.Old.Fires fire, CoordinatesFormatEnum coordinatesFormat, FireNumberOutput fireNumberOutput)
            : base(fire, coordinatesFormat, fireNumberOutput)
        {
            // Both tables start empty rather than null, so readers can index or enumerate them
            // straight after construction.
            _peopleCount = new Dictionary<string, int?>();
            _technicCount = new Dictionary<string, int?>();
        }

        internal static void Initialize()
        {
        }

        /// <summary>
        /// The body is empty, so none of its arguments changes any state.
        /// </summary>
        internal static void ApplyOutputSettings(object first, object second, CoordinatesFormatEnum coordinatesFormat, FireNumberOutput fireNumberOutput, bool firstFlag, bool secondFlag)
        {
        }

        /// <summary>
        /// Returns true with no condition, as IsAvailable does below.
        /// </summary>
        internal static bool IsEnabled()
        {
            return true;
        }

        internal static bool IsAvailable()
        {
            return true;
        }
    }
}
