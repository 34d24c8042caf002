/*
 * Wraps the indications recorded while an SEOI test runs.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.SEOI
{
    [Serializable]
    public class SEOITestExecutionDataModel
    {
        /// <summary>
        /// Read-only to consumers, and null until any indications have been stored.
        /// </summary>
        public IReadOnlyCollection<SEOITestIndicationDataModel>? Indications { get; set; }
    }
}
