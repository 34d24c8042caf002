/*
 * Parameterless MediatR request whose handler returns a read-only collection of strings.
 */
using System.Collections.Generic;
using MediatR;

namespace NorreRo.Common.Application.Audit.Queries.GetAuditOverrideReasons;

public sealed record GetAuditOverrideReasonsQuery : IRequest<IReadOnlyCollection<string>>;
