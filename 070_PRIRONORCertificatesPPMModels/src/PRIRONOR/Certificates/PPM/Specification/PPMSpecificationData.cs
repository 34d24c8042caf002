/*
 * Wraps specification data that is round-tripped through the ARM service. StoreLastSpecification
 * remembers a service record, and Save writes this object as XML into that record's Data and sends
 * it. Keeping the record between saves lets later saves reuse it instead of starting from a new
 * Specification.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;

namespace PRIRONOR.Certificates.PPM.Specification
{
  [DebuggerDisplay(DebuggerExtensions.DebuggerDisplay)]
  [Serializable]
  [XmlInclude(typeof(PPMSpecDataCustomer))]
  public class PPMSpecificationData : IPPMSpecificationData
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    #region Constructors

    public PPMSpecificationData()
    {
    }

    #endregion

    #region Properties

    [XmlIgnore]
    [MustWire]
    public IArmService ArmService { get; set; }

    /// <summary>
    /// Because it has no setter, XmlSerializer skips this property, and it always reports the same
    /// value.
    /// </summary>
    public string Version => "1.0.0.0";

    /// <summary>
    /// Set to false by PPMCertificate.Resume.
    /// </summary>
    public bool ShouldUse { get; set; }

    public string DeviceClass { get; set; }

    public string DeviceUnitOfMeasure { get; set; }

    [XmlIgnore]
    private Common.ArmService.Specification _specification;

    [DoNotWire]
    public PPMSpecDataCustomer CustomerData { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Remember specification for future save
    /// </summary>
    public void StoreLastSpecification(Common.ArmService.Specification specification)
    {
      _specification = specification;
    }

    public void Save()
    {
      // With no remembered record, as on a first save, a new empty Specification is filled and
      // sent.
      Common.ArmService.Specification specification = this._specification ?? new Common.ArmService.Specification();

      specification.Data = this.XmlSerialize<IPPMCertificate>().ToString();

      this.ArmService.SaveSpecification( specification );
       
      //update specification info with latest info (i.e. revision)
      //Since certificate is not loaded from ARM site, we need to update spec with latest revision info, in order to avoid overwriting it
      this._specification = specification;
    }

    public void VerifyChanges( INotifyPropertyChanged viewModel )
    {
      bool? changed = null;
      if ( changed != null && changed.Value )
      {
        this.ShouldUse = false;
      }
    }

    #endregion
  }
}
