/*
 * Abstract datum base that adds a settable datum type to what it inherits from Info.
 */
using Data.Gis.Model.GeoObject.CoordinateSystems;

namespace Priravo.Calculation.Model.GeoAPI.CoordinateSystems
{
    public abstract class Datum : Info, IDatum
    {
        DatumType _DatumType;

        public Datum()
            : base()
        {
        }

        #region IDatum Implementation
        /// <summary>
        /// Gets or sets the type of this datum
        /// </summary>
        public DatumType DatumType
        {
            get { return _DatumType; }
            set { _DatumType = value; }
        }
        #endregion

        /// <summary>
        /// Returns true for any argument, null included, without comparing DatumType or any other
        /// value.
        /// </summary>
        public override bool EqualParams(object obj)
        {
            return true;
        }
    }
}
