using System;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates
{
    /// <summary>
    /// Why the method selection leaves tests out, printed on the certificate: a reason (with an
    /// explanation) for no dynamic eccentricity test, for no dynamic reproducibility test and for not
    /// calibrating every conveyor statically. A reason is required while its test is left out on some
    /// conveyor of the test plan (the static one also while no static calibration is chosen; a sum
    /// scale conveyor is never tested statically, so it asks for none); the open reason (Other) needs
    /// an explanation and is refused when the project disables open remarks.
    /// </summary>
    public class MethodSelectionCertificateRemarks : DomainAggregateRoot<Guid>
    {
        private MethodSelectionCertificateRemarks()
        {
        }

        public NoEccentricityTestReason EccentricityTestReason { get; private set; }

        public string EccentricityTestReasonExplanation { get; private set; }

        public NoReproducibilityTestReason ReproducibilityTestReason { get; private set; }

        public string ReproducibilityTestReasonExplanation { get; private set; }

        public NotAllConveyorsSelectedReason NotAllConveyorsSelectedReason { get; private set; }

        public string NotAllConveyorsSelectedReasonExplanation { get; private set; }

        public static Result<MethodSelectionCertificateRemarks, IValidationState> Create(
            MethodSelectionCertificateRemarksCandidate candidate, TestPlanMatrix testPlanMatrix, CalibrationServicesEssence services) =>
            Validate(candidate, testPlanMatrix, services)
                .Map(() =>
                {
                    var remarks = new MethodSelectionCertificateRemarks { Id = Guid.NewGuid() };
                    remarks.Apply(candidate);
                    return remarks;
                });

        public Result<Unit, IValidationState> Update(
            MethodSelectionCertificateRemarksCandidate candidate, TestPlanMatrix testPlanMatrix, CalibrationServicesEssence services) =>
            Validate(candidate, testPlanMatrix, services).Tap(() => Apply(candidate));

        /// <summary>
        /// After the method selection changed: the reason (and explanation) of each test that is now
        /// done everywhere is dropped; the others stay.
        /// </summary>
        public Result<Unit, IValidationState> ClearReasonsOnMethodSelectionChange(TestPlanMatrix testPlanMatrix, CalibrationServicesEssence services)
        {
            if (testPlanMatrix == null) throw new ArgumentNullException(nameof(testPlanMatrix));
            if (services == null) throw new ArgumentNullException(nameof(services));

            if (!EccentricityReasonNeeded(testPlanMatrix))
            {
                EccentricityTestReason = null;
                EccentricityTestReasonExplanation = null;
            }

            if (!ReproducibilityReasonNeeded(testPlanMatrix))
            {
                ReproducibilityTestReason = null;
                ReproducibilityTestReasonExplanation = null;
            }

            if (!NotAllConveyorsReasonNeeded(testPlanMatrix, services))
            {
                NotAllConveyorsSelectedReason = null;
                NotAllConveyorsSelectedReasonExplanation = null;
            }

            return ValidationStateBuilder.Pure();
        }

        public static Result<Unit, IValidationState> Validate(
            MethodSelectionCertificateRemarksCandidate candidate, TestPlanMatrix testPlanMatrix, CalibrationServicesEssence services)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (testPlanMatrix == null) throw new ArgumentNullException(nameof(testPlanMatrix));
            if (services == null) throw new ArgumentNullException(nameof(services));

            return ValidationStateBuilder.Pure()
                .AppendErrors(ValidateRemark(candidate.EccentricityTestReason, candidate.EccentricityTestReasonExplanation,
                    EccentricityReasonNeeded(testPlanMatrix), candidate.OpenRemarksDisabled, NoEccentricityTestReason.Create,
                    NoEccentricityTestReason.Other, nameof(EccentricityTestReason), nameof(EccentricityTestReasonExplanation),
                    MethodSelectionCertificateRemarksErrors.DynamicEccentricityReasonRequired))
                .AppendErrors(ValidateRemark(candidate.ReproducibilityTestReason, candidate.ReproducibilityTestReasonExplanation,
                    ReproducibilityReasonNeeded(testPlanMatrix), candidate.OpenRemarksDisabled, NoReproducibilityTestReason.Create,
                    NoReproducibilityTestReason.Other, nameof(ReproducibilityTestReason), nameof(ReproducibilityTestReasonExplanation),
                    MethodSelectionCertificateRemarksErrors.DynamicReproducibilityReasonRequired))
                .AppendErrors(ValidateRemark(candidate.NotAllConveyorsSelectedReason, candidate.NotAllConveyorsSelectedReasonExplanation,
                    NotAllConveyorsReasonNeeded(testPlanMatrix, services), candidate.OpenRemarksDisabled, NotAllConveyorsSelectedReason.Create,
                    NotAllConveyorsSelectedReason.Other, nameof(NotAllConveyorsSelectedReason), nameof(NotAllConveyorsSelectedReasonExplanation),
                    MethodSelectionCertificateRemarksErrors.StaticCalibrationReasonRequired));
        }

        private static bool EccentricityReasonNeeded(TestPlanMatrix matrix) =>
            matrix.LaneConfigurationList.SelectMany(l => l.ConveyorConfigurationList).Any(c => !c.ConfigureDynamicEccentricity);

        private static bool ReproducibilityReasonNeeded(TestPlanMatrix matrix) =>
            matrix.LaneConfigurationList.SelectMany(l => l.ConveyorConfigurationList).Any(c => !c.ConfigureDynamicReproducibility);

        private static bool NotAllConveyorsReasonNeeded(TestPlanMatrix matrix, CalibrationServicesEssence services) =>
            !services.StaticCalibration ||
            matrix.LaneConfigurationList.SelectMany(l => l.ConveyorConfigurationList).Any(c => !c.SumScale && !c.ConfigureStaticEccentricity);

        private static Result<Unit, IValidationState> ValidateRemark<T>(string reason, string explanation, bool needed,
            bool openRemarksDisabled, Func<string, Result<T, IValidationState>> create, T other, string reasonName,
            string explanationName, Func<string, ValidationError> required)
            where T : EnumTypeValueObject<T>
        {
            if (string.IsNullOrWhiteSpace(reason))
                return ValidationStateBuilder.Pure().AppendErrorIf(needed, required(reasonName));

            var created = create(reason);
            if (created.IsFailure)
                return created.AsUnit();

            var open = created.Value == other;
            return ValidationStateBuilder.Pure()
                .AppendErrorIf(open && openRemarksDisabled, MethodSelectionCertificateRemarksErrors.OpenRemarksNotAllowed(reasonName))
                .AppendErrorIf(open && !openRemarksDisabled && string.IsNullOrWhiteSpace(explanation),
                    MethodSelectionCertificateRemarksErrors.ReasonExplanationRequired(explanationName));
        }

        private static T ToReason<T>(string reason, Func<string, Result<T, IValidationState>> create) where T : class =>
            string.IsNullOrWhiteSpace(reason) ? null : create(reason).Match(x => x, _ => null);

        private void Apply(MethodSelectionCertificateRemarksCandidate candidate)
        {
            EccentricityTestReason = ToReason(candidate.EccentricityTestReason, NoEccentricityTestReason.Create);
            EccentricityTestReasonExplanation = candidate.EccentricityTestReasonExplanation;
            ReproducibilityTestReason = ToReason(candidate.ReproducibilityTestReason, NoReproducibilityTestReason.Create);
            ReproducibilityTestReasonExplanation = candidate.ReproducibilityTestReasonExplanation;
            NotAllConveyorsSelectedReason = ToReason(candidate.NotAllConveyorsSelectedReason, NotAllConveyorsSelectedReason.Create);
            NotAllConveyorsSelectedReasonExplanation = candidate.NotAllConveyorsSelectedReasonExplanation;
        }
    }
}
