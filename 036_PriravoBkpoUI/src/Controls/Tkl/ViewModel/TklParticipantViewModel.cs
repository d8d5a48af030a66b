/*
 * Backs a participant edit form opened from a TklSummaryCardViewModel. The form writes into
 * TklParticipantInternal. On Save, those values are either copied onto the participant being
 * edited or added as a new one. The change is then saved through ParticipantService and UniService
 * is called with the OrgId. Both Save and Cancel hide the parent's participant panel. Error text
 * is shown through the parent's notification properties.
 */
using System;
using Torsalin.UI.MVVM;
using Data.Galretia.Service.Old;
using Priravo.Bkpo.UI.Controls.Tkl;
using System.Windows;
using Torsalin.Common;
using Data.Galretia.Model.Old;
using System.Windows.Media.Imaging;

namespace Priravo.Bkpo.UI.Controls.Tkl.ViewModel
{
    internal class TklParticipantViewModel : ViewModelBase
    {
        /// <summary>
        /// These fields are stored as object and cast back with "as". A parent of any other type
        /// leaves ErrorText silent, but makes Cancel and Save throw.
        /// </summary>
        object parentProjectVm;
        object errorText;
        bool isModify;
        /// <summary>
        /// When this is null, Save adds TklParticipantInternal as a new participant. Otherwise Save
        /// overwrites this instance's fields.
        /// </summary>
        object editParticpant;
        bool isMainEnabled;

        public RelayCommand SaveCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public TklParticipant TklParticipantInternal { get; set; }

        public bool IsMainEnabled
        {
            get
            {
                return isMainEnabled;
            }
            set
            {
                isMainEnabled = value;
                OnPropertyChanged("IsMainEnabled");
            }
        }

        public string ErrorText
        {
            get { return errorText as string; }
            set
            {
                errorText = value;
                // Only non-empty text is pushed, and only while the parent's notification is
                // collapsed, so an already visible message is not replaced. Setting empty text
                // does not hide it.
                if (!string.IsNullOrEmpty(errorText as string))
                {
                    if (parentProjectVm as TklSummaryCardViewModel != null)
                    {
                        if ((parentProjectVm as TklSummaryCardViewModel).NotifyIsVisible == Visibility.Collapsed)
                        {
                            (parentProjectVm as TklSummaryCardViewModel).NotifyIsVisible = Visibility.Visible;
                            (parentProjectVm as TklSummaryCardViewModel).NotifyContent = ErrorText as string;
                            (parentProjectVm as TklSummaryCardViewModel).NotifyImage = new BitmapImage(new Uri("pack://application:,,,/Priravo.Bkpo.UI;component/Icons/7/notify.png"));
                            (parentProjectVm as TklSummaryCardViewModel).NotifyType = NotifyType.Error;
                        }
                    }
                }
            }
        }


        public TklParticipantViewModel(TklSummaryCardViewModel parentProjectVm, TklParticipant editParticpant)
        {
            this.parentProjectVm = parentProjectVm;
            this.editParticpant = editParticpant;
            // This starts as a new empty participant, and nothing here loads the edited
            // participant into it. When editing, the form must fill it before Save, or the copied
            // fields get the new object's defaults.
            TklParticipantInternal = new TklParticipant();

            SaveCommand = new RelayCommand(Save);
            CancelCommand = new RelayCommand(Cancel);
        }

        /// <summary>
        /// Hides the panel and clears the parent's notification without saving.
        /// TklParticipantInternal keeps whatever was entered.
        /// </summary>
        void Cancel()
        {
            (parentProjectVm as TklSummaryCardViewModel).ParticipantIsVisible = Visibility.Collapsed;
            (parentProjectVm as TklSummaryCardViewModel).NotifyIsVisible = Visibility.Collapsed;
            (parentProjectVm as TklSummaryCardViewModel).NotifyImage = null;
            (parentProjectVm as TklSummaryCardViewModel).NotifyContent = "";
        }


        void Save()
        {
                if (editParticpant != null)
                {
                    // The copy is made field by field onto the existing instance, which Update
                    // then receives. Properties not listed here keep their old values.
                    TklParticipant ins = editParticpant as TklParticipant;
                    ins.OrgName = TklParticipantInternal.OrgName;
                    ins.Desc = TklParticipantInternal.Desc;
                    ins.Phone = TklParticipantInternal.Phone;
                    ins.CashBoxTell = TklParticipantInternal.CashBoxTell;
                    ins.Email = TklParticipantInternal.Email;
                    ins.Address = TklParticipantInternal.Address;

                    ins.City = TklParticipantInternal.City;
                    ins.RegionCode = TklParticipantInternal.RegionCode;
                    ins.ParticipantType = TklParticipantInternal.ParticipantType;
                    ins.RegionCodes = TklParticipantInternal.RegionCodes;
                    ins.ParticipantTypes = TklParticipantInternal.ParticipantTypes;
                    ins.OrgId = TklParticipantInternal.OrgId;
                    ins.LegalTypeId = TklParticipantInternal.LegalTypeId;

                    ParticipantService.Update(ins);
                    ParticipantService.Save();
                    UniService.CheckEqualUni(ins.OrgId);
                }
                else
                {
                    ParticipantService.Add(TklParticipantInternal);
                    ParticipantService.Save();
                    UniService.CheckEqualUni(TklParticipantInternal.OrgId);
                }
                (parentProjectVm as TklSummaryCardViewModel).ParticipantIsVisible = Visibility.Collapsed;
                (parentProjectVm as TklSummaryCardViewModel).LoadParticipant();
        }
    }
}
