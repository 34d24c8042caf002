using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Entities
{
    /// <summary>
    /// Represents the pre-test setup that will be used for the next NAWI test
    /// </summary>
    public class NAWIControlInstrumentPreTestSetup : Entity
    {
        public NAWITestLoad TestLoad { get; private set; }
        public string ArticleName { get; private set; }
        public string ArticleId { get; private set; }

        #region Constructors

        /// <summary>
        /// Parameterless constructor for materialization only; it leaves TestLoad and the article
        /// fields null.
        /// </summary>
        private NAWIControlInstrumentPreTestSetup()
        {
        }

        private NAWIControlInstrumentPreTestSetup(NAWITestLoad awiccTestLoad, string articleName, string articleId)
        {
            TestLoad = awiccTestLoad;
            ArticleName = articleName;
            ArticleId = articleId;
        }
        #endregion
        #region Public methods (Initialize)

        /// <summary>
        /// Initializes the pre setup to be used for a NAWI test
        /// </summary>
        /// <param name="setupCandidate">The NAWI setup candidate</param>
        /// <param name="nAWIIndicationService">Domain service used to manage the indications</param>
        /// <param name="specifications">Domain specifications</param>
        /// <param name="testLoadSeriesService">Domain service used to manage the test load series</param>
        public static Result<NAWIControlInstrumentPreTestSetup, IValidationState> Create(
            NAWIControlInstrumentPreTestSetupCandidate setupCandidate,
            INAWIIndicationService nAWIIndicationService,
            ISpecificationFactory specifications,
            ITestLoadSeriesService testLoadSeriesService)
        {
            // ArticleName and ArticleId are checked before the test load is built, so a missing
            // article stops creation and the indication and test load services are never called.
            return ValidateSelf(setupCandidate)
                .Bind(_ =>
                {
                    // The test load is derived from the nominal gross weight and capacity,
                    // converting between the article's mass unit and the device's mass unit.
                    return NAWITestLoad.Create(
                        setupCandidate.NominalGrossWeight,
                        setupCandidate.MaxCapacity,
                        setupCandidate.MassUnitOfMeasure,
                        setupCandidate.DeviceMassUnitOfMeasure,
                        nAWIIndicationService, specifications, testLoadSeriesService);
                })
                .Map((NAWITestLoad testLoad) => new NAWIControlInstrumentPreTestSetup(testLoad, setupCandidate.ArticleName, setupCandidate.ArticleId));
        }
        #endregion
        #region Public methods (Validation)

        /// <summary>
        /// Validates a NAWI pre test setup candidate
        /// </summary>
        /// <param name="setupCandidate">The NAWI setup candidate</param>
        /// <param name="resolution">Resolution of the NAWI device</param>
        /// <param name="nAWIIndicationService">Domain service used to manage the indications</param>
        /// <param name="specificationFactory">Domain specifications</param>
        public static Result<Unit, IValidationState> Validate(NAWIControlInstrumentPreTestSetupCandidate setupCandidate, decimal resolution, INAWIIndicationService nAWIIndicationService, ISpecificationFactory specificationFactory)
        {
            // Combine gathers the errors of both the setup's own checks and the test load check
            // into one state, so the caller sees every problem at once, not just the first.
            return ValidationStateBuilder.Pure()
                    .Check(_ => ValidationStateBuilder.Combine(
                        ValidateSelf(setupCandidate),
                        NAWITestLoad.Validate(setupCandidate.TestLoad, setupCandidate.MaxCapacity, resolution, specificationFactory),
                        ValidationStateBuilder.Ignore))
                    .AsUnit();
        }

        private static Result<Unit, IValidationState> ValidateSelf(NAWIControlInstrumentPreTestSetupCandidate setupCandidate)
        {
            // A null candidate throws rather than returning a validation error; the two required
            // fields come back as appended errors.
            return ValidationStateBuilder.Pure(setupCandidate ?? throw new ArgumentNullException(nameof(setupCandidate)))
                    .AppendErrors(setupCandidate.ArticleName.RequireArgument(nameof(setupCandidate.ArticleName)).Errors)
                    .AppendErrors(setupCandidate.ArticleId.RequireArgument(nameof(setupCandidate.ArticleId)).Errors)
                    .AsUnit();
        }
        #endregion
        #region internal methods

        /// <summary>
        /// Sets the test load with a user given value
        /// </summary>
        /// <param name="testLoadCandidate">Candidate for the new test load value, containing the used weight ids</param>
        /// <param name="nAWIIndicationService">Domain service used to manage the indications</param>
        /// <param name="specificationFactory">Domain specifications</param>
        internal Result<Unit, IValidationState> SetTestLoad(NAWITestLoadCandidate testLoadCandidate, INAWIIndicationService nAWIIndicationService, ISpecificationFactory specificationFactory)
        {
            // Delegates to the existing TestLoad, so this relies on the setup having been built
            // through Create and TestLoad never being null.
            return TestLoad.SetValue(testLoadCandidate, nAWIIndicationService, specificationFactory);
        }

        /// <summary>
        /// Updates the article with a new article id and name. Used when reapproval is needed.
        /// </summary>
        /// <param name="orginalArticleId">Original article id, this is used to check if the article has been changed</param>
        /// <param name="newArticleId">New article id value</param>
        /// <param name="newArticleName">New article name value</param>
        internal Result<Unit, IValidationState> UpdateArticle(string orginalArticleId, string newArticleId, string newArticleName)
        {
            // The article is replaced only while the stored ArticleId still matches the original
            // id given; on a mismatch nothing changes and the result is still a success.
            return ValidationStateBuilder.Pure()
                .TapIf(_ => orginalArticleId == ArticleId,
                _ =>
                {
                    ArticleId = newArticleId;
                    ArticleName = newArticleName;
                });
        }
        #endregion
    }
}
