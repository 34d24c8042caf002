/*
 * Holds the setup of an SEOI test: the number of test points and the list of loads.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.SEOI
{
    [Serializable]
    public class SEOITestSetupDataModel
    {
        /// <summary>
        /// Stored apart from TestLoadList, and this type does not check that it matches the list's
        /// count.
        /// </summary>
        public int NumberOfTestPoints { get; set; }
        
        public IReadOnlyCollection<SEOITestLoadDataModel>? TestLoadList { get; set; }
    }
}
