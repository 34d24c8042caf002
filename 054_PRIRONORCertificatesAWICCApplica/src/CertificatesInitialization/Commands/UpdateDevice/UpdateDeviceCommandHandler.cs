/*
 * Handles UpdateDeviceCommand by mapping it to a DeviceCandidate, loading the certificate,
 * applying the candidate and saving the result. It then publishes and clears the certificate's
 * domain events. Each step runs inside one Result chain, so the first validation failure stops the
 * remaining steps and is returned to the caller.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.UpdateDevice;

public class UpdateDeviceCommandHandler : IRequestHandler<UpdateDeviceCommand, Result<Unit, IValidationState>>
{
	private readonly ITypeMapper<UpdateDeviceCommand, DeviceCandidate> _typeMapper;
	private readonly ICertificateRepository _certificateRepository;
	private readonly IDomainEventDispatcher _domainEventDispatcher;

	public UpdateDeviceCommandHandler(
		ICertificateRepository certificateRepository,
		ITypeMapper<UpdateDeviceCommand, DeviceCandidate> typeMapper,
		IDomainEventDispatcher domainEventDispatcher
	)
	{
		// Each dependency is checked once here, so Handle never meets a null collaborator.
		_certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
		_typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
		_domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
	}

	public async Task<Result<Unit, IValidationState>> Handle(UpdateDeviceCommand request,
		CancellationToken cancellationToken)
	{
		// Check runs its step and keeps the certificate when that step succeeds, and propagates
		// the failure when it does not. Events are dispatched only after UpdateDevice and
		// AddOrUpdateAsync have both succeeded, so a rejected or unsaved change publishes nothing.
		// ClearDomainEvents runs after dispatch so that a later save of the same instance does not
		// publish them twice. AsUnit drops the certificate, leaving only success or the validation
		// state.
		return await ValidationStateBuilder.Pure(_typeMapper.Map(request))
			.Bind(candidate => _certificateRepository.GetAsync(cancellationToken).Check(cert => cert.UpdateDevice(candidate))
				.Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken)))
			.Tap(cert => cert.DomainEvents.ForEach(ev => _domainEventDispatcher.Dispatch(ev)))
			.Tap(cert => cert.ClearDomainEvents())
			.AsUnit().ConfigureAwait(false);
	}
}
