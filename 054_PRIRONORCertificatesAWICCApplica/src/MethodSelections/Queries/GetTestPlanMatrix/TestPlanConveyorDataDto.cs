/*
 * Holds six flags for one conveyor of the test plan matrix, one for each static or dynamic test
 * kind, filled by mapping a TestPlanConveyorConfiguration.
 */
using System;
namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix
{
    public class TestPlanConveyorDataDto
    {
        public Boolean ConfigureStaticRepeatability { get; set; }
        public Boolean ConfigureStaticEccentricity { get; set; }
        public Boolean ConfigureStaticEOI { get; set; }
        public Boolean ConfigureDynamicRepeatability { get; set; }
        public Boolean ConfigureDynamicEccentricity { get; set; }
        public Boolean ConfigureDynamicReproducibility { get; set; }
    }
}
