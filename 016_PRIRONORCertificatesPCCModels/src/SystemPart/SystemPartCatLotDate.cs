/*
 * Describes a system part by catalog, lot number and an optional expiration date, on top of the
 * shared Name and Section.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartCatLotDate : SystemPartInfoBase
    {
        public SystemPartCatLotDate()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Catalog { get; set; }

        public string LotNumber { get; set; }

        /// <summary>
        /// Null means no date is recorded. XmlSerializer writes a null nullable value as an xsi:nil
        /// element.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
    }
}
