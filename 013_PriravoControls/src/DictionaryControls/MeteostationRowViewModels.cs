using System;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;
using Torsalin.Enums;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Grid row of the meteostation dictionary, coordinates formatted as set in the adjustments
    /// like OkatokViewModel.
    /// </summary>
    [ModelDod("Meteostation")]
    public class MeteostationViewModel
    {
        public readonly Meteostation Meteostation;

        public Guid MeteostationId { get; private set; }
        public int Code { get; private set; }
        public string Name { get; private set; }
        public string Latitude { get; private set; }
        public string Longitude { get; private set; }
        public bool IsActive { get; private set; }

        public MeteostationViewModel(Meteostation meteostation, CoordinatesFormatEnum coordinateFormat)
        {
            Meteostation = meteostation;
            MeteostationId = meteostation.MeteostationId;
            Code = meteostation.Code;
            Name = meteostation.Name;
            if (meteostation.Latitude.HasValue)
                Latitude = GPSPoint.GetFormatString(coordinateFormat.ToString(), meteostation.Latitude.Value, 0, "lat");
            if (meteostation.Longitude.HasValue)
                Longitude = GPSPoint.GetFormatString(coordinateFormat.ToString(), 0, meteostation.Longitude.Value, "lon");
            IsActive = meteostation.IsActive;
        }
    }

    /// <summary>
    /// Grid row of the meteoscale dictionary: the scale's period and its four class bounds.
    /// </summary>
    [ModelDod("Meteoscale")]
    public class MeteoscaleViewModel
    {
        public readonly Meteoscale Meteoscale;

        public Guid MeteoscaleId { get; private set; }
        public DateTime DateBegin { get; private set; }
        public DateTime DateEnd { get; private set; }
        public int? KPO1 { get; private set; }
        public int? KPO2 { get; private set; }
        public int? KPO3 { get; private set; }
        public int? KPO4 { get; private set; }

        public MeteoscaleViewModel(Meteoscale meteoscale)
        {
            Meteoscale = meteoscale;
            MeteoscaleId = meteoscale.MeteoscaleId;
            DateBegin = meteoscale.DateBegin;
            DateEnd = meteoscale.DateEnd;
            KPO1 = meteoscale.KPO1;
            KPO2 = meteoscale.KPO2;
            KPO3 = meteoscale.KPO3;
            KPO4 = meteoscale.KPO4;
        }
    }

    /// <summary>
    /// A weighted link of a meteostation to a forest unit (ALO, leshoz or district) on the
    /// meteostation card: ticked rows are saved with their weight coefficient.
    /// </summary>
    public abstract class MeteostationCardLinkVM : ViewModelBase
    {
        private bool isSelected;
        private double? weight;

        protected MeteostationCardLinkVM(Guid id, double? weight)
        {
            Id = id;
            this.weight = weight;
        }

        protected Guid Id { get; private set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set { if (isSelected != value) { isSelected = value; RaisePropertyChanged("IsSelected"); } }
        }

        public double? Weight
        {
            get { return weight; }
            set { if (weight != value) { weight = value; RaisePropertyChanged("Weight"); } }
        }
    }

    public class MeteostationCardAloVM : MeteostationCardLinkVM
    {
        public MeteostationCardAloVM(string shortName, Guid aloId, double? weight = null) : base(aloId, weight)
        {
            ShortName = shortName;
        }

        public string ShortName { get; private set; }
        public Guid AloId { get { return Id; } }
    }

    public class MeteostationCardLeshozVM : MeteostationCardLinkVM
    {
        public MeteostationCardLeshozVM(string shortName, Guid leshozId, double? weight = null) : base(leshozId, weight)
        {
            ShortName = shortName;
        }

        public string ShortName { get; private set; }
        public Guid LeshozId { get { return Id; } }
    }

    public class MeteostationCardDistrictVM : MeteostationCardLinkVM
    {
        public MeteostationCardDistrictVM(string name, Guid districtId, double? weight = null) : base(districtId, weight)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public Guid DistrictId { get { return Id; } }
    }

    /// <summary>
    /// A meteostation offered on the meteoscale card; once loaded (SetIsLoaded), ticking it
    /// marks the card dirty. ToolTipList names the ALO and leshozes the station serves.
    /// </summary>
    public class MeteostationWithSelectVM : ViewModelBase
    {
        private readonly Action<bool> changeIsDirty;
        private bool isSelected;
        private bool isLoaded;

        public MeteostationWithSelectVM(Meteostation meteostation, Action<bool> changeIsDirty, string toolTipList)
        {
            MeteostationId = meteostation.MeteostationId;
            Code = meteostation.Code;
            Name = meteostation.Name;
            ToolTipList = toolTipList;
            this.changeIsDirty = changeIsDirty;
        }

        public Guid MeteostationId { get; private set; }
        public int Code { get; private set; }
        public string Name { get; private set; }
        public string ToolTipList { get; private set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value) return;
                isSelected = value;
                RaisePropertyChanged("IsSelected");
                if (isLoaded && changeIsDirty != null) changeIsDirty(true);
            }
        }

        /// <summary>Selections made from here on are the user's edits.</summary>
        public void SetIsLoaded()
        {
            isLoaded = true;
        }
    }
}
