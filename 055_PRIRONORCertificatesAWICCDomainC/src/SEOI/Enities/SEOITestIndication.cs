/*
 * Static-test indication for SEOI that adds an error, an MPE limit and a pass, warning or fail
 * result to the common indication. Create and Validate reuse the common indication rules with the
 * Static test type and a true flag, and Create wraps the built base indication in this subtype.
 * Results come in two steps: CalculateMPE sets the limit from the tolerance service, then
 * CalculateResults compares the error with it. ConfirmValue repeats the second step after a
 * successful confirmation.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Enities
{
    public class SEOITestIndication : AwiccTestIndication
    {
        #region Public Properties

        public decimal Error { get; private set; }

        public TestResult Result { get; private set; }

        public decimal? MPE { get; private set; }

        #endregion Public Properties

        #region Protected Constructors

        /// <summary>
        /// Builds from an already created base indication; Error, Result and MPE keep their
        /// defaults until the calculation methods run.
        /// </summary>
        protected SEOITestIndication(AwiccTestIndication indication) : base(indication)
        {
        }

        #endregion Protected Constructors

        #region Public Methods

        public static Result<SEOITestIndication, IValidationState> Create
            (
            SEOITestIndicationCandidate candidate,
            int conveyorNumber,
            IAWIIndicationService indicationService
            ) => AwiccTestIndication.Create(candidate, conveyorNumber, indicationService, Common.ValueObjects.AwiccTestType.Static, true).Map(indication => new SEOITestIndication(indication));

        public static Result<Unit, IValidationState> Validate
            (
            SEOITestIndicationCandidate candidate,
            int conveyorNumber,
            IAWIIndicationService indicationService
            ) => AwiccTestIndication.Validate(candidate, conveyorNumber, indicationService, true);

        /// <summary>
        /// Overwrites MPE with whatever the service returns, null included; a null MPE makes
        /// CalculateResults report Passed, so run this first for the tolerance to count.
        /// </summary>
        public void CalculateMPE(IAwiccStaticToleranceService toleranceService, decimal testLoadValue, decimal? eValue, string awiccTolerance, string automaticWeighingClass, bool legalCertification, bool legalVerification)
        {
            _ = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));

            MPE = toleranceService.GetTolerance(automaticWeighingClass, awiccTolerance, testLoadValue, eValue, legalCertification, legalVerification);
        }

        public void CalculateResults(decimal testLoadValue)
        {
            Error = Value.OriginalValue - testLoadValue;

            // With Error 0.2: MPE 0.5 gives Passed, MPE 0.2 gives Warning, MPE 0.1 gives Failed,
            // and no MPE gives Passed; the equality arm comes before the less-than arm, so hitting
            // the limit exactly is a warning.
            Result = MPE switch
            {
                null => TestResult.Passed,
                var mpe
                when Math.Abs(Error) == mpe => TestResult.Warning,
                var mpe
                when Math.Abs(Error) < mpe => TestResult.Passed,
                var _ => TestResult.Failed
            };
        }

        /// <summary>
        /// Hides the base method; CalculateResults runs only when the base confirmation succeeds,
        /// and it uses whatever MPE is already set.
        /// </summary>
        public new Result<Unit, IValidationState> ConfirmValue(decimal value, int conveyorNumber, IAWIIndicationService indicationService, decimal testLoadValue)
            => base.ConfirmValue(value, conveyorNumber, indicationService, true).Tap(() => CalculateResults(testLoadValue));

        #endregion Public Methods
    }
}
