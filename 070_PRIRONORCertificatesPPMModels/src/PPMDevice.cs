using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.PPM.Models
{
  /// <summary>
  /// Device data shown on the certificate; the raw remote record is held in StoredDevice but never
  /// serialized.
  /// </summary>
  [DebuggerDisplay(DebuggerExtensions.DebuggerDisplay)]
  [Serializable]
  public class PPMDevice : IPPMDevice
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();


    #region Constructors

    public PPMDevice()
    {
    }

    #endregion

    #region Properties

    [XmlIgnore]
    [MustWire]
    public ITypeMapper Mapper { get; set; }

    /// <summary>
    /// Not written to XML, so a deserialized device has no stored record until Initialize is called
    /// again.
    /// </summary>
    [XmlIgnore]
    [DoNotWire]
    public Device StoredDevice { get; set; }

    /// <summary>
    /// Gets or sets the model
    /// </summary>
    public string Model { get; set; }

    public string ModelType { get; set; }

    public string Manufacturer { get; set; }

    public string SerialNumber { get; set; }

    public string TerminalAssetNumber { get; set; }

    public string TerminalModel { get; set; }

    public string TerminalSerialNumber { get; set; }

    /// <summary>
    /// Gets or sets the asset number
    /// </summary>
    public string AssetNumber { get; set; }

    #region Properties Added 08/27/2018

    /// <summary>
    /// Gets or sets the alternate name of the model
    /// </summary>
    public string AlternateModelName { get; set; }

    /// <summary>
    /// Gets or sets the alternate ID of the asset
    /// </summary>
    public string AlternateAssetID { get; set; }

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Only stores the remote record; no certificate fields are copied from it.
    /// </summary>
    public void Initialize( Device device )
    {
      this.StoredDevice = device;
    }

    /// <summary>
    /// Kept empty so that loading a specification leaves device fields untouched.
    /// </summary>
    public void ApplySpecification( IPPMSpecificationData specification )
    {
      //No special action required on specification load.
    }
    #endregion
  }
}
