/*
 * Answers the photo-eye query with a PhotoEyesDto for the certificate's current stage. The result
 * also carries validation failures. It reads the current stage name and the device. It then tries
 * stored photo eyes, then spec data, then a default entry per lane, taking the first source that
 * returns a value. The winning result is stamped with the completion flag, the stage name and the
 * device's length unit. Failures from the certificate repository or from stage parsing stop the
 * chain unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetConditions
{
    public class GetPhotoEyesHandler : IRequestHandler<GetPhotoEyesQuery, Result<PhotoEyesDto, IValidationState>>
    {
        private readonly IPhotoEyesRepository _photoEyesRepository;
        private readonly ICertificateReadModelRepository _certificateRepository;
        private readonly IAwiccSpecDataService _awiccSpecDataService;
        private readonly ITypeMapper _typeMapper;

        public GetPhotoEyesHandler(IPhotoEyesRepository photoEyesRepository, ICertificateReadModelRepository readModelCertificateRepository, IAwiccSpecDataService awiccSpecDataService, ITypeMapper typeMapper)
        {
            _photoEyesRepository = photoEyesRepository ?? throw new ArgumentNullException(nameof(photoEyesRepository));
            _certificateRepository = readModelCertificateRepository ?? throw new ArgumentNullException(nameof(readModelCertificateRepository));
            _awiccSpecDataService = awiccSpecDataService ?? throw new ArgumentNullException(nameof(awiccSpecDataService));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }


        public async Task<Result<PhotoEyesDto, IValidationState>> Handle(GetPhotoEyesQuery request, CancellationToken cancellationToken)
        {
            // A stage name that CertificateStage.Create rejects ends the chain with that failure.
            // Final is looked up as AsLeft, but the returned Stage keeps the original name, so
            // Final still reports Final with IsCompleted true. Each BindIf runs its fallback only
            // when the previous step produced null. The Tap steps overwrite values the mapping may
            // have set, such as Stage from the aggregate's Id.
            return await GetRequiredInfo(cancellationToken)
                .Bind(req => CertificateStage.Create(req.Stage).Map(stage => stage == CertificateStage.Final ? CertificateStage.AsLeft : stage)
                    .Bind(stage => GetFromRepository(stage, cancellationToken)
                        .BindIf(pe => pe == null, _ => GetFromSpecData(cancellationToken))
                        .BindIf(pe => pe == null, _ => CreateDefaultPhotoEyes(req.Device)))
                    .Tap(pe => pe.IsCompleted = req.IsCompleted)
                    .Tap(pe => pe.Stage = req.Stage)
                    .Tap(pe => pe.DimensionUnitOfMeasure = req.Device.UnitsOfMeasures.LengthUnitOfMeasure))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// A device with 3 lanes yields lanes 1, 2 and 3, each with an entry photo eye. Zero lanes
        /// gives an empty list, and a negative count makes Enumerable.Range throw.
        /// </summary>
        private static Result<PhotoEyesDto, IValidationState> CreateDefaultPhotoEyes(DeviceReadModel device)
        {
            return ValidationStateBuilder.Pure(new PhotoEyesDto()
            {
                PhotoEyes = Enumerable.Range(1, device.NumberOfLanes).Select(ln => new PhotoEyeDto() { LaneNumber = ln, HasEntryPhotoEye = true })
            });
        }

        private async Task<Result<PhotoEyesDto, IValidationState>> GetFromRepository(CertificateStage stage, CancellationToken cancellationToken)
        {
            // When nothing is stored for AsLeft, the AsFound record is used instead, so a Final
            // stage can end up reading AsFound data.
            return await _photoEyesRepository.GetAsync(stage, cancellationToken)
               .BindIf(pe => pe == null && stage == CertificateStage.AsLeft, _ => _photoEyesRepository.GetAsync(CertificateStage.AsFound, cancellationToken))
               .Map(c =>
               {
                   // Null is passed on as a success, not a failure, so the fallbacks in Handle can
                   // run.
                   if (c == null)
                   {
                       return null;
                   }

                   return _typeMapper.Map<PhotoEyes, PhotoEyesDto>(c);
               }).ConfigureAwait(false);
        }

        private async Task<Result<PhotoEyesDto, IValidationState>> GetFromSpecData(CancellationToken cancellationToken)
        {
            return await ValidationStateBuilder.Pure()
                .Map(_ => _awiccSpecDataService.GetPhotoEyes(cancellationToken))
                .Map(c =>
                {
                    // A null or empty spec list counts as no data, so Handle falls through to the
                    // per-lane default.
                    if (c == null || c.Count <= 0)
                    {
                        return null;
                    }

                    return new PhotoEyesDto()
                    {
                        PhotoEyes = _typeMapper.Map<IEnumerable<PhotoEyeReadModel>, IEnumerable<PhotoEyeDto>>(c)
                    };
                }).ConfigureAwait(false);

        }

        private async Task<Result<(string Stage, DeviceReadModel Device, bool IsCompleted), IValidationState>> GetRequiredInfo(CancellationToken cancellationToken)
        {
            // The device is read only after the stage read succeeds. IsCompleted compares the
            // stage name string with the Final stage's Name.
            return await _certificateRepository.GetCurrentStage(cancellationToken)
                .Bind(async stage => (await _certificateRepository.GetDeviceReadModel(cancellationToken))
                .Map(dev => (Stage: stage, Device: dev, IsCompleted: stage == CertificateStage.Final.Name))).ConfigureAwait(false);
        }
    }
}
