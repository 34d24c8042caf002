/*
 * Carries one conveyor's row of the test plan matrix. It holds the device facts next to six test
 * options, each with its own lock flag. The setters let the lock service swap the option wrappers
 * after mapping.
 */
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix
{
    public class TestPlanConveyorConfigurationDto
    {
        public int ConveyorNumber { get; set; }

        public decimal Length { get; set; }

        public string LengthUnitOfMeasure { get; set; }

        public string InstrumentType { get; set; }

        public IReadOnlyCollection<decimal> RangeMaxCapacities { get; set; }

        /// <summary>
        /// When static calibration is off, a sum scale keeps its static options locked.
        /// </summary>
        public bool SumScale { get; set; }

        public Lockable<bool> ConfigureStaticRepeatability { get; set; }

        public Lockable<bool> ConfigureStaticEccentricity { get; set; }

        public Lockable<bool> ConfigureStaticEOI { get; set; }

        public Lockable<bool> ConfigureDynamicRepeatability { get; set; }

        public Lockable<bool> ConfigureDynamicEccentricity { get; set; }

        public Lockable<bool> ConfigureDynamicReproducibility { get; set; }
    }
}
