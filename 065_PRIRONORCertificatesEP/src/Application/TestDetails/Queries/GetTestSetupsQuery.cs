/*
 * MediatR request for the test setups of one certificate stage, answered with one setup details
 * object per test kind plus an initialized flag.
 */
using MediatR;
using PRIRONOR.Certificates.EP.Models.TestDetails;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Queries
{
    public class GetTestSetupsQuery : IRequest<TestSetupsResponse>
    {
        public CertificateStage Stage { get; init; }
    }

    public class TestSetupsResponse
    {
        public bool Initialized { get; init; }
        /// <summary>
        /// Each setup property starts as a new empty details object, so a response that leaves it
        /// unset still holds a non-null value.
        /// </summary>
        public TestSetupDetails<RepeatabilityTestSetupDto> Repeatability { get; init; } = new();
        public TestSetupDetails<EccentricityTestSetupDto> Eccentricity { get; init; } = new();
        public TestSetupDetails<LinearityTestSetupDto> Linearity { get; init; } = new();
        public TestSetupDetails<SensitivityTestSetupDto> Sensitivity { get; init; } = new();

        /// <summary>
        /// Getter-only with an initializer, so every response reports 10 and an object initializer
        /// cannot change it.
        /// </summary>
        public int MaxRepeatabilityTestCount { get; } = 10;
    }
}
