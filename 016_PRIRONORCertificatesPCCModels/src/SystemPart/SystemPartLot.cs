/*
 * Describes a system part by lot number and an optional manufacturing date.
 */
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.SystemPart
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartLot : SystemPartInfoBase
    {
        public SystemPartLot()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string LotNumber { get; set; }

        /// <summary>
        /// Null means no manufacturing date is recorded.
        /// </summary>
        public DateTime? ManufacturingDate { get; set; }
    }
}
