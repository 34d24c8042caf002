/*
 * Factory contract for creating DTLC workspace models and handing them back for release.
 */
using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration
{
    public interface IDTLCWorkspaceFactory
    {        
        IDTLCWorkspace CreateDTLCWorkspaceModel();

        void ReleaseModel(IWorkspaceModel workspaceModel);
    }
}
