/*
 * Holds the Brasario settings in a model tagged AdjustmentType.APPLICATION: a user, an address, a
 * password and the IsAllowUnconfirmedPoo flag. Each stored property carries the Adjustment
 * attribute under its own name, and its setter assigns the field and then calls
 * RaisePropertyChanged. The password is held only in encoded form, and BrasarioDecodePassword
 * converts to and from it through ComputingProtector on every access.
 */
using System;
using System.ComponentModel;
using Torsalin.Common.Adjustment;
using Torsalin.Common.Collections;
using Torsalin.Common.Crypto;
using JetBrains.Annotations;

namespace Priravo.Common.Model.Adjustments
{
    [Torsalin.Common.Adjustment.Adjustment(nameof(BrasarioAdjustmentModel), AdjustmentType.APPLICATION)]
    public class BrasarioAdjustmentModel : INotifyPropertyChanged
    {
        public const string CONSTBrasarioNotification = "CONSTBrasarioNotification";
        private string brasarioUser;
        private string brasarioEncodePassword;
        private string brasarioAddress;
        private bool isAllowUnconfirmedPoo;
        [Torsalin.Common.Adjustment.Adjustment(nameof(BrasarioUser))]
        public string BrasarioUser
        {
            get => brasarioUser;
            set
            { brasarioUser = value; RaisePropertyChanged(nameof(BrasarioUser)); }
        }
        [Torsalin.Common.Adjustment.Adjustment(nameof(BrasarioEncodePassword))]
        public string BrasarioEncodePassword
        {
            get => brasarioEncodePassword;
            set
            {
                brasarioEncodePassword = value;
                RaisePropertyChanged(nameof(BrasarioEncodePassword));
            }
        }
        /// <summary>
        /// Not marked with Adjustment, so only the encoded password is kept; writing here raises
        /// the change for BrasarioEncodePassword.
        /// </summary>
        public string BrasarioDecodePassword
        {
            // Decoding runs on every read, so no plain copy of the password sits in a field.
            get => DecodePassword(BrasarioEncodePassword);
            // For a null or empty value EncodePassword hands it back as is, so clearing the
            // password stores null or "" rather than calling ComputingProtector.Encode.
            set { BrasarioEncodePassword = EncodePassword(value); }
        }
        [Torsalin.Common.Adjustment.Adjustment(nameof(BrasarioAddress))]
        public string BrasarioAddress
        {
            get => brasarioAddress;
            set
            { brasarioAddress = value; RaisePropertyChanged(nameof(BrasarioAddress)); }
        }
        [Torsalin.Common.Adjustment.Adjustment(nameof(IsAllowUnconfirmedPoo))]
        public bool IsAllowUnconfirmedPoo
        {
            get => isAllowUnconfirmedPoo;
            set
            {
                isAllowUnconfirmedPoo = value;
                RaisePropertyChanged(nameof(IsAllowUnconfirmedPoo));
            }
        }
        /// <summary>
        /// A null or empty input skips ComputingProtector.Decode and comes back unchanged, so a
        /// password that was never set reads back as null or "".
        /// </summary>
        private string DecodePassword(string encodePass)
        {
            var ret = encodePass;
            if (!string.IsNullOrEmpty(ret))
            {
                ret = ComputingProtector.Decode(ret);
            }
            return ret;
        }
        private string EncodePassword(string decodePass)
        {
            var ret = decodePass;
            if (!string.IsNullOrEmpty(ret))
            {
                ret = ComputingProtector.Encode(ret);
            }
            return ret;
        }

        [NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged(string propName)
        {
            // Every property change is written to the console, even when PropertyChanged has no
            // subscribers.
            Console.WriteLine($"RaisePropertyChanged {propName}");
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and Invoke cannot leave a null to call.
            var h = PropertyChanged;
            h?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
