/*
 * Final screen of the certificate, holding one entry per service recommendation key plus a report
 * date and free-text comments. Save copies these values into the current certificate, marks it
 * complete and stamps a checksum. Entries receive this view model as their parent, and their
 * messages are gathered as this screen's child messages.
 */
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.Certificates.GALRITIA.Models;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using ISFS.WPF.Core.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.GALRITIA.ViewModels.ServiceRecommendations
{
    public class ServiceRecommendationsVM : BaseVM<IPHIRCertificate>
    {
        private string _comments;
        /// <summary>
        /// Defaults to the date the view model is created, so the required-date rule passes unless
        /// the user clears it.
        /// </summary>
        private DateTime? _reportDate = DateTime.Today;

        public ServiceRecommendationsVM(IPHIRCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
                                        ILanguageInstance language, string screenName,
                                        IDateTimeFormatProvider dateTimeFormatProvider)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {

            // Entries are created once, in the order of ServiceRecommendationKeys, and the
            // get-only array is not replaced afterwards.
            Recommendations = GALRITIAEntryKeys.ServiceRecommendationKeys.Select(x => new RecommendationEntryVM(certificate, proxy, navigation, language, screenName,
                                                                                                             dateTimeFormatProvider, this, x)).ToArray();
            // Before moving on, the certificate specification checks this screen for changes.
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);

            Header = new HeaderVM(this, ScreenName);
            Footer = new FinalFooterVM(this);
        }

        public override bool IsFinalViewModel => true;

        public DateTime? ReportDate
        {
            get { return _reportDate; }
            set
            {
                if (_reportDate == value) return;
                _reportDate = value;
                RaisePropertyChanged(() => ReportDate);
            }
        }

        public RecommendationEntryVM[] Recommendations { get; }

        public string Comments
        {
            get { return _comments; }
            set
            {
                if (_comments == value) return;
                _comments = value;
                RaisePropertyChanged(() => Comments);
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Recommendations.SelectMany(x => x.Messages);
        }

        protected override void Save()
        {
            base.Save();

            CurrentCertificate.ServiceRecommendations = Recommendations.Select(x => x.GetServiceRecommendation()).ToArray();
            CurrentCertificate.ReportDate = ReportDate;
            CurrentCertificate.Comments = Comments;

            // Complete is set before the checksum, and the checksum is computed last from the
            // serialized certificate, so it covers every field written above. Setting anything
            // afterwards would leave the checksum stale.
            CurrentCertificate.Complete = true;
            CurrentCertificate.Checksum = CurrentCertificate.Serialize().CalculateChecksum();
        }
    }
}
