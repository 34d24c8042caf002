using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models.SystemPartInfo
{
  #region SystemPartInfoTOCSelect

  /// <summary>
  /// A TOC part picked from a list; Values holds every choice offered, Value the chosen one.
  /// </summary>
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class SystemPartInfoTOCSelect : SystemPartInfoBase
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    /// <summary>
    /// Gets or sets the item selected from TOC.sel
    /// </summary>
    public string Value { get; set; }

    /// <summary>
    /// Gets or sets all values found on screen that contains the control
    /// </summary>
    public string[] Values { get; set; }

    /// <summary>
    /// Gets or sets the Date of TOC Manufacturing 
    /// </summary>
    public DateTime? ManufacturingDate { get; set; }

    /// <summary>
    /// Gets or sets the TOC Lot #
    /// </summary>
    public string LotNumber { get; set; }
  }
  #endregion

  #region SystemPartInfo
  /// <summary>
  /// Plain part carrying only part and serial numbers.
  /// </summary>
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class SystemPartInfo : SystemPartInfoBase
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    /// <summary>
    /// Gets or sets the part number of the system part
    /// </summary>
    public string PartNumber { get; set; }

    /// <summary>
    /// Gets or sets the serial number of the system part
    /// </summary>
    public string SerialNumber { get; set; }
  }

  #endregion
}
