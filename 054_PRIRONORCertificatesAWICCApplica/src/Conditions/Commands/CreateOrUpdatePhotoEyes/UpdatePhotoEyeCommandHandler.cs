/*
 * Handles the command that updates one photo eye's settings within the current certificate stage.
 * It reads the current stage from the certificate read model and validates it through
 * CertificateStage.Create. Final is treated as AsLeft, so edits made in the final stage land on
 * the as-left data. It then loads that stage's photo-eye collection and applies the mapped DTO,
 * completion flag and dimension unit to each entry whose Id equals the command's LaneNumber. The
 * collection is saved only when it is non-null. A failed stage lookup, stage creation or load
 * stops the chain and is returned as the validation state; otherwise the result is Unit.
 */
using NorreRo.Common.Domain.Extensions;
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using NorreRo.Common.Domain.Common.ValueObjects;

using Castle.Core.Internal;

using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.CreateOrUpdatePhotoEyes;

/// <summary>
/// Command Handler
/// </summary>
public record UpdatePhotoEyeCommandHandler
    : IRequestHandler<UpdatePhotoEyeCommand, Result<Unit, IValidationState>>
{
    /// <summary>
    /// Used twice per command: to load the collection for the resolved stage and to save it back.
    /// If no entry matches the lane number, nothing changes, but a non-null collection is still
    /// saved.
    /// </summary>
    private readonly IPhotoEyesRepository _photoEyesRepository;
    /// <summary>
    /// Supplies the current stage as a raw value that must pass CertificateStage.Create before it
    /// is used.
    /// </summary>
    private readonly ICertificateReadModelRepository _certificateReadModelRepository;
    /// <summary>
    /// Maps the incoming PhotoEyeDto to the PhotoEyeCandidate passed to each matching entry's
    /// Update.
    /// </summary>
    private readonly ITypeMapper _typeMapper;

    /// <summary>
    /// Command Handler
    /// </summary>
    /// <param name="photoEyesRepository">PhotoEyes Repository</param>
    /// <param name="certificateReadModelRepository">Certificate Read Model Repository</param>
    /// <param name="typeMapper">type mapper</param>
    public UpdatePhotoEyeCommandHandler(IPhotoEyesRepository photoEyesRepository, ICertificateReadModelRepository certificateReadModelRepository, ITypeMapper typeMapper)
    {
        // Each dependency is null-checked so that a missing registration fails at construction
        // rather than partway through an update.
        _photoEyesRepository = photoEyesRepository ?? throw new ArgumentNullException(nameof(photoEyesRepository));
        _certificateReadModelRepository =
            certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
        _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    /// <summary>
    /// Update a Photo Eye
    /// </summary>
    /// <param name="request">Command request</param>
    /// <param name="cancellationToken">cancellation token</param>
    /// <returns>Result</returns>
    public async Task<Result<Unit, IValidationState>> Handle(UpdatePhotoEyeCommand request, CancellationToken cancellationToken)
        => await _certificateReadModelRepository.GetCurrentStage(cancellationToken)
                    .Bind(stage => CertificateStage.Create(stage))
                    .Map(stage => stage == CertificateStage.Final ? CertificateStage.AsLeft : stage)
                    .Bind(async stage => await _photoEyesRepository.GetAsync(stage, cancellationToken)
                        .Tap(peList => peList?.PhotoEyeList?.Where(c => c.Id == request.PhotoEye.LaneNumber)
                            .ForEach(pe => pe.Update(_typeMapper.Map<PhotoEyeDto, PhotoEyeCandidate>(request.PhotoEye), request.IsCompleted, request.DimensionUOM)))
                        .CheckIf(pe => pe != null,
                                 pe => _photoEyesRepository.AddOrUpdateElementAsync(pe, cancellationToken)))
                        .AsUnit()
                        .ConfigureAwait(false);
}
