/*
 * The repeatability point: optional tare and smallest net weight, the tare vessel used, the test
 * load, and the repeated readings. The readings collection starts empty rather than null.
 */
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class RepeatabilityTestSetupPointDto
    {
        public RangedNumeric? Tare { get; init; }
        public RangedNumeric? SmallestNetWeight { get; init; }
        public TareVesselSetupDto TareVessel { get; init; }
        public TestLoadDto TestLoad { get; init; }

        public Collection<TestSetupReadingDto> Readings { get; init; } = new();
    }
}
