/*
 * Holds the labels for the date fields of the final screen as string properties. Each property
 * reads and writes through the base class's Get and Set under a key that is its own name in a
 * string literal. Init puts the English defaults in place by calling those same setters, so each
 * default is stored under the key its getter later reads.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.FinalScreen
{
    /// <summary>
    /// Defines the translations for Final Screen Action Dates.
    /// </summary>
    [TranslationAttribute("Awicc", "FinalScreenActionDatesTranslations")]
    public class FinalScreenActionDatesTranslations : Translation
    {
        /// <summary>
        /// Initializes translation values.
        /// </summary>
        protected override void Init()
        {
            // Each line calls the setter of the property below it, so the key actually written is
            // the literal inside that setter; Get and Set in one property must keep the same
            // literal, or the getter will ask for a key Init never wrote.
            AsFoundStaticCalibrationDate    = "Date of As Found Static Calibration:";
            PackageCalibrationDate          = "Date of Package Calibration:";
            AsFoundDynamicCalibrationDate   = "Date of As Found Dynamic Calibration:";
            AsLeftStaticCalibrationDate     = "Date of As Left Static Calibration:";
            AsLeftDynamicCalibrationDate    = "Date of As Left Dynamic Calibration:";
            PreventativeMaintenanceDate     = "Date of Preventative Maintenance:";
            PerformanceVerificationDate     = "Date of Performance Verification:";
            // The three next-date labels end with a colon like the earlier date labels, while
            // NextCalibrationDateNotes on the last line has none.
            NextCalibrationDate             = "Date of next Calibration:";
            NextPVDate                      = "Date of next PV:";
            NextPMDate                      = "Date of next PM:";
            // Init sets this entry last while the class declares it before NextPVDate; the order
            // does not matter, as each assignment writes only its own key.
            NextCalibrationDateNotes         = "Notes for Next Calibration Date";
        }

        /// <summary>
        /// The getter and setter share the literal "AsFoundStaticCalibrationDate", and the same
        /// one-key-per-property pattern repeats through every property of this class.
        /// </summary>
        public string AsFoundStaticCalibrationDate
        {
            get { return Get("AsFoundStaticCalibrationDate"); }
            set { Set(value, "AsFoundStaticCalibrationDate"); }
        }

        public string PackageCalibrationDate
        {
            get { return Get("PackageCalibrationDate"); }
            set { Set(value, "PackageCalibrationDate"); }
        }

        public string AsFoundDynamicCalibrationDate
        {
            get { return Get("AsFoundDynamicCalibrationDate"); }
            set { Set(value, "AsFoundDynamicCalibrationDate"); }
        }

        public string AsLeftStaticCalibrationDate
        {
            get { return Get("AsLeftStaticCalibrationDate"); }
            set { Set(value, "AsLeftStaticCalibrationDate"); }
        }

        public string AsLeftDynamicCalibrationDate
        {
            get { return Get("AsLeftDynamicCalibrationDate"); }
            set { Set(value, "AsLeftDynamicCalibrationDate"); }
        }

        public string PreventativeMaintenanceDate
        {
            get { return Get("PreventativeMaintenanceDate"); }
            set { Set(value, "PreventativeMaintenanceDate"); }
        }

        public string PerformanceVerificationDate
        {
            get { return Get("PerformanceVerificationDate"); }
            set { Set(value, "PerformanceVerificationDate"); }
        }

        public string NextCalibrationDate
        {
            get { return Get("NextCalibrationDate"); }
            set { Set(value, "NextCalibrationDate"); }
        }

        public string NextCalibrationDateNotes
        {
            get { return Get("NextCalibrationDateNotes"); }
            set { Set(value, "NextCalibrationDateNotes"); }
        }

        public string NextPVDate
        {
            get { return Get("NextPVDate"); }
            set { Set(value, "NextPVDate"); }
        }

        public string NextPMDate
        {
            get { return Get("NextPMDate"); }
            set { Set(value, "NextPMDate"); }
        }
    }
}
