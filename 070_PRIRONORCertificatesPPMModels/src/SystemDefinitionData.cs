using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;

namespace PRIRONOR.Certificates.PPM.Models
{
  /// <summary>
  /// System definition sections; lists start empty so callers can add parts without null checks.
  /// </summary>
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class SystemDefinitionData
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    /// <summary>
    /// Gets or sets the first section of system definition - Display name is Analyzer
    /// </summary>
    [XmlArrayItem( "SystemPart" )]
    public List<SystemPartInfoBase> InstrumentType { get; set; } = new List<SystemPartInfoBase>();

    /// <summary>
    /// Gets or sets the second section of system definition - Display name is Analyzer
    /// </summary>
    [XmlArrayItem( "SystemPart" )]
    public List<SystemPartInfoBase> Information { get; set; } = new List<SystemPartInfoBase>();

    /// <summary>
    /// Analyzer location
    /// </summary>
    public string AnalyzerLocation { get; set; }

    /// <summary>
    /// Gets or sets the item within the graduated cylinder section
    /// </summary>
    public string GraduatedCylinder { get; set; }

    /// <summary>
    /// Gets of sets the description of the 'other' item in Analyzer and Gas cylinder section of certificate
    /// </summary>
    public string Other { get; set; }
  }
}
