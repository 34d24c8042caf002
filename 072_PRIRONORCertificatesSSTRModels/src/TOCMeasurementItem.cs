/*
 * One TOC measurement item for instruments that record a conductivity value, a list of readings,
 * an average value and a material.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.SSTR.Models
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TOCMeasurementItem : TOCMeasurementItemBase
    {
        [DebuggerHidden]
        string DebuggerDisplay { get { return this.GetDebuggerDisplay(); } }

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay ConductivityValue { get; set; } = new DecimalNumberDisplay();

        [XmlArray("Readings")]
        [XmlArrayItem("ReadingItem")]
        public List<ReadingItem> Readings = new List<ReadingItem>();

        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public DecimalNumberDisplay AverageValue { get; set; } = new DecimalNumberDisplay();

        public string Material { get; set; }
    }
}
