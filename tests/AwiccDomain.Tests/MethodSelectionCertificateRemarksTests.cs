using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The method selection's certificate remarks for a device of one lane with a weighing conveyor and a
    /// sum scale, static calibration chosen.
    /// </summary>
    public class MethodSelectionCertificateRemarksTests
    {
        private static readonly CalibrationServicesEssence Services =
            CalibrationServicesEssence.Create(new CalibrationServicesCandidate { DynamicCalibration = true, StaticCalibration = true });

        private static TestPlanMatrix Plan() =>
            TestPlanMatrix.Create(DeviceDescriptor.Create(AutomaticWeighingType.Checkweigher, 1, ConveyorsList.Create(new[]
            {
                new ConveyorCandidate { Number = 1, Length = 1m, InstrumentType = "SingleRange", SumScale = false,
                    Ranges = new[] { new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.1m, E = 0.1m } } },
                new ConveyorCandidate { Number = 2, Length = 1m, InstrumentType = "SingleRange", SumScale = true,
                    Ranges = new[] { new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.1m, E = 0.1m } } }
            }).Value));

        /// <summary> Every test on every conveyor (the sum scale is never tested statically). </summary>
        private static TestPlanMatrix FullPlan()
        {
            var plan = Plan();
            plan.SetTestPlanMatrixDefaults(new TestMethodsCandidate { LaneTestLoad = 1, ConveyorTestLoad = 1 },
                new CalibrationServicesCandidate { DynamicCalibration = true, StaticCalibration = true });
            plan.SetDynamicEccentricityConfiguration(true);
            plan.SetDynamicReproducibilityConfiguration(true);
            return plan;
        }

        private static List<string> Codes<T>(Result<T, IValidationState> result) => result.Error.ToErrors().Select(x => x.ErrorCode).ToList();

        [Fact]
        public void A_reason_is_required_for_each_test_left_out_and_none_once_every_conveyor_runs_them()
        {
            var none = new MethodSelectionCertificateRemarksCandidate();

            Assert.Equal(new[]
                {
                    MethodSelectionCertificateRemarksErrors.DynamicEccentricityReasonRequiredCode,
                    MethodSelectionCertificateRemarksErrors.DynamicReproducibilityReasonRequiredCode,
                    MethodSelectionCertificateRemarksErrors.StaticCalibrationReasonRequiredCode
                },
                Codes(MethodSelectionCertificateRemarks.Create(none, Plan(), Services)));
            Assert.True(MethodSelectionCertificateRemarks.Create(none, FullPlan(), Services).IsSuccess);
            Assert.Equal(new[] { MethodSelectionCertificateRemarksErrors.StaticCalibrationReasonRequiredCode },
                Codes(MethodSelectionCertificateRemarks.Create(none, FullPlan(), CalibrationServicesEssence.Create())));
        }

        [Fact]
        public void The_open_reason_needs_an_explanation_is_refused_when_open_remarks_are_disabled_and_unknown_reasons_are_refused()
        {
            var open = new MethodSelectionCertificateRemarksCandidate { ReproducibilityTestReason = "Other" };

            Assert.Equal(new[] { MethodSelectionCertificateRemarksErrors.ReasonExplanationRequiredCode },
                Codes(MethodSelectionCertificateRemarks.Create(open, FullPlan(), Services)));
            open.ReproducibilityTestReasonExplanation = "Belt runs continuously";
            Assert.True(MethodSelectionCertificateRemarks.Create(open, FullPlan(), Services).IsSuccess);
            open.OpenRemarksDisabled = true;
            Assert.Equal(new[] { MethodSelectionCertificateRemarksErrors.OpenRemarksNotAllowedCode },
                Codes(MethodSelectionCertificateRemarks.Create(open, FullPlan(), Services)));
            Assert.True(MethodSelectionCertificateRemarks.Create(
                new MethodSelectionCertificateRemarksCandidate { NotAllConveyorsSelectedReason = "Raining" }, FullPlan(), Services).IsFailure);
        }

        [Fact]
        public void A_changed_method_selection_drops_only_the_reasons_of_tests_now_run_everywhere()
        {
            var remarks = MethodSelectionCertificateRemarks.Create(new MethodSelectionCertificateRemarksCandidate
            {
                EccentricityTestReason = "PhysicalGuides",
                ReproducibilityTestReason = "StartStopMode",
                NotAllConveyorsSelectedReason = "ConveyorsInaccessible"
            }, Plan(), Services).Value;
            var plan = Plan();
            plan.SetDynamicEccentricityConfiguration(true);

            Assert.True(remarks.ClearReasonsOnMethodSelectionChange(plan, Services).IsSuccess);

            Assert.Null(remarks.EccentricityTestReason);
            Assert.Same(NoReproducibilityTestReason.StartStopMode, remarks.ReproducibilityTestReason);
            Assert.Same(NotAllConveyorsSelectedReason.ConveyorsInaccessible, remarks.NotAllConveyorsSelectedReason);
        }
    }
}
