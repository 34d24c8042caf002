/*
 * Supplies the default messages reported after test loads are imported from an AWI device backup,
 * and when correction factors conflict. Init seeds each property through its setter, and each
 * property is a thin wrapper over the base Get and Set. Most messages are format patterns whose
 * {0} slot takes a list of package IDs, shown inside square brackets.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition
{
    [Translation("Awicc", "DynamicTestLoad-Validations")]
    public class DynamicTestLoadValidationTranslations : Translation
    {
        protected override void Init()
        {
            // Two slots, {0} and {1}, are printed side by side with a space between them to
            // identify the package.
            ImportArticleAlreadyCalibrated = "Package {0} {1} was not imported from the device because it has already been calibrated in Miracal.";
            // This is plain text without slots, used for loads that are on the certificate but
            // absent from the backup file.
            ImportCertificateOnlyArticlesFound = "Test Load(s) exist on the certificate which were not found in the backup file. Ensure that AWI is configured to match the Test Loads shown on this screen prior to executing the test on the device.";
            ImportArticlesValidationFailed = "Validation errors found in the imported Test Load(s). Review each package before proceeding.";
            // The invalid-unit messages cover three cases: dimension units on new packages, mass
            // units on new packages, and mass units on existing packages, where the text says the
            // prior values were kept.
            ImportNewArticleInvalidDimensionUoM = "Package ID(s) [{0}] did not have valid units of measure for dimensions. Verify that the dimensions shown in MC+ are accurate before proceeding.";
            ImportNewArticleInvalidMassUoM = "Package ID(s) [{0}] did not have valid units of measure for weight. Verify that the weights shown in MC+ are accurate before proceeding.";
            ImportExistingArticleInvalidMassUoM = "Package ID(s) [{0}] did not have valid units of measure for weight, the values that existed in MC+ prior to import have been used. Verify that the weights shown in MC+ are accurate before proceeding.";
            // The target conveyor messages cover two outcomes: missing data keeps the earlier
            // values, while conflicting data replaces them with the imported ones.
            ImportArticleMissingTargetConveyors = "Package ID(s) [{0}] did not have any target conveyor data, the values that existed in MC+ prior to import have been used. Verify that the target conveyors shown in MC+ are accurate before proceeding.";
            ImportArticleConflictingTargetConveyors = "Package ID(s) [{0}] had conflicting target conveyor data, the values that existed in MC+ prior to import have been discarded and the imported values have been used. Verify that the target conveyors shown in MC+ are accurate before proceeding.";
            ImportCompleted = "Test Loads from the AWI Device have been added to the inventory (if available). Review the Test Load inventory.";
            // The {0} slot takes the list of packages for which more than one historical
            // correction factor was found.
            MultipleArticleCorrectionFactorsFound = "Multiple historical correction factors exist for package(s) [{0}]";
            MaxConveyorCapacityReachedError = "AAAAAAAA";
        }

        /// <summary>
        /// Each property uses the Get/Set wrapper, and its name pairs it with the value assigned to
        /// it in Init.
        /// </summary>
        public string ImportArticleAlreadyCalibrated
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ImportCertificateOnlyArticlesFound
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ImportArticlesValidationFailed
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ImportNewArticleInvalidDimensionUoM
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ImportNewArticleInvalidMassUoM
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ImportExistingArticleInvalidMassUoM
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ImportArticleMissingTargetConveyors
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ImportArticleConflictingTargetConveyors
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ImportCompleted
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string MultipleArticleCorrectionFactorsFound
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string MaxConveyorCapacityReachedError
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
