/*
 * Holds the test setups collected for an ACC import, in four lists, one per test kind. Each list
 * starts empty and has only a getter, so callers fill it in place and cannot replace it.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;

namespace PRIRONOR.Certificates.EP.Services.AccImport
{
    public class AccTestSetups
    {
        public IList<RepeatabilityTestSetupDto> RepeatabilityTests { get; } = new List<RepeatabilityTestSetupDto>();

        public IList<EccentricityTestSetupDto> EccentricityTests { get; } = new List<EccentricityTestSetupDto>();

        public IList<LinearityTestSetupDto> LinearityTests { get; } = new List<LinearityTestSetupDto>();

        public IList<SensitivityTestSetupDto> SensitivityTests { get; } = new List<SensitivityTestSetupDto>();
    }
}
