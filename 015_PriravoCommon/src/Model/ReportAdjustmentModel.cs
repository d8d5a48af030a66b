/*
 * Holds user-level report settings: organization, OKPO, signer and running-head switches. Each
 * setter stores its value and raises PropertyChanged for that property. LeftRunningHead and
 * RightRunningHead have no setters and are rebuilt from the fields on every read. Their change
 * notifications come only from the callback that the constructor registers under
 * CONSTReportAdjustmentNotification. Listeners subscribe through an explicit PropertyChanged event
 * backed by a private delegate field.
 */
using System;
using System.ComponentModel;
using Torsalin.Common.Adjustment;

namespace Priravo.Common.Model
{
    /// <summary>
    ///		Параметры Настройки для отчетов
    /// </summary>
    [Adjustment("Отчеты", AdjustmentType.User)]
    public class ReportAdjustmentModel : INotifyPropertyChanged
    {
        #region Свойства ...

        private string organizationName;

        private string okpo;

		private string master;

		private string masterPosition;

        /// <summary>
        /// The four running-head switches and the zero-display flag start as true, so a new
        /// instance prints every header part until a setting turns it off.
        /// </summary>
        private bool reportPrintRunHeadOrganization = true;

        private bool reportPrintRunHeadDateCreate = true;

        private bool reportPrintRunHeadPageCount = true;

        private bool reportPrintRunHeadUser = true;

        private bool isDisplayReportsZeros = true;

        /// <summary>
        /// Defaults to 0, and its setter accepts any int without a range check.
        /// </summary>
        private int daysDeviation;

        [Adjustment("OrganizationName")]
        public string OrganizationName
        {
            get => organizationName;
            // Each setter raises the notification even when the new value equals the old one. It
            // does not raise anything for LeftRunningHead or RightRunningHead, although both read
            // these fields.
            set
            {
                organizationName = value;
                RaisePropertyChanged(nameof(OrganizationName));
            }
        }

        [Adjustment("OKPO")]
        public string OKPO
        {
            get => okpo;
            set
            {
                okpo = value;
                RaisePropertyChanged(nameof(OKPO));
            }
        }

        [Adjustment("Master")]
        public string Master
        {
            get => master;
            set
            {
                master = value;
                RaisePropertyChanged(nameof(Master));
            }
        }

        [Adjustment("MasterPosition")]
        public string MasterPosition
        {
            get => masterPosition;
            set
            {
                masterPosition = value;
                RaisePropertyChanged(nameof(MasterPosition));
            }
        }

        [Adjustment("ReportPrintRunHeadOrganization")]
        public bool ReportPrintRunHeadOrganization
        {
            get => reportPrintRunHeadOrganization;
            set
            {
                reportPrintRunHeadOrganization = value;
                RaisePropertyChanged(nameof(ReportPrintRunHeadOrganization));
            }
        }

        [Adjustment("ReportPrintRunHeadDateCreate")]
        public bool ReportPrintRunHeadDateCreate
        {
            get => reportPrintRunHeadDateCreate;
            set
            {
                reportPrintRunHeadDateCreate = value;
                RaisePropertyChanged(nameof(ReportPrintRunHeadDateCreate));
            }
        }

        [Adjustment("ReportPrintRunHeadPageCount")]
        public bool ReportPrintRunHeadPageCount
        {
            get => reportPrintRunHeadPageCount;
            set
            {
                reportPrintRunHeadPageCount = value;
                RaisePropertyChanged(nameof(ReportPrintRunHeadPageCount));
            }
        }

        [Adjustment("ReportPrintRunHeadUser")]
        public bool ReportPrintRunHeadUser
        {
            get => reportPrintRunHeadUser;
            set
            {
                reportPrintRunHeadUser = value;
                RaisePropertyChanged(nameof(ReportPrintRunHeadUser));
            }
        }

