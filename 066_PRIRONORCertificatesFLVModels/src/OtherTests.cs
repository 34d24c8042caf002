/*
 * Holds the other-tests answers: a method, a list of tare accuracy entries, nullable pass/fail
 * answers that are null when unset, and free text. ClearTest wipes the answers but keeps the tare
 * entries themselves.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.FLV.Models
{
    [Serializable]
    public class OtherTests
    {
        public FlvTestMethod? Method { get; set; }

        public List<TareAccuracy> TareAccuracies { get; set; }

        public OptionalPassFail? StabilityOfEquilibrium { get; set; }

        public OptionalPassFail? PrintBelowCapacity { get; set; }

        public OptionalPassFail? PriceComputing { get; set; }

        public OptionalPassFail? TicketConformity { get; set; }

        public OptionalPassFail? Discrimination { get; set; }

        public OptionalPassFail? TicketMatch { get; set; }

        public OptionalPassFail? CancellationOfArticles { get; set; }

        public OptionalPassFail? NonWeighedArticles { get; set; }

        public OptionalPassFail? MinSensivitiy { get; set; }

        public string AdditionalTestPerformed { get; set; }

        public void ClearTest()
        {
            // A null list is skipped; otherwise each entry is cleared in place, so the list keeps
            // its count and each entry keeps its OrderId.
            if (TareAccuracies != null) 
            {
                foreach (TareAccuracy tare in TareAccuracies)
                    tare.ClearTest();
            }
            StabilityOfEquilibrium = null;
            PrintBelowCapacity = null;
            PriceComputing = null;
            TicketConformity = null;
            Discrimination = null;
            TicketMatch = null;
            CancellationOfArticles = null;
            NonWeighedArticles = null;
            MinSensivitiy = null;
            // Set to an empty string, not null, unlike the nullable answers above.
            AdditionalTestPerformed = string.Empty;
        }
    }
}
