using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest;

namespace PRIRONOR.Certificates.PPM.Models.SystemPartInfo
{
  /// <summary>
  /// Every subtype stored in a part list must appear here or XmlSerializer will reject it; add new
  /// subtypes to this list.
  /// </summary>
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  [XmlInclude( typeof( SystemPartInfo ) )]
  [XmlInclude( typeof( SystemPartInfoModel ) )]
  [XmlInclude( typeof( SystemPartInfoHousing ) )]
  [XmlInclude( typeof( SystemPartInfoSoftware ) )]
  [XmlInclude( typeof( SystemPartInfoTOC ) )]
  [XmlInclude( typeof( SystemPartInfoTOCSelect ) )]
  [XmlInclude( typeof( SystemPartInfoReference ) )]
  [XmlInclude( typeof( SystemPartInfoSensorUnderTest.SystemPartInfoSensorUnderTest ) )]
  [XmlInclude( typeof( SystemPartInfoSensorUnderTest4000TOC ) )]
  [XmlInclude( typeof( SystemPartInfoSensorUnderTest4000TOCe ) )]
  [XmlInclude( typeof( SystemPartInfoSensorUnderTest450TOC ) )]
  [XmlInclude( typeof( SystemPartInfoSensorUnderTest5000TOC ) )]
  [XmlInclude( typeof( SystemPartInfoSensorUnderTest5000TOCe ) )]
  [XmlInclude( typeof( SystemPartInfoSensorUnderTest5000TOCi ) )]
  [XmlInclude( typeof( SystemPartInfoSensorUnderTest6000TOCi ) )]
  [XmlInclude( typeof( SystemPartInfoTransmitterUnderTest.SystemPartInfoTransmitterUnderTest ) )]
  [XmlInclude( typeof( SystemPartInfoTransmitterUnderTest5000TOC ) )]
  [XmlInclude( typeof( SystemPartInfoTransmitterUnderTest5000TOCe ) )]
  public class SystemPartInfoBase
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    /// <summary>
    /// Gets or sets the name of the system part
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the section of the certificate the system part information is shown
    /// </summary>
    public string Section { get; set; }
  }

  #region SystemPartInfoHousing

  /// <summary>
  /// Housing part; tag and sensor location extend model, part and serial numbers.
  /// </summary>
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class SystemPartInfoHousing : SystemPartInfoBase
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    /// <summary>
    /// Gets or sets the model of the system part
    /// </summary>
    public string Model { get; set; }

    /// <summary>
    /// Gets or sets the part number of the system part
    /// </summary>
    public string PartNumber { get; set; }

    /// <summary>
    /// Gets or sets the serial number of the system part
    /// </summary>
    public string SerialNumber { get; set; }

    #region Properties added 08/28/2018

    /// <summary>
    /// Gets or sets the tag of the system part
    /// </summary>
    public string Tag { get; set; }

    /// <summary>
    /// Gets or sets the location of sensor
    /// </summary>
    public string SensorLocation { get; set; }
    #endregion
  }

  #endregion

  #region SystemPartInfoModel

  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class SystemPartInfoModel : SystemPartInfoBase
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    /// <summary>
    /// Gets or sets the model of the system part
    /// </summary>
    public string Model { get; set; }

    /// <summary>
    /// Gets or sets the serial number of the system part
    /// </summary>
    public string SerialNumber { get; set; }
  }

  #endregion

  #region SystemPartInfoReference

  /// <summary>
  /// Reference part; calibration dates are nullable so they can stay unset.
  /// </summary>
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class SystemPartInfoReference : SystemPartInfoBase
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    /// <summary>
    /// Gets or sets the model of the system part
    /// </summary>
    public string Model { get; set; }

    /// <summary>
    /// Gets or sets the part number of the system part
    /// </summary>
    public string PartNumber { get; set; }

    /// <summary>
    /// Gets or sets the serial number of the system part
    /// </summary>
    public string SerialNumber { get; set; }

    /// <summary>
    /// Gets or sets the last calibration date
    /// </summary>
    public DateTime? LastCalibrated { get; set; }

    /// <summary>
    /// Gets or sets the calibration due date
    /// </summary>
    public DateTime? CalibrationDue { get; set; }

  }

  #endregion

  #region SystemPartInfoSoftware

  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class SystemPartInfoSoftware : SystemPartInfoBase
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

    /// <summary>
    /// Gets or sets the software revision
    /// </summary>
    public string SoftwareVersion { get; set; }

  }

  #endregion

  #region SystemPartInfoTOC
  /// <summary>
  /// TOC part with nullable manufacturing date and lot number.
  /// </summary>
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class SystemPartInfoTOC : SystemPartInfoBase
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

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
}