        [Adjustment("IsDisplayReportsZeros")]
        public bool IsDisplayReportsZeros
        {
            get => isDisplayReportsZeros;
            set
            {
                isDisplayReportsZeros = value;
                RaisePropertyChanged(nameof(IsDisplayReportsZeros));
            }
        }

        [Adjustment("DaysDeviation")]
        public int DaysDeviation
        {
            get => daysDeviation;
            set
            {
                daysDeviation = value;
                RaisePropertyChanged(nameof(DaysDeviation));
            }
        }

        #endregion

        #region Степень печати

        /// <summary>
        /// Key under which the constructor registers its refresh callback with
        /// ApplicationAdjustmentsHelper.
        /// </summary>
        public const string CONSTReportAdjustmentNotification = "CONSTReportAdjustmentNotification";

        #endregion

        public ReportAdjustmentModel()
        {
            // The callback only raises notifications and changes no stored value, so bound views
            // re-read the computed headers only when this callback is invoked.
            ApplicationAdjustmentsHelper.SetNotifier(CONSTReportAdjustmentNotification, () =>
            {
                // LeftRunningHead is empty unless ReportPrintRunHeadOrganization is true. With it
                // true, name "A" and OKPO "1" give "A, 1", and a blank name with OKPO "1" gives ",
                // 1".
                RaisePropertyChanged(nameof(LeftRunningHead));
                // RightRunningHead is empty when Master is blank and either OrganizationName is
                // blank or the date, page and user switches are all off. Otherwise, take all
                // switches on, the values above, Master "M" and position "P". The result is "ДАТА
                // " plus today's date as dd.MM.yyyy, then " A, 1 {0}/{1}", then ", M P". The
                // braces are escaped, so {0}/{1} stays literal in the text.
                RaisePropertyChanged(nameof(RightRunningHead));
                RaisePropertyChanged(nameof(IsDisplayReportsZeros));
            });
        }

        /// <summary>Левое содержимое (Страниц к оформлению)</summary>
        public string LeftRunningHead =>
            (!string.IsNullOrWhiteSpace(OrganizationName) && ReportPrintRunHeadOrganization
                 ? OrganizationName
                 : string.Empty) +
            (!string.IsNullOrWhiteSpace(OKPO) && ReportPrintRunHeadOrganization ? (", " + OKPO) : string.Empty);

        /// <summary>Правое содержимое (Дата печати/Страница из/Оператор)</summary>
        public string RightRunningHead =>
            (string.IsNullOrWhiteSpace(OrganizationName) ||
             !ReportPrintRunHeadDateCreate && !ReportPrintRunHeadPageCount && !ReportPrintRunHeadUser) && string.IsNullOrWhiteSpace(Master)
                ? string.Empty
                : (ReportPrintRunHeadDateCreate
                       ? $"ДАТА {System.DateTime.Now:dd.MM.yyyy}"
                       : string.Empty) +
                  (ReportPrintRunHeadPageCount
                       ? $" {(ReportPrintRunHeadDateCreate ? LeftRunningHead : string.Empty)} {{0}}/{{1}}"
                       : string.Empty) +
                  (ReportPrintRunHeadUser && !string.IsNullOrWhiteSpace(Master) ? $", {Master} {MasterPosition}" : string.Empty);

        #region INotifyPropertyChanged members ...

        // Для Уведомлений
        [field: NonSerialized]
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// The accessors combine and remove handlers on the private field directly, so
        /// RaisePropertyChanged always invokes the current delegate list.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => propertyChanged = (PropertyChangedEventHandler) Delegate.Combine(propertyChanged, value);
            remove => propertyChanged = (PropertyChangedEventHandler) Delegate.Remove(propertyChanged, value);
        }

        #endregion

        #region Common

        /// <summary>
        /// The null-conditional call makes raising a no-op when no handler is attached.
        /// </summary>
        [JetBrains.Annotations.NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged(string propName) =>
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));

        #endregion
    }
}
