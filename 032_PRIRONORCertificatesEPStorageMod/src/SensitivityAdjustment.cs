/*
 * Records a note and an adjustment type for a sensitivity adjustment.
 */
using System;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class SensitivityAdjustment
    {
        public string Note { get; set; }
        public AdjustmentType Type { get; set; }
    }
}
