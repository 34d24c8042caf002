/*
 * MediatR request that bundles legal services, tolerances to apply and a MID flag into one
 * command.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;

/// <summary>
/// Unlike the single-flag commands, success yields a MethodSelectionDto rather than Unit, while
/// failure still yields an IValidationState.
/// </summary>
public record SetLegalServicesCommand(
	    LegalServicesDto Services,
	    TolerancesToApplyDto TolerancesToApply,
	    bool MID) : IRequest<Result<MethodSelectionDto, IValidationState>>;
