/*
 * Handles the command that adds or updates article certificate remarks for the dynamic test load.
 * It loads the test load definition. It then either updates the stored remarks from the request
 * DTO or, when none are stored, creates them from spec data or the DTO, and finally saves the
 * result. Every step returns a Result, so the first failure stops the chain and its validation
 * state becomes the answer.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateArticleCertificateRemarks
{
    public class AddOrUpdateArticleCertificateRemarksCommandHandler // NOSONAR
        : IRequestHandler<AddOrUpdateArticleCertificateRemarksCommand, Result<Unit, IValidationState>>
    {
        private readonly IArticleCertificateRemarksRepository _repository;
        private readonly ITypeMapper _typeMapper;
        private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;
        private readonly IAwiccSpecDataService _specDataService;
        private readonly IAwiccProjectSettings _awiccProjectSettings;

        public AddOrUpdateArticleCertificateRemarksCommandHandler(
            IArticleCertificateRemarksRepository repository,
            ITypeMapper typeMapper,
            IDynamicTestLoadRepository dynamicTestLoadRepository,
            IAwiccSpecDataService specDataService,
            IAwiccProjectSettings awiccProjectSettings)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
            _awiccProjectSettings = awiccProjectSettings ?? throw new ArgumentNullException(nameof(awiccProjectSettings));
        }

        /// <summary>
        /// The local functions below capture request and cancellationToken from this call, so they
        /// only make sense inside it.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(AddOrUpdateArticleCertificateRemarksCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Read once and handed to both Update and Create, so the update path and the create
            // path apply the same setting.
            var openRemarksDisabled = _awiccProjectSettings.DisableFixedAndOpenRemarks;

            // Pure starts with a success. CheckIf runs Update only on existing remarks and keeps
            // them unless Update fails. BindIf replaces a null result with newly created remarks.
            // AddOrUpdateAsync thus receives either the updated or the new object, and AsUnit
            // drops it from the returned result.
            return ValidationStateBuilder.Pure()
                .Bind(_ => _dynamicTestLoadRepository.GetAsync(cancellationToken)
                    .Bind(x => _repository.GetAsync(cancellationToken)
                        .CheckIf(remarks => remarks != null,
                            remarks => remarks.Update(GetCandidateFromDto(), x, openRemarksDisabled))
                        .BindIf(remarks => remarks == null,
                            remarks => GetDefinition(x, openRemarksDisabled))))
                .Check(remarks => _repository.AddOrUpdateAsync(remarks, cancellationToken, true, false))
                .AsUnit();

            // Despite its name this builds new remarks. The spec data service is asked first, and
            // the request DTO is used when it returns null. Create may still fail with a
            // validation state, which ends the outer chain.
            async Task<Result<ArticleCertificateRemarks, IValidationState>> GetDefinition(
                DynamicTestLoadDefinition definition,
                bool openRemarksDisabled)
            {
                return (await ValidationStateBuilder.Pure()
                    .Map(_ => _specDataService.GetArticleCertificateRemarks(cancellationToken))
                    .Map(specData => specData == null ? GetCandidateFromDto() : GetCandidateFromSpecData(specData))
                    .Bind(candidate => ArticleCertificateRemarks.Create(candidate, definition, openRemarksDisabled))
                    .ConfigureAwait(false));
            }

            // Maps the command's DTO through the type mapper. It serves both the update path and
            // the fallback for new remarks.
            ArticleCertificateRemarksCandidate GetCandidateFromDto()
            {
                return _typeMapper.Map<ArticleCertificateRemarksDto, ArticleCertificateRemarksCandidate>(request.Dto);
            }

            // Lets new remarks start from stored spec data instead of the request DTO.
            ArticleCertificateRemarksCandidate GetCandidateFromSpecData(ArticleCertificateRemarksReadModel specData)
            {
                return _typeMapper.Map<ArticleCertificateRemarksReadModel, ArticleCertificateRemarksCandidate>(specData);
            }
        }
    }
}
