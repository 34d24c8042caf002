using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConditionsOrCorrectionFactorExists;

/// <summary>
/// <para>
/// Handles the query that checks if at least one condition or correction factor exists.
/// That is, at least one of conditions or correction factor is required for Aw devices.
/// </para>
/// </summary>
[ExcludeFromCodeCoverage]
public record GetConditionsOrCorrectionFactorExistsHandler
   : IRequestHandler<GetConditionsOrCorrectionFactorExistsQuery, Result<bool, IValidationState>>
{
   /// <summary>
   /// Queried only when no condition exists, since the handler asks the conditions repository first
   /// and a single stored condition already answers true.
   /// </summary>
   private readonly ICorrectionFactorRepository _correctionFactorRepository;
   /// <summary>
   /// Always queried first; a failed result from it is returned as is and the correction factor
   /// repository is never asked.
   /// </summary>
   private readonly IConditionsRepository _conditionsRepository;

   /// <summary>
   /// Initializes a new instance of the <see cref="GetConditionsOrCorrectionFactorExistsHandler"/> record.
   /// </summary>
   /// <param name="correctionFactorRepository">Correction factor repository.</param>
   /// <param name="conditionsRepository">Conditions repository.</param>
   /// <exception cref="ArgumentNullException">
   ///   Thrown when one or more parameters are invalid.
   /// </exception>
   public GetConditionsOrCorrectionFactorExistsHandler(
      ICorrectionFactorRepository correctionFactorRepository,
      IConditionsRepository conditionsRepository)
   {
      // Rejecting a missing repository here makes a bad registration fail when the handler is
      // built, not later inside the query.
      _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
      // Same guard as above, so Handle can use both repositories without null checks.
      _conditionsRepository = conditionsRepository ?? throw new ArgumentNullException(nameof(conditionsRepository));
   }

   /// <summary>
   /// Handles the request to check if conditions or a correction factor exists.
   /// </summary>
   /// <param name=" request ">The request containing the query details.</param>
   /// <param name=" cancellationToken "> The cancellation token used to cancel the operation while it is in progress.</param>
   /// <returns> A task of result of boolean for determining if at least one exists (conditions or correction factor). </returns>
   public async Task<Result<bool, IValidationState>> Handle(GetConditionsOrCorrectionFactorExistsQuery request, CancellationToken cancellationToken) =>

      await _conditionsRepository.AnyExistsAsync(cancellationToken) 
         .BindIf(exists => !exists, _ => _correctionFactorRepository.AnyExistsAsync(cancellationToken))
         .ConfigureAwait(false);
}
