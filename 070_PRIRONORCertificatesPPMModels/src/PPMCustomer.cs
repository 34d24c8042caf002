/*
 * Holds the customer and site details of a PPM certificate. ApplySpecification copies stored
 * specification customer data into this object through the wired type mapper.
 * PPMCertificate.StoreSpecificationData maps in the opposite direction, so the fields the two
 * types share make the round trip.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.PPM.Models
{
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class PPMCustomer : IPPMCustomer
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    #region Constructors

    public PPMCustomer()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Excluded from XML; it must be set whenever ApplySpecification has customer data to copy.
    /// </summary>
    [XmlIgnore]
    [MustWire]
    public ITypeMapper Mapper { get; set; }

    public string LocationNumber { get; set; }

    public string Name { get; set; }

    public string Address1 { get; set; }

    public string Address2 { get; set; }

    public string Address3 { get; set; }

    public string Address4 { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Country { get; set; }

    public string PostalCode { get; set; }

    public string PhoneNumber { get; set; }

    public string Contact { get; set; }
    
    public string Building { get; set; }

    public string Room { get; set; }
    
    public string Floor { get; set; }

    public string OrderNumber { get; set; }

    public string CustomerContactName { get; set; }

    public string CustomerTitle { get; set; }

    public string CustomerEmail { get; set; }

    public string CustomerPhone { get; set; }

    public string Procedure { get; set; }

    public MaintenanceType? MaintenanceType { get; set; }

    public CalibrationType? CalibrationType { get; set; }

    #endregion

    #region Methods

    public void ApplySpecification( IPPMSpecificationData specification )
    {
      // A missing specification, or one without customer data, leaves every field unchanged.
      if ( specification?.CustomerData == null )
        return;

      // The specification's customer data is the source and this customer is the target; the
      // mapper decides which fields are copied.
      this.Mapper.Map( specification.CustomerData, this );
    }
    #endregion
  }
}
