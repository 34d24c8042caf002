/*
 * Notification raised when the second stage's tests are chosen. It carries the test types, the
 * stage calibration date, and the setup of each repeatability, eccentricity, linearity and
 * sensitivity test.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events
{
    public class SecondStageTestsToPerformSetEvent : INotification
    {
        public TestTypes TestsToPerform { get; init; }
        public DateTimeOffset StageCalibrationDate { get; init; }
        public RepeatabilityTestSetupDto[] Repeatability { get; init; }
        public EccentricityTestSetupDto Eccentricity { get; init; }
        public LinearityTestSetupDto Linearity { get; init; }
        public SensitivityTestSetupDto Sensitivity { get; init; }
    }
}
