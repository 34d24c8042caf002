/*
 * Answers the workflow name query with a fixed name. Apart from the check that rejects a null
 * request, nothing in the request affects the result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.TCC.Application.Workflow.Queries.GetWorkflowName
{
    public class GetWorkflowNameQueryHandler: IRequestHandler<GetWorkflowNameQuery, string>
    {
        public Task<string> Handle(GetWorkflowNameQuery request, CancellationToken cancellationToken = default)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            
            // The result is an already completed task.
            return Task.FromResult("SYSTEM");
        }
    }
}
