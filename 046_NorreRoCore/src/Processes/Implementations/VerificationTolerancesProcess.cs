/*
 * Serves verification tolerance multipliers from the VerificationTolerances lookup, adding one
 * rule on top: in-service tolerances are twice the looked-up value. The three-argument
 * GetMultiplier defaults to the Verify division. The four-argument overloads look up by
 * Specification or by specification name and double the result only for InService.
 * GetVerificationPoints passes the certificate straight to the lookup.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using NorreRo.Core.LookupFiles;

namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Gets tolerances from lookup file.
  /// </summary>
  public class VerificationTolerancesProcess : IVerificationTolerancesProcess
  {
    /// <summary>
    /// Gets the multiplier.
    /// </summary>
    /// <param name="m">The m.</param>
    /// <param name="className">Name of the class.</param>
    /// <param name="specification">The specification.</param>
    public double GetMultiplier(double m, string className, Specification specification) => GetMultiplier( m, className, specification, ToleranceDivision.Verify );
    
    public double GetMultiplier( double m, string className, Specification specification, ToleranceDivision division ) {
      var mult = VerificationTolerances.GetMultiplier( m, className, specification );
      // E.g. a looked-up multiplier of 1.5 becomes 3 for InService; Verify and any other division
      // keep 1.5.
      if ( division == ToleranceDivision.InService )
        mult = mult * 2;

      return mult;
    }


    /// <summary>
    /// Same doubling rule as the Specification overload, with the lookup keyed by the
    /// specification's name.
    /// </summary>
    public double GetMultiplier( double m, string className, string specificationName, ToleranceDivision division ) {
      var mult = VerificationTolerances.GetMultiplier( m, className, specificationName );
      if ( division == ToleranceDivision.InService )
        mult = mult * 2;

      return mult;
    }


    /// <summary>
    /// Returns whatever list the lookup builds for the certificate, with no division adjustment.
    /// </summary>
    public IList<double> GetVerificationPoints( IWeighingCertificate<ICertificateCustomer, ICertificateWeighingDevice, IWeighingSpecificationData> certificate ) =>
      VerificationTolerances.GetVerificationPoints( certificate );
  }
}
