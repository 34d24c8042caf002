/*
 * Generic MediatR query; the type argument sets the element type returned.
 */
using System.Collections.Generic;
using MediatR;

namespace NorreRo.Common.Application.Audit.Queries.GetLmdcOptOutReasons;

public sealed record GetLmdcOptOutReasonsQuery<T>:IRequest<IReadOnlyCollection<T>>;
