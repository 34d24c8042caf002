/*
 * Screen view model for a condition report, holding one entry view model per sensor key and one
 * per transmitter key. The screen is valid only if the base check passes and every entry is valid,
 * and messages are gathered from all entries. InitializeViewModel puts stored answers back onto
 * the matching entries. Save then rebuilds the certificate's entries, sensors first and
 * transmitters after. Moving to the next screen first runs the specification's VerifyChanges on
 * this view model.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.Certificates.GALRITIA.Models;
using PRIRONOR.TypeMapping;

namespace NorreRo.GALRITIA.ViewModels.ConditionReport
{
    public class ConditionReportVM : BaseVM<IPHIRCertificate>
    {
        public ConditionReportVM(IPHIRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider)
            : base(certificate, proxy, navigation, language,screenName, dateTimeFormatProvider)
        {
            // One entry view model per key in GALRITIAEntryKeys.SensorConditionKeys, in key order;
            // Save keeps that order when building the stored entries.
            SensorReport = GALRITIAEntryKeys.SensorConditionKeys.Select(x => new ConditionReportEntryVM(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, this, x)).ToArray();

            TransmitterReport = GALRITIAEntryKeys.TransmitterConditionKeys.Select(x => new ConditionReportEntryVM(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, this, x)).ToArray();

            // Runs each time the user moves forward, so the specification checks the answers given
            // on this screen.
            OnMovingNext += () =>
            {
                CurrentCertificate.Specification.VerifyChanges(this);
            };

            Header = new HeaderVM(this, screenName);
            Footer = new FooterVM(this);
        }

        public ConditionReportEntryVM[] SensorReport { get; }

        public ConditionReportEntryVM[] TransmitterReport { get; }

        public override bool IsValid
        {
            get
            {
                // A null array counts as valid here, but the constructor always assigns both
                // arrays.
                if (base.IsValid && (SensorReport == null || SensorReport.All(x => x.IsValid)))
                {
                    return TransmitterReport == null || TransmitterReport.All(x => x.IsValid);
                }
                return false;
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Sensor messages come before transmitter messages. Unlike IsValid, this does not
            // guard against null arrays.
            return SensorReport.SelectMany(x => x.Messages).Concat(TransmitterReport.SelectMany(x => x.Messages));
        }

        /// <summary>
        /// The answers stored in the certificate (a resumed one's) are shown again, so that the
        /// next save keeps them.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            foreach (var entry in CurrentCertificate.ConditionReportEntries.Where(x => x != null))
            {
                // Any ReportType other than Sensor is routed to the transmitter entries.
                var report = entry.ReportType == ConditionReportType.Sensor ? SensorReport : TransmitterReport;
                // A stored entry whose key matches no entry view model is skipped. If a key is
                // stored twice, the later entry overwrites the earlier one.
                var item = report.FirstOrDefault(x => x.EntryKey == entry.EntryKey);
                if (item != null)
                    item.Condition = entry.IsConditionGood;
            }
        }

        protected override void Save()
        {
            // After the base save, the whole ConditionReportEntries array is replaced. Stored
            // entries whose keys have no view model are therefore dropped here.
            base.Save();

            CurrentCertificate.ConditionReportEntries = SensorReport.Select(x => x.GetReportEntry(ConditionReportType.Sensor)).Concat(TransmitterReport.Select(x => x.GetReportEntry(ConditionReportType.Transmitter))).ToArray();
        }
    }
}
