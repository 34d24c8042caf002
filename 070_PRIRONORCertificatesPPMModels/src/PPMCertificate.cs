/*
 * Drives a PPM certificate around its specification data. LoadDsmDevice builds or refreshes Device
 * and Customer from a device record, then LoadSpecification fetches specification data for that
 * Device and StartCode and pushes it into both. SaveSpecification copies the customer back into
 * that data before saving it. IsResumed, set by Resume and cleared by
 * ResetAfterConfigurationChange, decides whether a load replaces the customer. Serialize and
 * RestoreCertificate move the certificate to and from XML.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using CommonServiceLocator;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Specification;
using PRIRONOR.TypeMapping;
using Device = PRIRONOR.Certificates.PPM.Models.PPMDevice;

namespace PRIRONOR.Certificates.PPM.Models
{
  [DebuggerDisplay(DebuggerExtensions.DebuggerDisplay)]
  [Serializable]
  public partial class PPMCertificate : Certificate, IPPMCertificate
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    #region Constructors

    public PPMCertificate()
    {
      this.InitializeUniqueOptionsToOptionsMapping();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Model version information.
    /// </summary>
    [XmlAttribute( AttributeName = "modelVersion", Namespace = Certificate.EmCertificateNameSpace )]
    public string ModelVersion
    {
      // The value is always recomputed by GetCertificateVersion. The empty setter gives
      // XmlSerializer the public setter it needs to write the attribute, and any value read back
      // from XML is discarded.
      get { return this.GetCertificateVersion(); }
      set { }
    }

    #region Factories

    [XmlIgnore]
    [MustWire]
    public IPPMCustomerFactory CustomerFactory { get; set; }

    [XmlIgnore]
    [MustWire]
    public IPPMDeviceFactory DeviceFactory { get; set; }

    [XmlIgnore]
    [MustWire]
    public IPPMSpecificationDataFactory SpecificationDataFactory { get; set; }

    #endregion

    #region Screen Items

    [XmlIgnore]
    public ITypeMapper Mapper { get; set; }

    /// <summary>
    /// Excluded from the certificate XML, so it is null after construction or deserialization until
    /// LoadSpecification assigns it.
    /// </summary>
    [XmlIgnore]
    [DoNotWire]
    [WireDescendants]
    [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
    public PPMSpecificationData Specification { get; private set; }

    [DoNotWire]
    [WireDescendants]
    [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
    public PPMCustomer Customer { get; set; }

    [DoNotWire]
    [WireDescendants]
    [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
    public Device Device { get; set; }

    [DoNotWire]
    [DebuggerDisplayInclude( Value = "DebuggerDisplay" )]
    public SystemDefinitionData SystemDefinition { get; set; }

    [DoNotWire]
    [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
    public TasksPerformedData TasksPerformed { get; set; }

    [DoNotWire]
    [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
    public Models.CalibrationData.CalibrationDataBase Calibration { get; set; }

    #region Notes

    /// <summary>
    /// Notes that are specific to the maintenance
    /// </summary>
    public string Comments { get; set; }
    #endregion

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Save Specification
    /// </summary>
    public void SaveSpecification()
    {
      // Customer values go into the specification first, so the saved data holds the latest
      // entries. With Specification null, neither step does anything.
      this.StoreSpecificationData();

      this.Specification?.Save();
    }

    /// <summary>
    /// Loads specification
    /// </summary>
    public void LoadSpecification()
    {
      // Replaces any earlier specification, so StartCode must already be registered and Device
      // already loaded.
      this.Specification = this.SpecificationDataFactory.CreateSpecificationData(this.Device, this.StartCode);

      this.Device?.ApplySpecification( this.Specification );
      // A resumed certificate keeps the customer it stored.
      if ( !this.IsResumed )
        this.Customer?.ApplySpecification( this.Specification );
    }

    public void StoreSpecificationData()
    {
      // Nothing is stored before LoadSpecification has set Specification.
      if ( this.Specification == null )
        return;

      // Created on demand so the mapper has a target; an existing CustomerData is reused.
      if ( this.Specification.CustomerData == null )
        this.Specification.CustomerData = this.SpecificationDataFactory.CreateCustomerData();

      if ( this.Customer != null )
        this.Mapper.Map<PPMCustomer, PPMSpecDataCustomer>( this.Customer, this.Specification.CustomerData );
    }

    public override void LoadDsmDevice( Common.ArmService.Device device, bool overwriteCertificateData )
    {
      // With overwrite, a new Device and Customer built from the record replace the current ones.
      // Without it, only the existing Device receives the record and the customer data is kept.
      // Either way, the specification is then reloaded for whichever Device is now set.
      if ( overwriteCertificateData )
      {
        this.Device =
          this.DeviceFactory.CreateDevice( device );
        this.Customer =
          this.CustomerFactory.CreateCustomer( device );
      }
      else
      {
        this.Device?.Initialize( device );
      }

      this.LoadSpecification();
    }

    public override bool DisableScreensOnResume()
    {
      return false;
    }

    /// <summary>
    /// Resume
    /// </summary>
    public override void Resume()
    {
      // IsResumed stops the next LoadSpecification from replacing the customer. Specification is
      // dereferenced here, so a specification must be loaded before Resume is called.
      this.IsResumed = true;
      this.WaterMarkText = null;
      this.Specification.ShouldUse = false;
    }

    public override IEnumerable<Screen> RestoreCertificate()
    {
      IEnumerable<Screen> screensToRemove = Enumerable.Empty<Screen>();

      this.ResetTests();
      // The saved state is deserialized as this runtime type. If that gives no PPMCertificate, the
      // empty sequence is returned and no screen is removed.
      PPMCertificate restoredCertificate = this.RestoredFrom.Deserialize( this.GetType() ) as PPMCertificate;
      if ( restoredCertificate == null )
        return screensToRemove;

      // A left outer join on Name and Option keeps the screens of this certificate that have no
      // match in the restored one. For example, current A/1 and B/1 with restored A/1 only yields
      // B/1. The clones stay independent of the list edited below.
      Screen[] restoredToRemove =
        ( from initialized in this.Screens.BinaryClone()
          join restored in restoredCertificate.Screens
            on new { initialized.Name, initialized.Option } equals new { restored.Name, restored.Option } into gj
          from joined in gj.DefaultIfEmpty()
          where joined == null
          select initialized.BinaryClone() )
        .ToArray();
      screensToRemove = screensToRemove.Concat( restoredToRemove );

      //clean-up this certificate/screen collection because we need to go forward with most recent version of software
      this.Screens.RemoveAll( s => screensToRemove.Any( r => r.Name.Equals( s.Name, StringComparison.InvariantCultureIgnoreCase ) && r.Option == s.Option ) );

      return screensToRemove;
    }

    public override XmlDocument Serialize()
    {
      // The serializer comes from the factory found through the service locator. The XML text
      // gathered in the StringBuilder is then parsed into a new XmlDocument.
      using ( var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<PPMCertificate>() )
      {
        var sb = new StringBuilder();

        using ( var writer = XmlWriter.Create( sb ) )
        {
          serializer.Serialize( writer, this );

          var xml = new XmlDocument();
          xml.LoadXml( sb.ToString() );

          return xml;
        }
      }
    }

    public override void ResetAfterConfigurationChange()
    {
      this.ResetTests();
      this.IsResumed = false;
    }

    public override IEnumerable<Options> GetCurrentMappedOptions()
    {
      return this._uniqueOptionsToOptionsMapping[ this.OptionsPerformed ];
    }

    public override void RegisterStartCode( string startCode, bool resumed )
    {
      // The same code sets both StartCode, which LoadSpecification passes to the factory, and
      // DocumentTypeCode.
      this.StartCode = startCode;
      this.DocumentTypeCode = startCode;
    }

    #endregion
  }
}
