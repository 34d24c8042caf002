/*
 * A selected weight set, matched to its items by WSNumber, with its certificate number, issue and
 * due dates, lab, descriptions and classification fields. SelectionOrder and IsPrimary record
 * where it stands among selected sets, and Weights starts as an empty set.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class SelectedWeightSet
    {
        public SelectedWeightSet()
        {
            Weights = new HashSet<WeightSetItem>();
        }

        public string WSNumber { get; set; }
        public string CertNumber { get; set; }
        public DateTime Issued { get; set; }
        public DateTime CalibrationDue { get; set; }
        public string CalibrationLab { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public short? Order { get; set; }
        public string Type { get; set; }
        public string Class { get; set; }
        public string System { get; set; }
        public int SelectionOrder { get; set; }
        public bool IsPrimary { get; set; }


        public virtual ICollection<WeightSetItem> Weights { get; set; }
    }
}
