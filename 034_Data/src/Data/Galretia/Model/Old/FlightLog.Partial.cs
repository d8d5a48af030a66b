/*
 * Extends FlightLog with a TimeSpan property marked NotVisibleForAudit. It has no DataMember
 * attribute, so the class's data-contract serialization skips it.
 */
namespace Data.Galretia.Model.Old
{

    using Torsalin.Common.Attributes;
    using System;

    public partial class FlightLog
    {
        #region Не входят в историю изменений

        private TimeSpan aeroGsmTimeWithZapas;

        /// <summary>
        /// суммарное время(время общее вдухе) с учетом запасов
        /// </summary>
        [NotVisibleForAudit(true)]
        public TimeSpan AeroGsmTimeWithZapas
        {
            get
            {
                return aeroGsmTimeWithZapas;
            }
            set
            {
                aeroGsmTimeWithZapas = value;
                // Every assignment reaches OnPropertyChanged, even one that stores an equal value.
                // OnPropertyChanged sets the entity to Modified unless it is Added or Deleted.
                OnPropertyChanged("AeroGsmTimeWithZapas");
            }
        }

        #endregion
    }
}
