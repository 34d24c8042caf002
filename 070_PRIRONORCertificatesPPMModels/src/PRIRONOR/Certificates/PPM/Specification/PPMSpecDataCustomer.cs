/*
 * Carries the customer contact, title, email, phone and procedure inside specification data, so
 * they are saved and reloaded with it. ApplySpecification copies another instance's values into
 * this one through the type mapper.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.PPM.Specification
{
  [DebuggerDisplay(DebuggerExtensions.DebuggerDisplay)]
  [Serializable]
  public class PPMSpecDataCustomer
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    public PPMSpecDataCustomer()
    {
    }

    [XmlIgnore]
    [MustWire]
    public ITypeMapper Mapper { get; set; }

    public string CustomerContactName { get; set; }

    public string CustomerTitle { get; set; }

    public string CustomerEmail { get; set; }

    public string CustomerPhone { get; set; }

    public string Procedure { get; set; }

    #region Methods

    public void ApplySpecification( PPMSpecDataCustomer specification )
    {
      // A null source is ignored and the existing values stay.
      if ( specification == null )
        return;

      this.Mapper.Map( specification, this );
    }

    #endregion
  }
}
