/*
 * Extends an indication with the reason its value changed and a free-text description of that
 * reason.
 */
using System;

namespace PRIRONOR.Certificates.EP.Storage.Models.Common
{
    [Serializable]
    public class HistoricalIndication : Indication
    {
        public ValueChangeReason Reason { get; set; }

        public string ReasonDescription { get; set; }
    }
}
