/*
 * Holds the Iva settings in a model tagged AdjustmentType.APPLICATION: a login, an HTTP address
 * and a password that is kept only in encoded form. The login, encoded password and address carry
 * the Adjustment attribute, and each setter raises PropertyChanged through RaisePropertyChanged,
 * which also logs the property name to the console. DecodedPassword has no field or attribute; it
 * converts through ComputingProtector on each read and write, and null or empty strings pass
 * through unchanged.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using Torsalin.Common.Adjustment;
using Torsalin.Common.Crypto;
using JetBrains.Annotations;

namespace Priravo.Common.Model.Adjustments
{
    [Torsalin.Common.Adjustment.Adjustment(nameof(IvaAdjustmentModel), AdjustmentType.APPLICATION)]
    public class IvaAdjustmentModel : INotifyPropertyChanged
    {
        public const string CONSTIvaNotification = "CONSTIvaNotification";

        private string userLogin;
        private string encodedPassword;
        private string httpAddress;

        [Torsalin.Common.Adjustment.Adjustment(nameof(UserLogin))]
        public string UserLogin
        {
            get => userLogin;
            set
            { userLogin = value; RaisePropertyChanged(nameof(UserLogin)); }
        }
        [Torsalin.Common.Adjustment.Adjustment(nameof(EncodedPassword))]
        public string EncodedPassword
        {
            get => encodedPassword;
            set
            {
                encodedPassword = value;
                RaisePropertyChanged(nameof(EncodedPassword));
            }
        }
        /// <summary>
        /// A write goes through the EncodedPassword setter, so the change event names
        /// EncodedPassword, and a listener must watch that name to learn of it. For example,
        /// assigning "" stores "" without calling ComputingProtector.
        /// </summary>
        public string DecodedPassword
        {
            get => DecodePassword(EncodedPassword);
            set { EncodedPassword = EncodePassword(value); }
        }
        [Torsalin.Common.Adjustment.Adjustment(nameof(HttpAddress))]
        public string HttpAddress
        {
            get => httpAddress;
            set
            { httpAddress = value; RaisePropertyChanged(nameof(HttpAddress)); }
        }
        /// <summary>
        /// Decode is skipped for null or empty input, so an unset password reads back as the same
        /// null or empty string.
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
            // Each call is logged before subscribers are notified, whether or not any subscribers
            // exist.
            Console.WriteLine($"RaisePropertyChanged {propName}");
            var h = PropertyChanged;
            h?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
