/*
 * Edits the closing data of a titrator certificate (certification date, next certification date
 * and remarks). On save it writes them to the certificate, marks the certificate complete and
 * stamps a checksum over its serialized form. The full constructor wires the header, footer and a
 * translation listener, then seeds both dates. Each setter raises change notifications so bound
 * views stay current.
 */
using System;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.Final
{
    public class FinalViewModel : TitratorBaseViewModel
    {
        public const int RemarksFieldLenght = 500;

        private DateTime? _certificationDate;
        private DateTime? _nextCertificationDate;
        private string _remarks;

        /// <summary>
        /// Leaves Header, Footer, the translation listener and both dates unset; only the
        /// two-argument constructor initializes them.
        /// </summary>
        public FinalViewModel() : base()
        {
        }

        public FinalViewModel(ITitratorCertificate certificate, string screenName) : base(certificate, screenName)
        {
            InitializeConstructor(screenName);

            CertificationDate = DateTime.Today.Date;
            NextCertificationDate = DateTime.Now.GetLastDayOfCurrentMonthNextYear();
        }

        public DateTime? CertificationDate
        {
            get => _certificationDate;
            set
            {
                _certificationDate = value;
                RaisePropertyChanged(() => CertificationDate);
            }
        }

        public DateTime? NextCertificationDate
        {
            get => _nextCertificationDate;
            set
            {
                _nextCertificationDate = value;
                RaisePropertyChanged(() => NextCertificationDate);
            }
        }

        public string Remarks
        {
            get => _remarks;
            set
            {
                _remarks = value;
                RaisePropertyChanged(() => Remarks);
                RaisePropertyChanged(() => RemarksCharactersLeft);
            }
        }

        /// <summary>
        /// Counts down from RemarksFieldLenght and clamps at zero, e.g. 120 characters leave 380
        /// and 520 leave 0; a null Remarks counts as empty.
        /// </summary>
        public string RemarksCharactersLeft
        {
            get
            {
                var charactersLeft = RemarksFieldLenght - (Remarks ?? "").Length;
                return string.Format(Translations["CharactersLeft"], charactersLeft < 0 ? 0 : charactersLeft);
            }
        }

        public override bool IsFinalViewModel => true;

        protected override void Save()
        {
            base.Save();

            // save the visible dates and remarks
            CurrentCertificate.NextCertificationDate = NextCertificationDate;
            CurrentCertificate.CertificationDate = CertificationDate;
            CurrentCertificate.Remarks = Remarks;

            // complete the certificate
            CurrentCertificate.Complete = true;

            // calculate new checksum
            var document = CurrentCertificate.Serialize();
            // The checksum is taken last so it covers the copied fields and the Complete flag; any
            // change to the certificate after this line would leave it stale.
            CurrentCertificate.Checksum = document.CalculateChecksum();
        }

        private void InitializeConstructor(string screenName)
        {
            Header = new TitratorGenericHeaderViewModel(this, screenName);
            Footer = new TitratorFinalFooterViewModel(this);

            // Re-raises the count text when translations change, since its wording comes from
            // Translations["CharactersLeft"].
            Translations.CollectionChanged += (sender, e) => {
                RaisePropertyChanged(() => RemarksCharactersLeft);
            };
        }
    }
}
