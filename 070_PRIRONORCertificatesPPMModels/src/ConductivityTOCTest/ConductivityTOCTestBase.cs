/*
 * Shared base for the conductivity and TOC test models, letting XmlSerializer handle each listed
 * subclass wherever this base type is declared.
 */
#pragma warning disable 1591

namespace PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest
{
    using PRIRONOR.Certificates.Common.Diagnostics;
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// XmlSerializer rejects a derived type it was not told about, so any new subclass stored
    /// through this base needs its own XmlInclude entry here.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(ConductivityTOCTest_4000TOC))]
    [XmlInclude(typeof(ConductivityTOCTest_4000TOCe))]
    [XmlInclude(typeof(ConductivityTOCTest_450TOC))]
    [XmlInclude(typeof(ConductivityTOCTest_5000TOC))]
    [XmlInclude(typeof(ConductivityTOCTest_5000TOCe))]
    [XmlInclude(typeof(ConductivityTOCTest_5000TOCi))]
    [XmlInclude(typeof(ConductivityTOCTest_6000TOCi))]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ConductivityTOCTestBase
    {
        [DebuggerHidden()]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(); }
        }
    }
}
#pragma warning restore 1591
