using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  /// <summary>
  /// Checks the product handling section by delegating to ProductHandling.Validate, as the other sections' specifications do.
  /// </summary>
  public class ProductHandlingSpecification : ISpecification<ProductHandlingCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(ProductHandlingCandidate candidate) {
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      return ProductHandling.Validate(candidate);
    }
  }
}
