/*
 * Holds the seven sentences offered as certificate statements on the final screen, one property
 * for each. Each property reads and writes through the base class's Get and Set with its own name
 * as the key, and Init fills in the English defaults through those setters.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.FinalScreen
{
    /// <summary>
    /// Defines the translations for Final Screen Certificate Statements.
    /// </summary>
    [TranslationAttribute("Awicc", "FinalScreenCertificateStatement")]
    public class FinalScreenCertificateStatementTranslations : Translation
    {
        /// <summary>
        /// Initializes translation values.
        /// </summary>
        protected override void Init()
        {
            // Only Both names both result sets; the other six each say the certificate holds one
            // set, As Found or As Left, and give a reason.
            Both                 = "This certificate contains results As Found and As Left";
            // The three As Found variants differ only in their reason: no adjustment, no
            // maintenance, or a third-party instrument.
            AsFoundNoAdjustment  = "This certificate contains only As Found results as no adjustment has been performed";
            AsFoundMaintenance   = "This certificate contains only As Found results because maintenance has not been performed";
            AsFoundThirdParty    = "This certificate contains only As Found results because the instrument is a third party manufacturer";
            // The three As Left variants put their reason in parentheses: after maintenance, after
            // repair, or calibration at installation.
            AsLeftMaintenance    = "This certificate contains only As Left results (Results after Maintenance)";
            AsLeftRepair         = "This certificate contains only As Left results (Results after Repair)";
            AsLeftInstallation   = "This certificate contains only As Left results (Calibration at installation)";
        }

        public string Both
        {
            get { return Get("Both"); }
            set { Set(value, "Both"); }
        }

        public string AsFoundNoAdjustment
        {
            get { return Get("AsFoundNoAdjustment"); }
            set { Set(value, "AsFoundNoAdjustment"); }
        }

        public string AsFoundMaintenance
        {
            get { return Get("AsFoundMaintenance"); }
            set { Set(value, "AsFoundMaintenance"); }
        }

        public string AsFoundThirdParty
        {
            get { return Get("AsFoundThirdParty"); }
            set { Set(value, "AsFoundThirdParty"); }
        }

        public string AsLeftMaintenance
        {
            get { return Get("AsLeftMaintenance"); }
            set { Set(value, "AsLeftMaintenance"); }
        }

        public string AsLeftRepair
        {
            get { return Get("AsLeftRepair"); }
            set { Set(value, "AsLeftRepair"); }
        }

        public string AsLeftInstallation
        {
            get { return Get("AsLeftInstallation"); }
            set { Set(value, "AsLeftInstallation"); }
        }
    }
}
