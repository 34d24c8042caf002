/*
 * Saves the certificate remarks for a method selection, either by updating an existing record or
 * by creating one. The handler first stamps the request DTO with the project's remark-disable
 * setting and maps it to a candidate. It then loads the test plan matrix and the test methods,
 * which both paths need. An existing record is updated from the candidate. Otherwise, spec-data
 * suggestions are mapped onto the candidate, reasons made moot by conveyor configuration are
 * cleared, and a new domain object is created. Either result goes to the repository's
 * add-or-update call, and any failure comes back as a validation state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;

public sealed record CreateMethodSelectionsCertificateRemarksCommandHandler : IRequestHandler<CreateMethodSelectionsCertificateRemarksCommand, Result<Unit, IValidationState>>
{
    private readonly IMethodSelectionsCertificateRemarksRepository _repository;
    private readonly IMethodSelectionRepository _methodSelectionRepository;
    private readonly ITypeMapper _mapper;
    private readonly IAwiccProjectSettings _accSettings;
    private readonly IAwiccSpecDataService _specDataService;

    /// <summary>
    /// Every dependency is required, so a null one throws ArgumentNullException at construction
    /// rather than failing later inside Handle.
    /// </summary>
    public CreateMethodSelectionsCertificateRemarksCommandHandler(
        IMethodSelectionsCertificateRemarksRepository repository,
        IMethodSelectionRepository methodSelectionRepository,
        ITypeMapper typeMapper,
        IAwiccProjectSettings accSettings,
        IAwiccSpecDataService awiccSpecDataService)
    {
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        _accSettings = accSettings ?? throw new ArgumentNullException(nameof(accSettings));
        _specDataService = awiccSpecDataService ?? throw new ArgumentNullException(nameof(awiccSpecDataService));
    }

    /// <summary>
    /// Runs as one chained result pipeline in which each step runs only if the one before
    /// succeeded, and a null request throws. The OpenRemarksDisabled assignment changes the request
    /// DTO before mapping, so the candidate picks up the setting. The repository lookup chooses the
    /// path: a non-null record is updated with the candidate, matrix and methods, while null goes
    /// to the creation branch below. The resulting object is then persisted and the value reduced
    /// to Unit.
    /// </summary>
    public Task<Result<Unit, IValidationState>> Handle(CreateMethodSelectionsCertificateRemarksCommand request, CancellationToken cancellationToken) =>
        ValidationStateBuilder
            .Pure(request ?? throw new ArgumentNullException(nameof(request)))
            .Map(cand => request.MethodSelectionCertificateRemarks.OpenRemarksDisabled = _accSettings.DisableFixedAndOpenRemarks)
            .Map(disableRemarks => _mapper.Map<MethodSelectionCertificateRemarksDto, MethodSelectionCertificateRemarksCandidate>(request.MethodSelectionCertificateRemarks))
            .Bind(cand => _methodSelectionRepository.GetTestPlanMatrixAsync(cancellationToken)
                .Bind(testMtx => _methodSelectionRepository.GetTestMethodsAsync(cancellationToken)
                    .Bind(serv => _repository.GetAsync(cancellationToken) // check if record exists (for update);
                                  .CheckIf(obj => obj != null, obj => obj.Update(cand, testMtx, serv))
                                  .BindIf(obj => obj == null, async x_ =>
                                  {
                                      // Suggestions are fetched only on the creation path, so an
                                      // existing record never receives them.
                                      var suggestions = await _specDataService.GetMethodSelectionCertificateRemarks(cancellationToken).ConfigureAwait(false);
                                      if (suggestions != null)
                                      {
                                          _mapper.Map(suggestions, cand);
                                          // All returns true for an empty lane list or for a lane
                                          // with no conveyors, so in those cases the eccentricity
                                          // reason is cleared too.
                                          if (testMtx.LaneConfigurationList.All(c => c.ConveyorConfigurationList.All(x => x.ConfigureDynamicEccentricity)))
                                          {
                                              cand.EccentricityTestReason = null;
                                              cand.EccentricityTestReasonExplanation = null;
                                          }

                                          if (testMtx.LaneConfigurationList.All(c => c.ConveyorConfigurationList.All(x => x.ConfigureDynamicReproducibility)))
                                          {
                                              cand.ReproducibilityTestReason = null;
                                              cand.ReproducibilityTestReasonExplanation = null;
                                          }
                                          
                                          // The not-all-conveyors reason is cleared only when
                                          // static eccentricity is configured on every conveyor of
                                          // every lane.
                                          if (testMtx.LaneConfigurationList.All(c => c.ConveyorConfigurationList.All(x => x.ConfigureStaticEccentricity)))
                                          {
                                              cand.NotAllConveyorsSelectedReason = null;
                                              cand.NotAllConveyorsSelectedReasonExplanation = null;
                                          }
                                      }
                                      // Create receives the candidate as adjusted above, or as
                                      // mapped from the request alone when no suggestions were
                                      // returned.
                                      return MethodSelectionCertificateRemarks.Create(
                                          cand,
                                          testMtx,
                                          serv);
                                  })
                                  .Check(domObj => _repository.AddOrUpdateAsync(domObj, cancellationToken)))))
            .AsUnit();
}
