/*
 * Notification raised when the first stage's tests are chosen. It carries which test types to run,
 * the stage calibration date, whether the as-found stage is skipped, and the per-test setups.
 */
using MediatR;
using System;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events
{
    public class FirstStageTestsToPerformSetEvent : INotification
    {
        public bool SkipAsFound { get; init; }
        public DateTimeOffset StageCalibrationDate { get; init; }
        public TestTypes TestsToPerform { get; init; }
        public RepeatabilityTestSetupDto[] Repeatability { get; init; }
        public EccentricityTestSetupDto Eccentricity { get; init; }
        public LinearityTestSetupDto Linearity { get; init; }
        public SensitivityTestSetupDto Sensitivity { get; init; }
    }
}
