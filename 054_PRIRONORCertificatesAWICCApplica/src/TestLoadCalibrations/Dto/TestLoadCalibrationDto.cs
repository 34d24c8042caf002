/*
 * Holds one test load calibration as plain properties with no logic: identity, nominal and
 * reference weights, uncertainty, test status flags, units and NAWI instrument details.
 */
using System.Collections.Generic;

using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto
{
    public class TestLoadCalibrationDto
    {
        /// <summary>
        /// The private setter lets outside code read this value but not assign it.
        /// </summary>
        public string TestLoadId { get; private set; }
        public string Name { get; private set; }
        public TestLoadDto NominalWeight { get; set; }
        public decimal NominalGrossWeight { get; set; }
        /// <summary>
        /// Nullable, so it can be left unset, while the other decimals default to zero.
        /// </summary>
        public decimal? ReferenceWeightsTestLoad { get; set; }
        public bool UseNonAWIControlInstrument { get; private set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public IEnumerable<WeightId> WeightIds { get; set; }
        public decimal ReferenceNetWeight { get; set; }
        public decimal ReferenceGrossWeight { get; set; }
        public decimal MeasurementUncertainty {get; set;}
        public bool IsManualEntry {get; set; }
        public bool TestSentToAWI {get; set;}
        public bool TestResultsCollected {get; set; }
        public string TestUnitOfMeasure { get; set; }
        public string AWIUnitOfMeasure { get; set; }
        public string NAWISerialNumber {get; set;}
        public string NAWIManufacturer { get; set; }
        public string NAWIModel { get; set; }
    }
}
