/*
 * Stores LMDC indications on a dynamic reproducibility test. Handle builds a test id from the
 * command, loads the test, maps the incoming indication records to candidates and applies them. On
 * success it dispatches and then clears the test's domain events, and it saves the test once
 * loaded. If building the id or loading fails, the later steps, the save included, are skipped.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.TypeMapping;
using ISFS.Core;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.SetLMDCData
{
    public class SetDynamicReproducibilityLMDCCommandHandler : IRequestHandler<SetDynamicReproducibilityLMDCCommand,
	    Result<Unit, IValidationState>>
    {
        private IDynamicReproducibilityTestRepository _dynamicReproducibilityTestRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private ITypeMapper _typeMapper;

	    /// <summary>
	    /// All three dependencies are required; a null one throws ArgumentNullException here
	    /// instead of failing later inside Handle.
	    /// </summary>
	    public SetDynamicReproducibilityLMDCCommandHandler(IDynamicReproducibilityTestRepository dynamicReproducibilityTestRepository, ITypeMapper typeMapper, IDomainEventDispatcher domainEventDispatcher)
	    {
		    _dynamicReproducibilityTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
		    _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
		    _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
	    }

	    public async Task<Result<Unit, IValidationState>> Handle(SetDynamicReproducibilityLMDCCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws at once instead of becoming a validation failure in the
            // returned result.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(async (req) =>
                {
                    // The four id parts are checked by CertificateTestId.Create; an invalid
                    // combination gives a failed result that Bind passes on without calling the
                    // repository. Events are dispatched before they are cleared, since clearing
                    // first would leave nothing to dispatch.
                    return await CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId, req.TestId.LaneNumber, req.TestId.ConveyorNumber)
                        .Bind(async (CertificateTestId certId) => 
                            await _dynamicReproducibilityTestRepository.GetAsync(certId, cancellationToken))
                        .Bind((test) =>
                            test.SetLMDCIndications(_typeMapper.Map<IEnumerable<WeighingIndicationRecordDto>, IEnumerable<LMDCIndicationCandidate>>(request.Indications))
                            .Tap(() => test.DomainEvents.ForEach((d) => _domainEventDispatcher.Dispatch(d)))
                            .Tap(() => test.ClearDomainEvents())
                            .Finally(async (result) => 
                            {
                                // Finally runs whether SetLMDCIndications succeeded or failed, so
                                // the test is always flagged and saved once loaded, and the
                                // original result, validation errors included, is passed back
                                // unless the save itself fails.
                                test.SendTestToAWI(false);
                                // Events have already been dispatched at this point, so their
                                // handlers have run even if this save fails.
                                var saveResult = await _dynamicReproducibilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true)
	                               .ConfigureAwait(false);
                                // If SetLMDCIndications failed, Ensure returns that failure
                                // unchanged, so a save error is not reported in that case.
                                return result.Ensure(_ => saveResult.IsSuccess, _ => saveResult.Error);
                            }));
                }).ConfigureAwait(false);
        }
    }
}
