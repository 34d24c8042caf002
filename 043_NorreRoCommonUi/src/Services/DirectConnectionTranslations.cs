/*
 * Supplies the default English texts for errors raised while talking to an external connection
 * service and the devices behind it. Init assigns each default through the matching property
 * setter. Every property reads and writes through the base Get and Set, using its own name as the
 * key. The properties are virtual, and the class carries a Translation attribute naming a group
 * and an entry.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Services
{
    [Translation("Common", "DirectConnection")]
    public class DirectConnectionTranslations : Translation
    {
        /// <summary>
        /// Init assigns all twenty-one properties below, so a new property needs its default added
        /// here as well.
        /// </summary>
        protected override void Init()
        {
            Ok = "OK";
            Title = "Error occurred during request to LARS";
            NotAuthorized = "LARS was unable to confirm your identity. Please ensure that you are logged into LARS with the same username you are using in MiraCal+";
            DeviceCommunicationFailure = "Connection to device lost. Please go to LARS and reestablish connection, then come back to proceed.";
            TimeoutWaitingForStableWeight = "The device timed out while waiting for a stable weighing.";
            Underload = "The balance answers being in underload state.";
            Overload = "The balance answers being in overload state.";
            LFTBalanceIsNotLevel = "Certain XPR balances cannot provide a reading if they are not level.";
            MissingParameterOrMalformedRequest = "The instrument rejected the test order due to test file and test command do not match. Report this to the MiraCal+ administrators.";
            NotWeighableOrUnreliableValue = "The device returned an indication that is outside the device min/max, or did not return a valid reading.\u00A0 Please confirm the test weight and vessel (if applicable), and try again.";
            UnknownFatalError = "There was an unexpected failure between LARS and MiraCal+. Report this to the MiraCal+ administrators. 1500";
            DeviceConfigurationDoesNotMatch = "Device configuration does not match the device under test. Check in LARS for error messages. Make sure the error is resolved, then continue from here.";
            // These three texts cover the connection service itself not answering, being down or
            // sending an unrecognized message, as opposed to the device-level failures above.
            LarsDidNotRespondInTime = "LARS did not respond in time";
            LarsIsUnavailable = "LARS is unavailable";
            LarsMessageNotRecognized = "Message from lars was not recognized";
            // From here on the texts concern the device's test orders: a repeated order, a
            // rejected order, a failed retrieval, a missing completed test, a failed configuration
            // request and a failed file cleanup.
            DuplicatedRequest = "Attempt to send an AWI order without first retriving the existing AWI response";
            AWIValidationErrorInRequest = "The AWI rejected the test order due to a compatibility or schema validation error. Report this to MiraCal+ administrators, 1500";
            UnknownAWIErrorRetrivingTest = "An unknown error occurred on the device, the test results could not be retrieved.";
            NotCompletedTestOrderExistOnDevice = "Attempt to retrieve an instrument Response with no completed Test.";
            CannotProvideAWIConfiguration = "Request for a device configuartion file failed.";
            FileCleanupOnAWIDeviceFailed = "Instrument file cleanup failed, the device may not accept further test orders.";
        }

        public virtual string Ok
        {
            // The key comes from nameof, so renaming a property also changes the key its text is
            // stored and read under; every property below follows this same pattern.
            get { return Get(nameof(Ok)); }
            set { Set(value, nameof(Ok)); }
        }

        /// <summary>
        /// Because each property is virtual, a subclass can override a single getter to supply
        /// different text for that key only.
        /// </summary>
        public virtual string Title
        {
            get { return Get(nameof(Title)); }
            set { Set(value, nameof(Title)); }
        }

        public virtual string NotAuthorized
        {
            get { return Get(nameof(NotAuthorized)); }
            set { Set(value, nameof(NotAuthorized)); }
        }

        public virtual string DeviceCommunicationFailure
        {
            get { return Get(nameof(DeviceCommunicationFailure)); }
            set { Set(value, nameof(DeviceCommunicationFailure)); }
        }

        public virtual string TimeoutWaitingForStableWeight
        {
            get { return Get(nameof(TimeoutWaitingForStableWeight)); }
            set { Set(value, nameof(TimeoutWaitingForStableWeight)); }
        }

        /// <summary>
        /// Underload and Overload use separate keys, so each state can be given its own wording.
        /// </summary>
        public virtual string Underload
        {
            get { return Get(nameof(Underload)); }
            set { Set(value, nameof(Underload)); }
        }

        public virtual string Overload
        {
            get { return Get(nameof(Overload)); }
            set { Set(value, nameof(Overload)); }
        }

        public virtual string LFTBalanceIsNotLevel
        {
            get { return Get(nameof(LFTBalanceIsNotLevel)); }
            set { Set(value, nameof(LFTBalanceIsNotLevel)); }
        }

        public virtual string MissingParameterOrMalformedRequest
        {
            get { return Get(nameof(MissingParameterOrMalformedRequest)); }
            set { Set(value, nameof(MissingParameterOrMalformedRequest)); }
        }

        public virtual string NotWeighableOrUnreliableValue
        {
            get { return Get(nameof(NotWeighableOrUnreliableValue)); }
            set { Set(value, nameof(NotWeighableOrUnreliableValue)); }
        }

        public virtual string UnknownFatalError
        {
            get { return Get(nameof(UnknownFatalError)); }
            set { Set(value, nameof(UnknownFatalError)); }
        }

        public virtual string DeviceConfigurationDoesNotMatch
        {
            get { return Get(nameof(DeviceConfigurationDoesNotMatch)); }
            set { Set(value, nameof(DeviceConfigurationDoesNotMatch)); }
        }

        /// <summary>
        /// Each property name here is also its key, so the spelling in the name must match wherever
        /// texts are supplied by key.
        /// </summary>
        public virtual string LarsDidNotRespondInTime
        {
            get { return Get(nameof(LarsDidNotRespondInTime)); }
            set { Set(value, nameof(LarsDidNotRespondInTime)); }
        }

        public virtual string LarsIsUnavailable
        {
            get { return Get(nameof(LarsIsUnavailable)); }
            set { Set(value, nameof(LarsIsUnavailable)); }
        }

        public virtual string LarsMessageNotRecognized
        {
            get { return Get(nameof(LarsMessageNotRecognized)); }
            set { Set(value, nameof(LarsMessageNotRecognized)); }
        }

        public virtual string DuplicatedRequest
        {
            get { return Get(nameof(DuplicatedRequest)); }
            set { Set(value, nameof(DuplicatedRequest)); }
        }

        public virtual string AWIValidationErrorInRequest
        {
            get { return Get(nameof(AWIValidationErrorInRequest)); }
            set { Set(value, nameof(AWIValidationErrorInRequest)); }
        }

        public virtual string UnknownAWIErrorRetrivingTest
        {
            get { return Get(nameof(UnknownAWIErrorRetrivingTest)); }
            set { Set(value, nameof(UnknownAWIErrorRetrivingTest)); }
        }

        public virtual string NotCompletedTestOrderExistOnDevice
        {
            get { return Get(nameof(NotCompletedTestOrderExistOnDevice)); }
            set { Set(value, nameof(NotCompletedTestOrderExistOnDevice)); }
        }

        public virtual string CannotProvideAWIConfiguration
        {
            get { return Get(nameof(CannotProvideAWIConfiguration)); }
            set { Set(value, nameof(CannotProvideAWIConfiguration)); }
        }

        public virtual string FileCleanupOnAWIDeviceFailed
        {
            get { return Get(nameof(FileCleanupOnAWIDeviceFailed)); }
            set { Set(value, nameof(FileCleanupOnAWIDeviceFailed)); }
        }
    }
}
