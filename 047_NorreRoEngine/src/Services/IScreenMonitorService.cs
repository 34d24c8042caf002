/*
 * Logs screen entry by screen name and screen exit with the workflow command and state. The
 * generic form adds a ScreenEvent notification typed by test ID.
 */
using System.Threading.Tasks;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation.ScreenLog;

namespace NorreRo.Engine.Services
{
    public interface IScreenMonitorService
    {
        Task LogScreenExitedData(WorkflowCommand workflowCommand, Workflow.CertificateWorkflowState workflowState);
        Task LogScreenEnteredData(string screenName);
    }
    
    public interface IScreenMonitorService<TTestId>:IScreenMonitorService
    {
        ScreenLogDataNotification<TTestId> ScreenEvent { get; }
    }
}
