/*
 * Shows one device test from its DTO and completes with the workflow result. It is registered as a
 * singleton TestWorkflowRunner.
 */
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Engine.Workflow;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.TCC.Workflow.Tests
{
    public interface ITestWorkflowRunner
    {
        Task<WorkflowResult> ShowTest(DeviceTestDto dto, CancellationToken cancellationToken);
    }
}
