/*
 * MediatR request with no fields whose handler returns a plain string; MediatR is reached through
 * the alias x.
 */
using x = MediatR;
namespace PRIRONOR.Certificates.TCC.Application.Workflow.Queries.GetWorkflowName;
public record GetWorkflowNameQuery : x::IRequest<string>;
