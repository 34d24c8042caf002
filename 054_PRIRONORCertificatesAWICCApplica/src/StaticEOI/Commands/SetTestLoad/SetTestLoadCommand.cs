/*
 * Closes the shared generic test-load command over LoadCandidate, giving it a concrete record type
 * of its own for this context. It adds no members, so all of its data comes from the base command.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetTestLoad
{
    public sealed record SetTestLoadCommand : SetTestLoadCommand<LoadCandidate>
    {
    }
}
