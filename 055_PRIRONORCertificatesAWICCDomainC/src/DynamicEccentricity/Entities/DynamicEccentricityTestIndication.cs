/*
 * Represents one dynamic eccentricity indication: a base AWI indication extended with a measured
 * error and a pass, warning, fail or not-applicable result. Create and Validate pass the candidate
 * to AwiccTestIndication with the dynamic test type. Validate also raises an alert when the value
 * lies outside ±5% of the reference weight, and it adds a resolution check. ConfirmValue runs the
 * base confirmation and, only when that succeeds, calls CalculateResults. CalculateResults derives
 * Error from the original value and the reference weight, then classifies it against the maximum
 * permissible error.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Entities
{
    public class DynamicEccentricityTestIndication : AwiccTestIndication
    {
        #region Properties
        public decimal Error { get; private set; }
        public TestResult Result { get; private set; }
        #endregion

        #region Constructor
        protected DynamicEccentricityTestIndication(AwiccTestIndication indication)
            : base(indication)
        { }
        #endregion

        #region Factory Method
        /// <summary>
        /// A null candidate throws instead of returning a validation error. If the base Create
        /// fails, its errors are returned and no instance is built.
        /// </summary>
        public static Result<DynamicEccentricityTestIndication, IValidationState> Create(
            DynamicEccentricityTestIndicationCandidate candidate,
            int conveyorNumber,
            IAWIIndicationService indicationService
        ) => ValidationStateBuilder
            .Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
            .Bind(_ => AwiccTestIndication
                .Create(candidate, conveyorNumber, indicationService, AwiccTestType.Dynamic, false)
                .Map(indication => new DynamicEccentricityTestIndication(indication)));
        #endregion

        #region Validation Method
        /// <summary>
        /// Two parts are passed to Combine: the base indication checks with the 5% alert errors
        /// appended, and the resolution check for the USB or non-USB source.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(
            DynamicEccentricityTestIndicationCandidate candidate,
            decimal referenceWeight,
            int conveyorNumber,
            bool isUSBSource,
            IAWIIndicationService indicationService
        ) => ValidationStateBuilder.Combine(
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Check(_ => AwiccTestIndication
                    .Validate(candidate, conveyorNumber, indicationService, false)
                    .AppendErrors(AlertNotWithin5PercentTestLoadValue(candidate.Value, candidate.Id, referenceWeight)))
                .AsUnit(),
            AwiccTestIndication.ValidateResolution(isUSBSource, candidate, conveyorNumber, indicationService),
            ValidationStateBuilder.Ignore);
        
        /// <summary>
        /// With a test load of 100, any value from 95 to 105 inclusive returns an empty collection.
        /// A value of 105.01 or 94.99 returns a single error naming the "Value" field and the
        /// indication id.
        /// </summary>
        internal static ValidationErrorCollection AlertNotWithin5PercentTestLoadValue(
            decimal value,
            Guid indicationId,
            decimal testLoad
        )
        {
            // alerta if (valor > 1,05i81 mom valor < 0,95i81)
            if (value > 1.05m * testLoad || value < 0.95m * testLoad)
            {
                return ValidationErrorCollection.Empty
                    .WithError(Common.ValidationMessages.IndicationErrors
                        .NotWithin5PercentTestLoadValue("Value", indicationId));
            }
            return ValidationErrorCollection.Empty;
        }
        #endregion

        #region Business Methods
        /// <summary>
        /// Error is set even when Result becomes NA. With a reference of 100 and an mpe of 0.5, an
        /// original value of 100.3 gives 0.3 and Passed, 100.5 gives Warning, and 99.4 gives -0.6
        /// and Failed.
        /// </summary>
        public void CalculateResults(decimal? mpe, decimal referenceWeight, string automaticWeighingType)
        {
            // Error = Valor da Pesagem – Peso de Referência
            Error = Value.OriginalValue - referenceWeight;

            // A missing mpe or the Checkweigher weighing type skips classification.
            if (!mpe.HasValue || automaticWeighingType == AutomaticWeighingType.Checkweigher.Name)
            {
                Result = TestResult.NA;
                return;
            }

            Result = Math.Abs(Error) == mpe.Value
                ? TestResult.Warning
                : Math.Abs(Error) < mpe.Value
                    ? TestResult.Passed
                    : TestResult.Failed;
        }

        /// <summary>
        /// Because Tap runs only on success, a failed confirmation leaves Error and Result at their
        /// previous values.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmValue(
            decimal value,
            int conveyorNumber,
            IAWIIndicationService indicationService,
            decimal? mpe,
            decimal referenceValue,
            string automaticWeighingType
        ) => base.ConfirmValue(value, conveyorNumber, indicationService, false)
                .Tap(() => CalculateResults(mpe, referenceValue, automaticWeighingType));
        #endregion
    }
}
