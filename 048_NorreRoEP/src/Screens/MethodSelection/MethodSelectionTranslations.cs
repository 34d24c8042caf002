/*
 * Declares the labels and messages for the method selection screen, with their English defaults.
 * Init assigns every default through the property setters, and each property reads and writes
 * through the base class's Get and Set. None of the properties has a field of its own, so the base
 * class holds all the stored text. Adding a label means adding a property and also giving it a
 * default in Init.
 */
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.MethodSelection
{
    [Translation("Ep", "MethodSelection")]
    public class MethodSelectionTranslations:Translation
    {
        /// <summary>
        /// Every assignment here goes through a setter and so into the base store. A property left
        /// out of Init has no default text.
        /// </summary>
        protected override void Init()
        {            
            Header = "Method Selection";
            ServicesToPerform = "Services to perform";
            RepeatabilityTest = "Repeatability Test";
            AccuracyTest = "Accuracy Test";
            EccentricityTest = "Eccentricity Test";
            LinearityTest = "Linearity Test";
            SensitivityTest = "Sensitivity Test";
            TestSchedule = "Test Schedule";
            AsFound = "As Found";
            AsLeft = "As Left";
            TestType = "Test Type";
            TestLoad = "Test Load";
            Tare = "Tare";
            // The property name is spelled out, but the default shown to the user is the short
            // form.
            SmallestNetWeight = "SNW";
            Source = "Source";
            // The Spec property is shown as "Last Certificate", so the key and the visible text
            // differ.
            Spec = "Last Certificate";
            Repeatability = "Repeatability";
            Eccentricity = "Eccentricity";
            Linearity = "Linearity";
            Sensitivity = "Sensitivity";
            Import = "Imported";
            LargestTestPointOfLinearity = "The largest test point of the linearity test is also used to assess sensitivity";
            NoDataAvailable= "No Data available";
            // This message is for the case where no source for default test attributes is picked.
            // The user must then enter every test attribute when the test starts.
            NoTestSourceFound = "By not choosing a source for default test attributes, you will need to provide all test attributes at the start of the test";
            RepeatabilityTests = "Repeatability Tests";
            AccuracyTests = "Accuracy Tests";
            NA = "N/A";
        }

        /// <summary>
        /// Every property below has the same shape: the getter calls Get and the setter calls Set,
        /// with no backing field here. Their order in the class has no effect on lookup.
        /// </summary>
        public string Header { get => Get(); set => Set(value); }
        public string ServicesToPerform { get => Get(); set => Set(value); }
        public string RepeatabilityTest { get => Get(); set => Set(value); }
        public string RepeatabilityTests { get => Get(); set => Set(value); }
        public string EccentricityTest { get => Get(); set => Set(value); }
        public string LinearityTest { get => Get(); set => Set(value); }
        public string SensitivityTest { get => Get(); set => Set(value); }
        public string TestSchedule { get => Get(); set => Set(value); }
        public string AsFound { get => Get(); set => Set(value); }
        public string AsLeft { get => Get(); set => Set(value); }
        public string TestType { get => Get(); set => Set(value); }
        public string TestLoad { get => Get(); set => Set(value); }
        public string Tare { get => Get(); set => Set(value); }
        public string SmallestNetWeight { get => Get(); set => Set(value); }
        public string Source { get => Get(); set => Set(value); }
        public string Spec { get => Get(); set => Set(value); }

        public string AccuracyTest { get => Get(); set => Set(value); }
        public string AccuracyTests { get => Get(); set => Set(value); }

        public string Repeatability { get => Get(); set => Set(value); }
        public string Eccentricity { get => Get(); set => Set(value); }
        public string Linearity { get => Get(); set => Set(value); }
        public string Sensitivity { get => Get(); set => Set(value); }
        public string Import { get => Get(); set => Set(value); }

        public string LargestTestPointOfLinearity { get => Get(); set => Set(value); }

        public string NoDataAvailable { get => Get(); set => Set(value); }
        public string NoTestSourceFound { get => Get(); set => Set(value); }
        public string NA { get => Get(); set => Set(value); }
    }
}
