/*
 * Applies a photo-eyes DTO to the photo-eyes record for the certificate's current stage. It
 * updates the stored record when one exists and creates one otherwise. The stage is read from the
 * certificate read model, and Final is redirected to AsLeft, so final-stage edits land on the
 * AsLeft record. Each step returns a Result, so a failure anywhere stops the chain and is returned
 * as the validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.CreateOrUpdatePhotoEyes
{
    /// <summary>
    /// MediatR handler whose success value is Unit, so callers learn only whether the
    /// create-or-update succeeded or which validation state stopped it.
    /// </summary>
    public class CreateOrUpdatePhotoEyesCommandHandler
        : IRequestHandler<CreateOrUpdatePhotoEyesCommand, Result<Unit, IValidationState>>
    {
        private readonly IPhotoEyesRepository _photoEyesRepository;
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;
        private readonly ITypeMapper _typeMapper;
        /// <summary>
        /// A null dependency throws ArgumentNullException here instead of failing later inside
        /// Handle.
        /// </summary>
        public CreateOrUpdatePhotoEyesCommandHandler(IPhotoEyesRepository photoEyesRepository,
            ICertificateReadModelRepository certificateReadModelRepository,
            ITypeMapper typeMapper )
        {
            _photoEyesRepository = photoEyesRepository
                ?? throw new ArgumentNullException(nameof(photoEyesRepository));
            _certificateReadModelRepository = certificateReadModelRepository
                ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _typeMapper = typeMapper
                ?? throw new ArgumentNullException(nameof(typeMapper));
        }
        public async Task<Result<Unit, IValidationState>> Handle(CreateOrUpdatePhotoEyesCommand request, CancellationToken cancellationToken)
        {
            // An existing record goes through CheckIf, which runs UpdatePhotoEyes and keeps the
            // same instance unless the update fails. A null record goes through BindIf, which
            // replaces it with a newly created aggregate. Only one of the two branches maps the
            // DTO into a candidate. Either aggregate is then saved with AddOrUpdateElementAsync,
            // and AsUnit drops it.
            return await
                _certificateReadModelRepository
                    .GetCurrentStage(cancellationToken)
                    .Bind(stage => CertificateStage.Create(stage))
                    .Map(stage => stage == CertificateStage.Final
                        ? CertificateStage.AsLeft
                             : stage)
                .Bind(stage => 
                   ValidationStateBuilder.AsUnit(
                    _photoEyesRepository
                        .GetAsync(stage, cancellationToken)
                        .CheckIf(pe => pe != null,
                                pe => pe.UpdatePhotoEyes(_typeMapper.Map<PhotoEyesDto, PhotoEyesCandidate>(request.PhotoEyesDto)))
                        .BindIf(pe => pe == null,
                                _ => PhotoEyes.Create(_typeMapper.Map<PhotoEyesDto, PhotoEyesCandidate>(request.PhotoEyesDto)))
                        .Check(ped => _photoEyesRepository.AddOrUpdateElementAsync(ped, cancellationToken, true)))
                )
                .ConfigureAwait(false);
        }
    }
}
