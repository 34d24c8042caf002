/*
 * Default English texts for the final screen: labels for the test and assessment dates, remarks,
 * certificate choices, short pharmacopoeia codes, and validation messages. Init assigns each
 * default through its property. Every property stores and reads its value through the inherited
 * Set and Get, so the class holds no fields of its own.
 */
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.FinalScreen
{
    /// <summary>
    /// The attribute's two arguments label this text set; their use is defined by the attribute,
    /// not here.
    /// </summary>
    [Translation("Ep", "FinalScreen")]
    public class FinalScreenTranslations : Translation
    {
        /// <summary>
        /// Each assignment goes through a property setter, so every default passes through the base
        /// Set like any later value.
        /// </summary>
        protected override void Init()
        {
            DateAsFoundTest = "Date of As Found Test:";
            DateAsLeftTest = "Date of As Left Test:";
            NextCalibration = "Next Assessment Date:";
            Remarks = "Remarks";
            SelectTheCertificate = "Select the Certificate to Generate from this Test:";
            UspWeighingCertificate = "USP Weighing Certificate";
            EuPharmaWeighingCertificate = "EU Pharma Weighing Certificate";
            JpPharmaWeighingCertificate = "JP Pharma Weighing Certificate";
            IpPharmaWeighingCertificate = "IP Pharma Weighing Certificate";
            CpPharmaWeighingCertificate = "ChP Pharma Weighing Certificate";
            CertificateId = "Certificate ID: ";
            Header =  "Final Screen";
            // The placeholder {0} must be filled with the remarks length limit through string
            // formatting; shown raw, the text keeps the literal braces.
            RemarksNoLongerThan  = "Remarks can not be longer than than {0} characters";
            NextCalibrationDateHasToBeDateInFuture = "Next calibration date has to be a date in the future";
            AtLeastOneReportHasToBeSelected = "At least one report has to be selected";
            // These short codes sit beside the longer certificate names set above, for places that
            // show only an abbreviation.
            EP ="EP";
            USP = "USP";
            JP = "JP";
            IP = "IP";
            CP = "CP";
        }

        public string DateAsFoundTest
        {
            // Get and Set take no key here, so the base class decides how each property's value is
            // identified.
            get => Get();
            set => Set(value);
        }

        public string DateAsLeftTest
        {
            get => Get();
            set => Set(value);
        }

        public string NextCalibration
        {
            get => Get();
            set => Set(value);
        }

        public string Remarks
        {
            get => Get();
            set => Set(value);
        }

        public string SelectTheCertificate
        {
            get => Get();
            set => Set(value);
        }

        public string UspWeighingCertificate
        {
            get => Get();
            set => Set(value);
        }

        public string EuPharmaWeighingCertificate
        {
            get => Get();
            set => Set(value);
        }
  
        public string JpPharmaWeighingCertificate
        {
            get => Get();
            set => Set(value);
        }

        public string IpPharmaWeighingCertificate
        {
            get => Get();
            set => Set(value);
        }
  
        public string CpPharmaWeighingCertificate
        {
            get => Get();
            set => Set(value);
        }

        public string CertificateId
        {
            get => Get();
            set => Set(value);
        }

        public string Header
        {
            get => Get();
            set => Set(value);
        }

        public string USP
        {
            get => Get();
            set => Set(value);
        }

        public string JP
        {
            get => Get();
            set => Set(value);
        }

        public string EP
        {
            get => Get();
            set => Set(value);
        }

        public string IP
        {
            get => Get();
            set => Set(value);
        }

        public string CP
        {
            get => Get();
            set => Set(value);
        }

        public string RemarksNoLongerThan
        {
            get => Get();
            set => Set(value);
        }

        public string NextCalibrationDateHasToBeDateInFuture
        {
            get => Get();
            set => Set(value);
        }

        public string AtLeastOneReportHasToBeSelected
        {
            get => Get();
            set => Set(value);
        }
    }
}
