/*
 * A static catalogue of error-code constants and ValidationError factories covering test-load
 * definitions, article import, article deletion and conveyor selection. Most errors use the
 * property name "DynamicTestLoadDefinition" or "Article". Import errors carry an empty message and
 * rely on the code plus caller-supplied attributes. Two internal extension methods rebuild every
 * error in an IValidationState, either prefixing a test-load id attribute or replacing the
 * property name.
 */
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValidationMessages
{
    public static class DynamicTestLoadMessages
    {

        /// <summary>
        /// The property name given to the conveyor-selection errors; it is private, so callers see
        /// it only on created errors.
        /// </summary>
        private const string IsCheckedName = "IsChecked";

        /// <summary>
        /// These public import codes are also used by the matching Import factories below. Callers
        /// can therefore compare the ErrorCode of a returned error against these constants.
        /// </summary>
        public const string ImportCertificateOnlyArticlesFoundErrorCode = "ImportCertificateOnlyArticlesFound";
        public const string ImportArticleAlreadyCalibratedErrorCode = "ImportArticleAlreadyCalibrated";
        public const string ImportNewArticleInvalidDimensionUoMErrorCode = "ImportNewArticleInvalidDimensionUoM";
        public const string ImportNewArticleInvalidMassUoMErrorCode = "ImportNewArticleInvalidMassUoM";
        public const string ImportExistingArticleInvalidMassUoMErrorCode = "ImportExistingArticleInvalidMassUoM";
        public const string ImportArticleMissingTargetConveyorsErrorCode = "ImportArticleMissingTargetConveyors";
        public const string ImportArticleConflictingTargetConveyorsErrorCode = "ImportArticleConflictingTargetConveyors";
        public const string DynamicatllyTestedArticleDeleteError = "article.delete.error";
        /// <summary>
        /// RecommendedArticleMaximumCount reuses this constant as its error code.
        /// </summary>
        public const string RecommendedArticleCountWarning = "recommended.packages.max.count";
        public const string DeleteArticleUsedInNAWIPreTestComfirmationErrorCode = "DeleteArticleUsedInNAWIPreTestComfirmationError";
        public const string HeaviestArticleChangeConfirmationErrorCode = "DeleteArticleUsedInNAWIPreTestComfirmationError";
        public const string MaxNetValueForDeviceCapacityReachedErrorCode = "MaxNetValueForDeviceCapacityReachedError";
        public const string MaxNetValueForConveyorCapacityReachedErrorCode = "MaxNetValueForConveyorCapacityReachedError";
        public const string MaxTareValueForConveyorCapacityReachedErrorCode = "MaxTareValueForConveyorCapacityReachedError";
        public const string MaxTareValueForDeviceCapacityReachedErrorCode = "MaxTareValueForDeviceCapacityReachedError";
        /// <summary>
        /// ArticleErrors.ControlInstrumentCapacityExceeded reuses this constant as its error code.
        /// </summary>
        public const string MaxControlInstrumentCapacityExceededErrorCode = "MaxControlInstrumentCapacityExceededError";
        public const string FinestDValueErrorCode = "FinestDValueError";
        public const string AtLeastConveyorMustBeSelectedErrorCode = "AtLeastConveyorMustBeSelectedError";
        public const string GrossWeightGreaterThanMaxConveyorCapacityErrorCode = "GrossWeightGreaterThanMaxConveyorCapacityError";


        /// <summary>
        /// The argument is the required minimum, placed into the message. For example, 3 gives
        /// "Minimum number of Packages must be greater or equal to 3" with code
        /// "packages.min.count". No severity is passed here, unlike the warning factories.
        /// </summary>
        public static ValidationError ArticleMinimumCount(int articlesCount)
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition", $"Minimum number of Packages must be greater or equal to {articlesCount}", "packages.min.count");
        }

        /// <summary>
        /// This is a Warning, not an Error. For example, 10 gives "The recommended maximum number
        /// of Test Loads that can be defined is 10".
        /// </summary>
        public static ValidationError RecommendedArticleMaximumCount(int articlesCount)
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition", $"The recommended maximum number of Test Loads that can be defined is {articlesCount}", RecommendedArticleCountWarning, null, severity: ErrorSeverity.Warning);
        }

        /// <summary>
        /// A property that builds a new warning on every get rather than caching one instance.
        /// </summary>
        public static ValidationError NoTestLoadOnSumScale
        {
            get
            {
                return
                ValidationError.Create("DynamicTestLoadDefinition", $"No Test Load has been configured to test the Sum Scale on this device.", "testLoad.no.sumscale", null, severity: ErrorSeverity.Warning);
            }
        }
        /// <summary>
        /// Like NoTestLoadOnSumScale, this returns a fresh warning on each access.
        /// </summary>
        public static ValidationError TestLoadNotNearMaxCapacity
        {
            get
            {
                return
                ValidationError.Create("DynamicTestLoadDefinition", $"No Test Load is defined near the device max capacity, re-labeling may be required.", "testload.not.neat.max.capacity", null, severity: ErrorSeverity.Warning);
            }
        }

        /// <summary>
        /// A null or empty name falls back to "package". For example, null gives "The Gross Weight
        /// of the package exceeds the Maximum Capacity of the device.", while "Box" gives "...of
        /// the Box exceeds...". Severity is Warning.
        /// </summary>
        public static ValidationError TestLoadMaxCapacityExceeded(string articleName)
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition", $"The Gross Weight of the {(!string.IsNullOrEmpty(articleName) ? articleName : "package")} exceeds the Maximum Capacity of the device.", "gross.weight.exceeded", null, severity: ErrorSeverity.Warning);
        }


        /// <summary>
        /// A warning with an empty message and no attributes; the code alone identifies it.
        /// </summary>
        public static ValidationError ImportCertificateOnlyArticlesFound()
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition",
                string.Empty,
                ImportCertificateOnlyArticlesFoundErrorCode, null, severity: ErrorSeverity.Warning);
        }

        /// <summary>
        /// The import errors share one shape: an empty message, Error severity, and the params
        /// array passed through as attributes for the consumer to format. For example,
        /// ImportArticleAlreadyCalibrated("A1") yields attributes ["A1"].
        /// </summary>
        public static ValidationError ImportArticleAlreadyCalibrated(params object[] attributes)
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition",
                string.Empty,
                ImportArticleAlreadyCalibratedErrorCode, null, severity: ErrorSeverity.Error, attributes: attributes);
        }
        /// <summary>
        /// Same shape as ImportArticleAlreadyCalibrated, differing only in the error code.
        /// </summary>
        public static ValidationError ImportNewArticleInvalidDimensionUoM(params object[] attributes)
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition",
                string.Empty,
                ImportNewArticleInvalidDimensionUoMErrorCode, null, severity: ErrorSeverity.Error, attributes: attributes);
        }
        /// <summary>
        /// Same shape as the other import errors, with the new-article mass unit code.
        /// </summary>
        public static ValidationError ImportNewArticleInvalidMassUoM(params object[] attributes)
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition",
                string.Empty,
                ImportNewArticleInvalidMassUoMErrorCode, null, severity: ErrorSeverity.Error, attributes: attributes);
        }
        /// <summary>
        /// Same shape, with the code for an existing article's mass unit.
        /// </summary>
        public static ValidationError ImportExistingArticleInvalidMassUoM(params object[] attributes)
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition",
                string.Empty,
                ImportExistingArticleInvalidMassUoMErrorCode, null, severity: ErrorSeverity.Error, attributes: attributes);
        }
        /// <summary>
        /// Same shape, with the code for missing target conveyors.
        /// </summary>
        public static ValidationError ImportArticleMissingTargetConveyors(params object[] attributes)
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition",
                string.Empty,
                ImportArticleMissingTargetConveyorsErrorCode, null, severity: ErrorSeverity.Error, attributes: attributes);
        }
        /// <summary>
        /// Same shape, with the code for conflicting target conveyors.
        /// </summary>
        public static ValidationError ImportArticleConflictingTargetConveyors(params object[] attributes)
        {
            return
            ValidationError.Create("DynamicTestLoadDefinition",
                string.Empty,
                ImportArticleConflictingTargetConveyorsErrorCode, null, severity: ErrorSeverity.Error, attributes: attributes);
        }

        /// <summary>
        /// The property name is "Article". The id is embedded in the message, for example "Cannot
        /// delete article A1, article was used in dynamic testing".
        /// </summary>
        public static ValidationError DynamicallyTestedArticleDeleteError(string articleId)
        {
            return
            ValidationError.Create("Article",
                $"Cannot delete article {articleId}, article was used in dynamic testing", DynamicatllyTestedArticleDeleteError);
        }
        /// <summary>
        /// The message is phrased as a question, so this error serves as a confirmation prompt
        /// rather than a hard refusal.
        /// </summary>
        public static ValidationError DeleteArticleUsedInNAWIPreTestComfirmationError(string articleId)
        {
            return
            ValidationError.Create("Article",
                $"Article {articleId} is used in NAWI pre-test, the pre-test results will be discarded. Proceed?", DeleteArticleUsedInNAWIPreTestComfirmationErrorCode);
        }
        /// <summary>
        /// Takes no arguments and carries the same error code string as the NAWI pre-test deletion
        /// confirmation above.
        /// </summary>
        public static ValidationError HeaviestArticleChangeConfirmationError()
        {
            return
            ValidationError.Create("Article",
                $"The heaviest package in the inventory changed since performing the pre-test, the pre-test results will be discarded. Proceed?", DeleteArticleUsedInNAWIPreTestComfirmationErrorCode);
        }

        /// <summary>
        /// Uses the "IsChecked" property name, an empty message and no attributes; the code alone
        /// identifies it.
        /// </summary>
        public static ValidationError AtLeastConveyorMustBeSelectedError()
        {
            return
            ValidationError.Create(IsCheckedName, string.Empty, AtLeastConveyorMustBeSelectedErrorCode);

        }

        /// <summary>
        /// Uses the "IsChecked" property name with an empty message; the caller's attributes are
        /// passed straight through.
        /// </summary>
        public static ValidationError GrossWeightGreaterThanMaxConveyorCapacityError(params object[] attributes)
        {
            return
            ValidationError.Create(IsCheckedName, string.Empty, GrossWeightGreaterThanMaxConveyorCapacityErrorCode, null, attributes: attributes);
        }

        /// <summary>
        /// Rebuilds each error with testLoadId put in front of its existing attributes and all
        /// other fields copied. For example, attributes ["5"] with id "T1" become ["T1","5"]. The
        /// result is the Error side of appending the rebuilt errors to
        /// ValidationStateBuilder.Zero().
        /// </summary>
        internal static IValidationState WithTestLoadIdAttribute(this IValidationState state, string testLoadId)
        {
            return
            ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), state.ToErrors().Select(x => ValidationError.Create(x.PropertyName, x.ErrorMessage, x.ErrorCode, x.AttemptedValue, x.Severity, new string[] { testLoadId }.Concat(x.Attributes).ToArray()))).Error;
        }
        /// <summary>
        /// Rebuilds each error with propertyName in place of its original property name. Message,
        /// code, attempted value, severity and attributes are copied, the attributes into a new
        /// array.
        /// </summary>
        internal static IValidationState WithPropertyName(this IValidationState state, string propertyName)
        {
            return
            ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), state.ToErrors().Select(x => ValidationError.Create(propertyName, x.ErrorMessage, x.ErrorCode, x.AttemptedValue, x.Severity, new string[]{ }.Concat(x.Attributes).ToArray()))).Error;
        }

        /// <summary>
        /// Groups article-level errors, all reported under the "DynamicTestLoadDefinition" property
        /// name.
        /// </summary>
        public static class ArticleErrors
        {
            /// <summary>
            /// These codes are used by the factories below; the code strings differ from the
            /// constant names.
            /// </summary>
            public const string PackageCalibratedUpdateEerror = "package.calibrated.update.error";
            public const string PackageUsedInDynamicTestsError = "package.used.in.dynamic.test";
            public const string PackageCannotBeAdded = "package.cannot.be.added";

            /// <summary>
            /// A null or empty name gives "of the package"; otherwise "of {name}". For example,
            /// "Box" gives "The length of Box exceeds the length of the selected conveyor(s)."
            /// Severity is Warning.
            /// </summary>
            public static ValidationError ConveyorLengthExceeded(string articleName)
            {
                return
                ValidationError.Create("DynamicTestLoadDefinition",
                    $"The length {(string.IsNullOrEmpty(articleName) ? "of the package" : $"of {articleName}")} exceeds the length of the selected conveyor(s).", "package.exceeds.length.of.selected.conveyors", null, severity: ErrorSeverity.Warning);
            }

            /// <summary>
            /// The width counterpart of ConveyorLengthExceeded, with the same name fallback and
            /// Warning severity.
            /// </summary>
            public static ValidationError ConveyorWidthExceeded(string articleName)
            {
                return
                ValidationError.Create("DynamicTestLoadDefinition",
                    $"The width {(string.IsNullOrEmpty(articleName) ? "of the package" : $"of {articleName}")} exceeds the width of the selected conveyor(s).", "package.exceeds.width.of.selected.conveyors", null, severity: ErrorSeverity.Warning);
            }

            /// <summary>
            /// No severity is passed, unlike the warning factories above; the id appears in the
            /// message.
            /// </summary>
            public static ValidationError ArticleAlreadyCalibratedUpdateError(string articleId)
            {
                return
                ValidationError.Create("DynamicTestLoadDefinition",
                    $"Attributes of a package {articleId} cannot be modified because it has already been calibrated",
                    PackageCalibratedUpdateEerror);
            }

            /// <summary>
            /// Same property and shape as ArticleAlreadyCalibratedUpdateError, but with the
            /// dynamic-test usage code.
            /// </summary>
            public static ValidationError ArticleUsedInDynamicTests(string articleId)
            {
                return
                ValidationError.Create("DynamicTestLoadDefinition",
                    $"Attributes of a package {articleId} cannot be modified because it is used in dynamic tests",
                    PackageUsedInDynamicTestsError);
            }

            /// <summary>
            /// Reports with the PackageCannotBeAdded code; the id appears in the message.
            /// </summary>
            public static ValidationError ArticleCannotBeAdded(string articleId)
            {
                return
                ValidationError.Create("DynamicTestLoadDefinition",
                    $"Package {articleId} cannot be added at this state of object",
                    PackageCannotBeAdded);
            }

            /// <summary>
            /// The message joins id and name with a colon, for example "Package A1:Box exceeds...".
            /// The code is the outer class's MaxControlInstrumentCapacityExceededErrorCode.
            /// </summary>
            public static ValidationError ControlInstrumentCapacityExceeded(string articleId, string articleName)
            {
                return
          ValidationError.Create("DynamicTestLoadDefinition",
              $"Package {articleId}:{articleName} exceeds the max capacity of the selected Control Instrument",
              MaxControlInstrumentCapacityExceededErrorCode);
            }
        }
    }
}
