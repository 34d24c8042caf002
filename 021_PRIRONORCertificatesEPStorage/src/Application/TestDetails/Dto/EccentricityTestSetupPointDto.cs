/*
 * One eccentricity test point: the load applied, whether tare is used, and the readings taken. The
 * readings collection starts empty rather than null.
 */
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.EP.Application.TestMethods.Dto;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class EccentricityTestSetupPointDto
    {
        public TestLoadDto TestLoad { get; init; }
        public bool UseTare { get; init; }
        public Collection<EccentricityTestSetupReadingDto> Readings { get; init; } = new();
    }
}
