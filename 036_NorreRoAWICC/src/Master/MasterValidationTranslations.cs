/*
 * Holds the English messages shown when a device or certificate setup fails validation, tagged
 * with "Awicc" and "Master-Validation". Each of the 16 properties stores its text through the base
 * class's Get and Set, and Init gives every one a default. The class is sealed and holds only
 * text: none of the limits or rules the messages state is checked here.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Master
{
    [Translation("Awicc", "Master-Validation")]
    public sealed class MasterValidationTranslations : Translation
    {
        public string DeviceInvalidAwiType { get => Get(); set => Set(value); }
        public string CertificateAwiTypeCriteriaNotMet { get => Get(); set => Set(value); }
        public string CertificateDeviceLanesCriteriaNotMet { get => Get(); set => Set(value); }
        public string CertificateDeviceConveyorsCriteriaNotMet { get => Get(); set => Set(value); }
        public string SumScalePhysicalConveyorsInconsistency { get => Get(); set => Set(value); }
        public string SumScaleConveyorInvalidPosition { get => Get(); set => Set(value); }
        public string AllWeighModulesSameType { get => Get(); set => Set(value); }
        public string AllConveyorsSameNumberOfRanges { get => Get(); set => Set(value); }
        public string AllPhysicalConveyorsSameConfiguration { get => Get(); set => Set(value); }
        public string SumScaleConveyorSameMaxCap { get => Get(); set => Set(value); }
        public string SumScaleConveyorLengthExceeded { get => Get(); set => Set(value); }
        public string SpecDataNotApplicable { get => Get(); set => Set(value); }
        public string ResumeScreensInvalid { get => Get(); set => Set(value); }
        public string MaxiumAllowedCapacityExceeded { get => Get(); set => Set(value); }
        public string FSMCheckweigherNotAllowed { get => Get(); set => Set(value); }
        public string SumScaleAllConveyorsSameConfiguration { get => Get(); set => Set(value); }

        protected override void Init()
        {
            DeviceInvalidAwiType = "Device type must be Automatic Weighing Instrument";
            CertificateAwiTypeCriteriaNotMet = "Certificate only supports AWI types checkweigher, catchweigher";
            // The limits 16 and 4 are only words in these strings. Nothing here ties them to a
            // checked value, so the text must be kept in step with those limits by hand.
            CertificateDeviceLanesCriteriaNotMet = "Certificate only supports max 16 lanes";
            CertificateDeviceConveyorsCriteriaNotMet = "Certificate only supports max 4 conveyors per lane";
            // {0} is where the conveyor is named. If this is filled with string.Format, at least
            // one argument is needed, or a FormatException is thrown.
            SumScalePhysicalConveyorsInconsistency = "Conveyor {0} is configured as a sum scale but there must be at least two physical conveyors to configure a sum scale";
            SumScaleConveyorInvalidPosition = "Conveyor {0} is configured as a sum scale but only the last conveyor may be a sum scale";
            AllWeighModulesSameType = "All weight modules must be the same type";
            AllConveyorsSameNumberOfRanges = "All conveyors must have the same number of ranges";
            // This message limits the rule to the physical conveyors;
            // SumScaleAllConveyorsSameConfiguration below states it for all conveyors.
            AllPhysicalConveyorsSameConfiguration = "When sum scale is used, all physical conveyors must have the same max capacity, d, and e value";
            SumScaleConveyorSameMaxCap = "Sum scale conveyor must have the same max capacity as the physical conveyors";
            SumScaleConveyorLengthExceeded = "Sum scale length cannot exceed the sum of all the physical conveyors";
            SpecDataNotApplicable = "The device type has changed since the previous certificate was issued, historical data will not be displayed for this certificate";
            // {0} takes the list of screens, written as one value.
            ResumeScreensInvalid = "Invalid data discovered during the RESUME process on the following screens: {0}. Navigate to those screens manually to verify their contents.";
            // Two slots, value then unit, separated by a space. For example, "100" and "kg" give
            // "Maximum allowed value is 100 kg".
            MaxiumAllowedCapacityExceeded = "One of the Conveyors exceeds maximum allowed value. Maximum allowed value is {0} {1}";
            FSMCheckweigherNotAllowed = "Your FSM settings do not allow this certificate for {0}. Please contact your power user to update your permissions.";
            SumScaleAllConveyorsSameConfiguration = "In order to use sum scale, all conveyors must have the same max capacity, d, and e value";
        }
    }
}
