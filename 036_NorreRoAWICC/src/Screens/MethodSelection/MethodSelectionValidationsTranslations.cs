/*
 * Holds the messages shown when method-selection choices break a rule, as named string properties
 * on a Translation subclass. Init gives all sixteen properties their default English text through
 * their setters, and each property reads and writes its value only through the base class's Get
 * and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.MethodSelection
{
    /// <summary>
    /// The attribute tags the class with two fixed keys; this code does not pass them to Get or Set
    /// itself.
    /// </summary>
    [Translation("Awicc", "MethodSelection-Validations")]
    public class MethodSelectionValidationsTranslations : Translation
    {
        /// <summary>
        /// Init is a protected override, so the base class decides when these defaults are applied;
        /// a new message needs both a property below and a line here, or it starts with no text set
        /// here.
        /// </summary>
        protected override void Init()
        {
            DynamicCalibrationRequired = "Dynamic calibration is always required";
            LegalVerificationLegalCertificationExclusive = "Cannot select Legal Certification and Legal Verification on the same certificate";
            LegalVerificationCertificationToleranceSelectionInvalid = "Not allowed to have this selection with selected Legal Certification/Legal Verification";
            ToleranceSelectionRequired = "Tolerance selection is required";
            TolerancesSingleSelectionAllowed = "Not allowed to have more than one tolerance selection";
            LaneTestLoadSelectionRequired = "Lane for Test Load Calibration is Required";
            // The lane and conveyor invalid-value messages have the same text but separate
            // properties, so one can be reworded without changing the other.
            InvalidLaneTestLoadSelection = "Invalid Value";
            ConveyorTestLoadSelectionRequired = "Conveyor for Test Load Calibration is Required";
            InvalidConveyorTestLoadSelection = "Invalid Value";
            NistAcceptanceDeviceError = "No Nist Acceptance tolerances exist for this device";
            NistMaintenanceDeviceError = "No Nist Maintenance tolerances exist for this device";
            OimlInServiceDeviceError = "No Oiml In Service tolerances exist for this device";
            OimlInitialDeviceError = "No Oiml Initial tolerances exist for this device";
            // Unlike its neighbours, this text is a warning that removing a service drops recorded
            // data, not a rule about the current selection.
            ServiceDataAlreadyRecorded = "Data has already been recorded for this service. Removing the service will abandon that data.";
            OIMLRequiredWhenMIDIsCheckedError = "OIML is required when MID is checked";
            LegalVerificationOrLegalCertificationRequiredForMIDSelection = "Legal Certification or Legal Verification selection is required when MID is checked";
        }

        /// <summary>
        /// Every property has the same shape, with no key passed to Get or Set, so any renamed or
        /// added property should keep this exact pattern.
        /// </summary>
        public string DynamicCalibrationRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string LegalVerificationLegalCertificationExclusive
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string LegalVerificationCertificationToleranceSelectionInvalid
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ToleranceSelectionRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TolerancesSingleSelectionAllowed
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string LaneTestLoadSelectionRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string InvalidLaneTestLoadSelection
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ConveyorTestLoadSelectionRequired
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string InvalidConveyorTestLoadSelection
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// These four device messages cover the Nist Acceptance, Nist Maintenance, Oiml In Service
        /// and Oiml Initial tolerance types, one property each.
        /// </summary>
        public string NistAcceptanceDeviceError
        {
            get { return Get(); }
            set { Set(value); }
        }
        public string NistMaintenanceDeviceError
        {
            get { return Get(); }
            set { Set(value); }
        }
        public string OimlInServiceDeviceError
        {
            get { return Get(); }
            set { Set(value); }
        }
        public string OimlInitialDeviceError
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ServiceDataAlreadyRecorded
        {
            get { return Get(); }
            set { Set(value); }
        }

        /// <summary>
        /// This and the next message both apply only when MID is checked: one needs OIML, the other
        /// needs Legal Certification or Legal Verification.
        /// </summary>
        public string OIMLRequiredWhenMIDIsCheckedError
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string LegalVerificationOrLegalCertificationRequiredForMIDSelection
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
