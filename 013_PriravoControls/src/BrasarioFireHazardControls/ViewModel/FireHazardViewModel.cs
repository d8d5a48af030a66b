/*
 * Wraps a FireHazard record for display and binding by copying its fields into settable properties
 * when it is built. The related Ter and Okatok objects are kept only when their ids are set, and
 * their names are exposed as strings that are empty when the object is absent. GetRealObject hands
 * back the wrapped record, and equality and hashing follow the record's Id.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Torsalin.Common.Attributes;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Okatok = Data.Galretia.Model.Old.Okatok;
using Ter = Data.Galretia.Model.Old.Ter;

namespace Priravo.Controls.BrasarioFireHazardControls.ViewModel
{
    [ModelDod("FireHazard", null)]
    public class FireHazardViewModel : IWrappedObject, INotifyPropertyChanged
    {
        public FireHazard FireHazard { get; set; }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a subscriber removed after the check cannot
            // leave Invoke running on null.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private SendStatus sendStatus;

        [ModelDod("Состояние отправки")]
        public SendStatus SendStatus
        {
            get { return sendStatus; }
            set
            {
                sendStatus = value;
                // SendStatus is the only property here that raises PropertyChanged, so a view does
                // not see changes to the other properties made after construction.
                OnPropertyChanged("SendStatus");
            }
        }

        [ModelDod("Текущее состояние ПОО")]
        public ImageSource FireImage
        {
            get { return null; }
        }

        [ModelDod(null, "Id")]
        public Guid Id { get; set; }

        [ModelDod(null, "TerId")]
        public Guid? TerId { get; set; }

        public string TerName
        {
            get
            {
                // With no Ter loaded, the name reads as an empty string rather than null.
                if (Ter == null)
                {
                    return "";
                }

                return Ter.name_ter;
            }
            set
            {
                
            }
        }

        [ModelDod(null, "TerId")]
        public Ter Ter { get; set; }

        [ModelDod(null, "ExternalId")]
        public string ExternalId { get; set; }

        [ModelDod(null, "Latitude")]
        public decimal Latitude { get; set; }

        [ModelDod(null, "Longitude")]
        public decimal Longitude { get; set; }

        [ModelDod(null, "CreationDate")]
        public DateTime? CreationDate { get; set; }

        [ModelDod(null, "OkatokId")]
        public Guid? OkatokId { get; set; }

        [ModelDod(null, "OkatokId")]
        public Okatok Okatok { get; set; }

        public string OkatokName
        {
            get
            {
                if (Okatok == null)
                {
                    return "";
                }

                return Okatok.name;
            }
            set
            {
                
            }
        }

        [ModelDod(null, "Description")]
        public string Description { get; set; }

        [ModelDod(null, "IsImported")]
        public bool IsImported { get; set; }

        [ModelDod(null, "IsItkOsGotMessage")]
        public bool IsItkOsGotMessage { get; set; }

        public FireHazardViewModel(FireHazard fireHazard)
        {
            this.FireHazard = fireHazard;
            this.TerId = this.FireHazard.TerId;
            this.Id = this.FireHazard.Id;
            this.ExternalId = this.FireHazard.ExternalId;
            this.Latitude = Convert.ToDecimal(this.FireHazard.Latitude);
            this.Longitude = Convert.ToDecimal(this.FireHazard.Longitude);
            this.CreationDate = this.FireHazard.CreationDate;
            this.OkatokId = this.FireHazard.OkatokId;
            this.Description = this.FireHazard.Description;
            // Comparing with true gives false for both false and null, so the flag here always has
            // a value.
            this.IsImported = this.FireHazard.IsImported == true;
            this.IsItkOsGotMessage = this.FireHazard.IsItkOsGotMessage == true;
            // Ter is only taken when TerId is set and the record carries a loaded Ter. Otherwise
            // Ter stays null and TerName returns "".
            if (this.TerId.HasValue)
            {
                if (fireHazard.Ter != null)
                {
                    this.Ter = fireHazard.Ter; 
                }
            }
            if (this.OkatokId.HasValue)
            {
                if (fireHazard.Okatok != null)
                {
                    this.Okatok = fireHazard.Okatok; 
                }
            }
        }

        /// <summary>
        /// This returns the wrapped record itself, not the copied properties, so edits to those
        /// copies are not reflected in it.
        /// </summary>
        public object GetRealObject()
        {
            return FireHazard;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FireHazardViewModel fire))
            {
                return false;
            }

            // Equality uses the wrapped record's Id, not this object's own Id property. Two
            // wrappers around records with the same Id are therefore equal.
            return FireHazard.Id == fire.FireHazard.Id;
        }

        public override int GetHashCode()
        {
            // The hash is taken from the same Id that Equals compares, so equal wrappers behave as
            // one key in sets and dictionaries.
            return FireHazard.Id.GetHashCode();
        }
    }
}
