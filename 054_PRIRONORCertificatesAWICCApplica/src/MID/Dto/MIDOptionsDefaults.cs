/*
 * Carries read-only string lists for approval numbers, frequencies, MID types, power supplies,
 * temperature limits, verification results and weight cells, together with technician info, a unit
 * of measure, test result rows and three single default strings.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto
{
    public class MIDOptionsDefaults
    {
        public TechnicianInfoDto TechnicianInfo { get; set; }

        public string UnitOfMeasure { get; set; }

        public IReadOnlyCollection<string> MIDApprovalNumbers { get; set; }
        public IReadOnlyCollection<string> MIDFrequencies { get; set; }
        public IReadOnlyCollection<string> MIDTypes { get; set; }
        public IReadOnlyCollection<string> MIDPowerSupplies { get; set; }
        public IReadOnlyCollection<string> TemperatureLimits { get; set; }
        public IReadOnlyCollection<string> VerificationsResults { get; set; }
        public IReadOnlyCollection<string> WeightCells { get; set; }

        /// <summary>
        /// Uses the same MIDTestItemDto row type as MIDOptionsDto.TestResultsList, so both hold
        /// rows of one shape.
        /// </summary>
        public IReadOnlyCollection<MIDTestItemDto> TestResultsList { get; set; }

        public string ConformityMIDType { get; set; }
        public string ConformityWeightCell { get; set; }
        public string HMISoftwareVersion { get; set; }
    }
}
