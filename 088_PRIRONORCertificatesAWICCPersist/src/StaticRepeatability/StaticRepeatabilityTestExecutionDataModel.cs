/*
 * Wraps the indications recorded during a static repeatability test.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability
{
    [Serializable]
    public class StaticRepeatabilityTestExecutionDataModel
    {
        public IReadOnlyCollection<StaticRepeatabilityTestIndicationDataModel>? Indications { get; set; }
    }
}
