using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration
{
    /// <summary>
    /// The workspace that calibrates the dynamic test loads (articles) against a target; the work
    /// summary shows it as a modal workspace.
    /// </summary>
    public interface IDTLCWorkspace : IWorkspaceModel
    {
    }
}
